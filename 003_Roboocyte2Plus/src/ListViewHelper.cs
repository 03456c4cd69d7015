/*
 * Builds and styles column layouts for a set of named TreeListView controls from one shared
 * DB-to-view column map. SetupDBtoViewColumnMap fills a DBtoViewColumnMap from three index-aligned
 * lists: DB column names with their view headers, TypeCodes, and the set of tree names each column
 * belongs to. It then attaches display converters taken from the static CommonStringConverter
 * table. The Add*ListColumns methods pick fixed indices from that map and append left- or
 * right-aligned columns to the tree looked up by name in the dictionary the constructor fills.
 * CreateCustomStyles must run before any column or sub-item is added, because AddColumn clones
 * colFormatStyle and AddSubItem assigns the row styles it creates.
 */
using System;
using System.Collections.Generic;
using LidorSystems.IntegralUI.Lists;
using LidorSystems.IntegralUI.Lists.Style;
using System.Drawing;

using LidorSystems.IntegralUI.Style;
using System.Windows.Forms;

namespace Roboocyte2Plus
{
  /// <summary>
  /// Helper class to easily display a bunch of DataTables in a bunch of TreeListViews.
  /// Also provides styles for the trees used.
  /// </summary>
	class ListViewHelper
	{
    #region Members
    //Styles
		private ListColumnFormatStyle colFormatStyle;
		/// <summary>
		/// Assigned as is to the NormalStyle of every column built by AddColumn, while each column
		/// gets its own clone of colFormatStyle.
		/// </summary>
		private ListColumnColorStyle colNormalStyle;
		private ListColumnColorStyle colSelectedStyle;
    /// <summary>
    /// Assigned as is to the HoverStyle of every column built by AddColumn; it is derived from
    /// colSelectedStyle in CreateCustomStyles.
    /// </summary>
    private ListColumnColorStyle colHoverStyle;

		private ListColumnColorStyle fixColNormalStyle;
		private ListColumnColorStyle fixColSelectedStyle;

		/// <summary>
		/// Row style that AddSubItem assigns to nodes whose Index is even (0, 2, 4, ...);
		/// oddNodeStyle covers the rest.
		/// </summary>
		private ListItemColorStyle evenNodeStyle;
		private ListItemColorStyle oddNodeStyle;

    //tlvs
    private Dictionary<string, TreeListView> treeLists; 
    #endregion

    #region Construction, Styles

    /// <summary>
    /// Keys each tree by its Name, which is the tlvName string the Add*ListColumns methods expect.
    /// Two trees with the same Name make Dictionary.Add throw an ArgumentException, so names must
    /// be unique. Styles are not created here, so CreateCustomStyles still has to be called before
    /// columns are added.
    /// </summary>
    public ListViewHelper(List<TreeListView> tlvList)
		{
      // Dictionary lookups by name are case-sensitive, and an unknown name later throws
      // KeyNotFoundException in the Add*ListColumns methods.
      treeLists = new Dictionary<string, TreeListView>();
      foreach(TreeListView tlv in tlvList) treeLists.Add(tlv.Name, tlv);
		}

    /// <summary>
    /// Returns a new map on each call. Row i of the name table, entry i of viewTreeMembership and
    /// entry i of the TypeCode list all describe the same column. Adding, removing or reordering a
    /// row means changing all three lists at the same position and shifting every hard-coded index
    /// in the Add*ListColumns methods that follow it.
    /// </summary>
    static public DBtoViewColumnMap SetupDBtoViewColumnMap()
    { 
      // The map is filled in two steps: BuildUpMap with the parallel lists, then per-column string
      // converters looked up by DB column name.
      DBtoViewColumnMap map = new DBtoViewColumnMap();

      // settings up DBtoViewMap instance 
      var dbRow2ViewColumnIx = new string[,]
         {{"WellID", "Well"},
          {"RecordingID", "ID"},
          {"RecordingSeries", "Series"},
          {"ROIIndex", "ROI"},
          {"Minimum", "Minimum"},
          {"PosMinimum", "Pos Min"},
          {"Maximum", "Maximum"},
          {"PosMaximum", "Pos Max"},
          {"Average", "Average"},
          {"Area", "Area"},
          {"AnalysisCursorLeft", "Left"},
          {"AnalysisCursorRight", "Right"},
          {"Enabled", ""},
          {"BaselineCursorLeft", "BaselineLeft"},
          {"BaselineCursorRight", "BaselineRight"},
          {"BaselineCorrectionOn", "BaselineCorrection"},
          {"DriftCorrectionCursorLeft", "Drift 1"},
          {"DriftCorrectionCursorRight", "Drift 2"},
          {"DriftCorrectionOn", "DriftCorrection"},
          {"BaselineAverage", "Baseline Average"},
          {"LeakSubtractionOn", "L On"},
          {"LeakSweeps", "Ls"},
          {"Enabled", ""},
          {"TimestampStart", "Start Date"},
          {"SampleRateIC", "Sample Rate"},
          {"RelevantVoltage", "Voltage"},
          {"RecordingTypeString", "Type"},
          {"RecordingTagString", "Tag"},
          {"RecordingModeString", "Mode"},
          {"Enabled", ""},
          {"ROIIndex", "ROI"},
          {"Valve", "Valve"},
          {"GilsonRackName", "Rack"},
          {"GilsonSlot", "Slot"},
          {"GilsonTube", "Tube"},
          {"BufferName", "Buffer" },
          {"CompoundName1", "Comp. 1"},
          {"Conc1", "conc. 1"},
          {"ConcUnit1", "unit 1"},
          {"CompoundName2", "Comp. 2"},
          {"Conc2", "conc. 2"},
          {"ConcUnit2", "unit 2"},
          {"CompoundName3", "Comp. 3"},
          {"Conc3", "conc. 3"},
          {"ConcUnit3", "unit 3"},
          {"UserID1", "ID 1"},
          {"SampleName1", "Name 1"},
          {"InjectVolume1", "Vol 1"},
          {"InjectionDate1", "Date 1"},
          {"UserID2", "ID 2"},
          {"SampleName2", "Name 2"},
          {"InjectVolume2", "Vol 2"},
          {"InjectionDate2", "Date 2"},
          {"UserID3", "ID 3"},
          {"SampleName3", "Name 3"},
          {"InjectVolume3", "Vol 3"},
          {"InjectionDate3", "Date 3"},
          {"UserID4", "ID 4"},
          {"SampleName4", "Name 4"},
          {"InjectVolume4", "Vol 4"},
          {"InjectionDate4", "Date 4"}
        }; // type converter is set below for each column if needed

      // Flattens the two-column table: for row i, column 0 goes to dbColumnNames[i] and column 1
      // to viewColumnNames[i]. GetLength(0) is the row count, 61 here, so both lists end up the
      // same length.
      var viewColumnNames = new List<string>();
      var dbColumnNames = new List<string>();
      for (int i = 0; i < dbRow2ViewColumnIx.GetLength(0); ++i)
      {
        dbColumnNames.Add(dbRow2ViewColumnIx[i, 0]);
        viewColumnNames.Add(dbRow2ViewColumnIx[i, 1]);
      }

      // Entry i names the trees ("Results", "Settings", "Info", "Liquids", "InjectionInfos") in
      // which DB row i takes part. An empty set keeps that row out of every tree. The list must
      // have the same 61 entries, in the same order, as the name table.
      var viewTreeMembership = new List<ISet<string>>
        {{new HashSet<string>{"Results", "Settings", "Info"}}, //"WellID", "Well"
         {new HashSet<string>{"Results", "Settings", "Info"}}, //RecordingID", "ID"
         {new HashSet<string>{}},                               // No need to show RecordingSeries to user. Info = series id = rec id
         {new HashSet<string>{}                               },// ROIIndex--"ROI"not show here because each record has its own
         {new HashSet<string>{"Results"}},                      // "Minimum", "Minimum"
         {new HashSet<string>{"Results"}},                      // "PosMinimum", "Pos Min"
         {new HashSet<string>{"Results"}},                      // "Maximum", "Maximum"
         {new HashSet<string>{"Results"}},                      // "PosMaximum", "Pos Max"
         {new HashSet<string>{"Results"}},                      // "Average", "Average"
         {new HashSet<string>{"Results"}},                      // "Area", "Area"
         {new HashSet<string>{"Results"}},                      // "AnalysisCursorLeft", "Left"
         {new HashSet<string>{"Results"}},                      // "AnalysisCursorRight", "Right"
         {new HashSet<string>{}                               },// "Enabled", ""
         {new HashSet<string>{"Settings"}},                     // "BaselineCursorLeft", "BaselineLeft"
         {new HashSet<string>{"Settings"}},                     // "BaselineCursorRight", "BaselineRight"
         {new HashSet<string>{"Settings"}},                     // "BaselineCorrectionOn", "BaselineCorrection"
         {new HashSet<string>{"Settings"}},                     // "DriftCorrectionCursorLeft", "Drift 1"
         {new HashSet<string>{"Settings"}},                     // "DriftCorrectionCursorRight", "Drift 2"
         {new HashSet<string>{"Settings"}},                     // "DriftCorrectionOn", "DriftCorrection"
         {new HashSet<string>{"Settings"}},                     // "BaselineAverage", "Baseline Average"
         {new HashSet<string>{"Settings"}},                     // LeakSubtractionOn", "L On"
         {new HashSet<string>{"Settings"}},                     // "LeakSweeps", "Ls",
         {new HashSet<string>{}                               },// "Enabled", ""
         {new HashSet<string>{"Info"}},                         // "TimestampStart", "Start Date"
         {new HashSet<string>{"Info"}},                         // "SampleRateIC", "Sample Rate"
         {new HashSet<string>{"Info"}},                         // "RelevantVoltage", "Voltage"
         {new HashSet<string>{"Info"}},                         // "RecordingTypeString", "Type"
         {new HashSet<string>{"Info"}},                         // "RecordingTagString", "Tag",
         {new HashSet<string>{"Info"}},                         // "RecordingModeString", "Mode"
         {new HashSet<string>{}                               },// "Enabled", ""
         {new HashSet<string>{"Liquids"}},                      // "ROIIndex", "ROI"
         {new HashSet<string>{"Liquids"}},                      // "Valve", "Valve"
         {new HashSet<string>{"Liquids"}},                      // "GilsonRackName", "Rack"
         {new HashSet<string>{"Liquids"}},                      // "GilsonSlot", "Slot"
         {new HashSet<string>{"Liquids"}},                      // "GilsonTube", "Tube",
         {new HashSet<string>{"Liquids"}},                      // "BufferName", "Buffer"
         {new HashSet<string>{"Liquids"}},                      // "CompoundName1", "Comp. 1"
         {new HashSet<string>{"Liquids"}},                      // "Conc1", "conc. 1"
         {new HashSet<string>{"Liquids"}},                      // "ConcUnit1", "unit 1"
         {new HashSet<string>{"Liquids"}},                      // "CompoundName2", "Comp. 2"
         {new HashSet<string>{"Liquids"}},                      // "Conc2", "conc. 2"
         {new HashSet<string>{"Liquids"}},                      // "ConcUnit2", "unit 2"
         {new HashSet<string>{"Liquids"}},                      // "CompoundName3", "Comp. 3"
         {new HashSet<string>{"Liquids"}},                      // "Conc3", "conc. 3"
         {new HashSet<string>{"Liquids"}},                      // "ConcUnit3", "unit 3"
         {new HashSet<string>{"InjectionInfos"}},                      // "UserID1", "ID 1"
         {new HashSet<string>{"InjectionInfos"}},                      // "SampleName1", "Name 1"
         {new HashSet<string>{"InjectionInfos"}},                      // "InjectVolume1", "Vol 1"
         {new HashSet<string>{"InjectionInfos"}},                      // "InjectionDate1", "Date 1"
         {new HashSet<string>{"InjectionInfos"}},                      // "UserID2", "ID 2"
         {new HashSet<string>{"InjectionInfos"}},                      // "SampleName2", "Name 2"
         {new HashSet<string>{"InjectionInfos"}},                      // "InjectVolume2", "Vol 2"
         {new HashSet<string>{"InjectionInfos"}},                      // "InjectionDate2", "Date 2"
         {new HashSet<string>{"InjectionInfos"}},                      // "UserID3", "ID 3"
         {new HashSet<string>{"InjectionInfos"}},                      // "SampleName3", "Name 3"
         {new HashSet<string>{"InjectionInfos"}},                      // "InjectVolume3", "Vol 3"
         {new HashSet<string>{"InjectionInfos"}},                      // "InjectionDate3", "Date 3"
         {new HashSet<string>{"InjectionInfos"}},                      // "UserID4", "ID 4"
         {new HashSet<string>{"InjectionInfos"}},                      // "SampleName4", "Name 4"
         {new HashSet<string>{"InjectionInfos"}},                      // "InjectVolume4", "Vol 4"
         {new HashSet<string>{"InjectionInfos"}},                      // "InjectionDate4", "Date 4"
        };

        // The TypeCode list is the third parallel list, and its trailing remarks give row indices.
        // For example, index 9 (Area) is Double, index 23 (TimestampStart) is DateTime, indices
        // 37, 40 and 43 (Conc1–3) are Decimal, and the three "Enabled" rows at 12, 22 and 29 are
        // Boolean. The converters attached below cast to these types.
        map.BuildUpMap(dbColumnNames, viewColumnNames, 
          new List<TypeCode> {
              TypeCode.Int32, TypeCode.Int32, TypeCode.Int32,           //0-2
              TypeCode.Int32, TypeCode.Int32, TypeCode.Int32,           //3-5
              TypeCode.Int32, TypeCode.Int32, TypeCode.Int32,           //6-8
              TypeCode.Double, TypeCode.Int32, TypeCode.Int32,          //9-11
              TypeCode.Boolean, TypeCode.Int32, TypeCode.Int32,         //12-14
              TypeCode.Boolean, TypeCode.Int32, TypeCode.Int32,         //15-17
              TypeCode.Boolean, TypeCode.Int32, TypeCode.Boolean,       //18-20
              TypeCode.Int32, TypeCode.Boolean, TypeCode.DateTime,      //21-23 
              TypeCode.Int32, TypeCode.Int32, TypeCode.String,          //24-26
              TypeCode.String, TypeCode.String, TypeCode.Boolean,       //27-29
              TypeCode.Int32, TypeCode.Int32, TypeCode.String,          //30-32 
              TypeCode.Int32, TypeCode.Int32, TypeCode.String,          //33-35
              TypeCode.String, TypeCode.Decimal,                        //36-37
              TypeCode.String, TypeCode.String,                         //38-39
              TypeCode.Decimal, TypeCode.String,                        //40-41
              TypeCode.String, TypeCode.Decimal,                        //42-43
              TypeCode.String, TypeCode.String,                         //44-45
              TypeCode.String, TypeCode.Int32,                          //46-47
              TypeCode.DateTime, TypeCode.String,                       //48-49
              TypeCode.String, TypeCode.Int32,                          //50-51
              TypeCode.DateTime, TypeCode.String,                       //52-53
              TypeCode.String, TypeCode.Int32,                          //54-55
              TypeCode.DateTime, TypeCode.String,                       //56-57
              TypeCode.String, TypeCode.Int32,                          //58-59
              TypeCode.DateTime                                         //60
          },
          viewTreeMembership
        );

      // styling functions for the above columns which also differ in data type:
      map.SetStringConverterForDBColumn("RecordingTypeString",
                          CommonStringConverter["RecordingTypeString.ToDisplayString"]);
      // Each converter key must exist in CommonStringConverter, or the indexer throws
      // KeyNotFoundException while the map is being set up. The column name must match a DB name
      // passed to BuildUpMap.
      map.SetStringConverterForDBColumn("RelevantVoltage",
                          CommonStringConverter["Integer.Map.IntMaxValue.to.NA"]);
      // Valve uses the 0-to-N/A converter, while the Gilson slot and tube columns below use the
      // -1-to-N/A converter, so each column's "missing" marker is a different integer.
      map.SetStringConverterForDBColumn("Valve",
                          CommonStringConverter["Integer.Map.0.to.NA"]);
      map.SetStringConverterForDBColumn("GilsonRackName",
                          CommonStringConverter["String.Map.EmptyString.to.NA"]);
      map.SetStringConverterForDBColumn("GilsonSlot",
        CommonStringConverter["Integer.Map.-1.to.NA"]);
      map.SetStringConverterForDBColumn("GilsonTube",
        CommonStringConverter["Integer.Map.-1.to.NA"]);
      // Minimum, Maximum, Average and BaselineAverage share the integer converter that divides by
      // 10000. Area is stored as Double and uses the double variant, which also rounds.
      map.SetStringConverterForDBColumn("Minimum",
        CommonStringConverter["Integer.ConvertCurrentUnit.NanoToDeciPico"]);
      map.SetStringConverterForDBColumn("Maximum",
        CommonStringConverter["Integer.ConvertCurrentUnit.NanoToDeciPico"]);
      map.SetStringConverterForDBColumn("Average",
        CommonStringConverter["Integer.ConvertCurrentUnit.NanoToDeciPico"]);
      map.SetStringConverterForDBColumn("Area",
        CommonStringConverter["Double.ConvertAreaUnit.NanoToDeciPico"]);
      map.SetStringConverterForDBColumn("BaselineAverage",
        CommonStringConverter["Integer.ConvertCurrentUnit.NanoToDeciPico"]);
      map.SetStringConverterForDBColumn("TimestampStart",
        CommonStringConverter["DateTime.Map.Null.to.NA"]);
      // For the three concentration columns, whole-number decimals are shown without a fractional
      // part and other values are left as they are.
      map.SetStringConverterForDBColumn("Conc1",
        CommonStringConverter["Decimal.ConvertConc.ToInt"]);
      map.SetStringConverterForDBColumn("Conc2",
        CommonStringConverter["Decimal.ConvertConc.ToInt"]);
      map.SetStringConverterForDBColumn("Conc3",
        CommonStringConverter["Decimal.ConvertConc.ToInt"]);

      // The injection date columns use the converter that turns DBNull, a zero-tick date or a date
      // before the year 2000 into an empty cell rather than "N/A".
      map.SetStringConverterForDBColumn("InjectionDate1",
        CommonStringConverter["DateTime.Map.Ticks_0.to.Empty"]);
      map.SetStringConverterForDBColumn("InjectionDate2",
        CommonStringConverter["DateTime.Map.Ticks_0.to.Empty"]);
      map.SetStringConverterForDBColumn("InjectionDate3",
        CommonStringConverter["DateTime.Map.Ticks_0.to.Empty"]);
      map.SetStringConverterForDBColumn("InjectionDate4",
        CommonStringConverter["DateTime.Map.Ticks_0.to.Empty"]);

      return map;
    }



    /// <summary>
    /// Appends map rows 0 to 11 in order to the named tree. Row 0 is a left-aligned column of width
    /// 80 and the rest are right-aligned numeric columns. The header text comes from
    /// GetViewNameForDBColumn applied to the DB name at each index. Columns are appended, so the
    /// resulting column order is the call order.
    /// </summary>
    public void AddResultListColumns(string tlvName, DBtoViewColumnMap DBtoViewMap)
    {
      /* Must match order/indexes of the following DB column names:
          {"WellID", "Well"},
          {"RecordingID", "ID"},
          {"RecordingSeries", "Series"},
          {"ROIIndex", "ROI"},
          {"Minimum", "Minimum"},
          {"PosMinimum", "Pos Min"},
          {"Maximum", "Maximum"},
          {"PosMaximum", "Pos Max"},
          {"Average", "Average"},
          {"Area", "Area"},
          {"AnalysisCursorLeft", "Left"},
          {"AnalysisCursorRight", "Right"}
      */
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[0]), 80);
      // DBtoViewMap[i] is used as a DB column name and resolved to its header, so these indices
      // stay valid only while the table in SetupDBtoViewColumnMap keeps its order.
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[1]), 30);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[2]), 40);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[3]), 30);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[4]), 60);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[5]), 50);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[6]), 60);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[7]), 50);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[8]), 50);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[9]), 50);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[10]), 50);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[11]), 50);

   }

   /// <summary>
   /// Uses rows 0 and 1, then rows 13 to 21 of the map, skipping rows 2–12. The Boolean rows 15, 18
   /// and 20 go through AddColumn with ColumnContentType.Text, which makes them fixed-width and
   /// left-aligned; the other columns are right-aligned numeric.
   /// </summary>
   public void AddSettingsListColumns(string tlvName, DBtoViewColumnMap DBtoViewMap)
    {
      /* Must match order/indexes of the following DB column names:
          {"WellID", "Well"},
          {"RecordingID", "ID"},

          {"RecordingSeries", "Series"},  //not displayed
          {"ROIIndex", "ROI"},   // not displayed

          {"BaselineCursorLeft", "BaselineLeft"},
          {"BaselineCursorRight", "BaselineRight"},
          {"BaselineCorrectionOn", "BaselineCorrection"},
          {"DriftCorrectionCursorLeft", "Drift 1"},
          {"DriftCorrectionCursorRight", "Drift 2"},
          {"DriftCorrectionOn", "DriftCorrection"},
          {"BaselineAverage", "Baseline Average"},
          {"LeakSubtractionOn", "L On"},
          {"LeakSweeps", "Ls"}
       */
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[0]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[1]), 30);
      // Rows 13 and 14 are the baseline cursor columns, each given width 70.
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[13]), 70);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[14]), 70);
      // Row 15 is BaselineCorrectionOn (Boolean), given a narrow fixed-width text column of width
      // 20.
      AddColumn(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[15]), 20,
                        HorizontalAlignment.Left, ColumnContentType.Text);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[16]), 50);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[17]), 50);
      // Row 18 is DriftCorrectionOn (Boolean), built the same way as row 15.
      AddColumn(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[18]), 20,
                        HorizontalAlignment.Left, ColumnContentType.Text);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[19]), 50);
	    // Row 20 is LeakSubtractionOn (Boolean). It takes the same text path but with width 50.
	    AddColumn(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[20]), 50,
                        HorizontalAlignment.Left, ColumnContentType.Text);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[21]), 50);
    }

    /// <summary>
    /// Uses rows 0 and 1, then rows 23 to 28. The start date (width 110) and the three string
    /// columns are left-aligned, and sample rate and voltage are right-aligned. Row 29 (Enabled) is
    /// not added.
    /// </summary>
    public void AddInfoListColumns(string tlvName, DBtoViewColumnMap DBtoViewMap)
    {
      /* Must match order/indexes of the following DB column names:
          {"WellID", "Well"},
          {"RecordingID", "ID"},

          {"TimestampStart", "Start Date"},
          {"SampleRateIC", "Sample Rate"},
          {"RelevantVoltage", "Voltage"},
          {"RecordingTypeString", "Type"},
          {"RecordingTagString", "Tag"},
          {"RecordingModeString", "Mode"}
       */
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[0]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[1]), 30);
      // Row 23 is TimestampStart, whose converter shows "N/A" for DBNull or for the fixed
      // neverDate.
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[23]), 110);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[24]), 50);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[25]), 50);
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[26]), 60);
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[27]), 60);
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[28]), 60);
    }


    /// <summary>
    /// Uses rows 0 and 1, then rows 30 to 44 in order. Row 30 is the second ROIIndex entry in the
    /// table, the one whose membership set is "Liquids", not row 3.
    /// </summary>
    public void AddLiquidsListColumns(string tlvName, DBtoViewColumnMap DBtoViewMap)
    {
      /* Must match order/indexes of the following DB column names:
          {"WellID", "Well"},
          {"RecordingID", "ID"},
          
          {"ROIIndex", "ROI"},

          {"Valve", "Valve"},
          {"GilsonRackName", "Rack"},
          {"GilsonSlot", "Slot"},
          {"GilsonTube", "Tube"},
          {"BufferName", "Buffer" },
          {"CompoundName1", "Comp. 1"},
          {"Conc1", "conc. 1"},
          {"ConcUnit1", "unit 1"},
          {"CompoundName2", "Comp. 2"},
          {"Conc2", "conc. 2"},
          {"ConcUnit2", "unit 2"},
          {"CompoundName3", "Comp. 3"},
          {"Conc3", "conc. 3"},
          {"ConcUnit3", "unit 3"}
       */
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[0]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[1]), 30);

      // Rows 30–34 (ROI, Valve, Rack, Slot, Tube) are right-aligned. The rack name is a string but
      // still goes through AddColumnR, which sets the Numeric content type.
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[30]), 30);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[31]), 30);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[32]), 60);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[33]), 30);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[34]), 30);
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[35]), 80);
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[36]), 80);
      // Row 37 (Conc1) is right-aligned, while rows 40 and 43 (Conc2, Conc3) are added with
      // AddColumnL and so are left-aligned.
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[37]), 40);
   	  AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[38]), 40);
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[39]), 80);
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[40]), 40);
	    AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[41]), 40);
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[42]), 80);
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[43]), 40);
	    AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[44]), 40);
    }


    /// <summary>
    /// Uses rows 0 and 1, then rows 45 to 60. These are four groups of four columns, one group per
    /// injection: user ID, sample name, volume and date. Every column after row 0 is right-aligned,
    /// and only the first date (row 48) gets width 110.
    /// </summary>
    public void AddInjectionInfosListColumns(string tlvName, DBtoViewColumnMap DBtoViewMap)
    {

      /* Must match order/indexes of the following DB column names:
          {"WellID", "Well"},
          {"RecordingID", "ID"},
          {"UserID1", "ID 1"},
          {"SampleName1", "Name 1"},
          {"InjectVolume1", "Vol 1"},
          {"InjectionDate1", "Date 1"},

          {"UserID2", "ID 2"},
          {"SampleName2", "Name 2"},
          {"InjectVolume2", "Vol 2"},
          {"InjectionDate2", "Date 2"},

          {"UserID3", "ID 3"},
          {"SampleName3", "Name 3"},
          {"InjectVolume3", "Vol 3"},
          {"InjectionDate3", "Date 3"},

          {"UserID4", "ID 4"},
          {"SampleName4", "Name 4"},
          {"InjectVolume4", "Vol 4"},
          {"InjectionDate4", "Date 4"}
       */
      AddColumnL(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[0]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[1]), 30);
      // Each group starts at 45 + 4k for k = 0..3, so the second group starts at 49, the third at
      // 53 and the fourth at 57.
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[45]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[46]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[47]), 30);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[48]), 110);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[49]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[50]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[51]), 30);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[52]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[53]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[54]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[55]), 30);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[56]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[57]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[58]), 80);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[59]), 30);
      AddColumnR(treeLists[tlvName], DBtoViewMap.GetViewNameForDBColumn(DBtoViewMap[60]), 80);
    }


		/// <summary>
		/// Right-aligned column with the Numeric content type. AddColumnL differs only in
		/// alignment.
		/// </summary>
		private void AddColumnR(TreeListView tlv, string header, int width)
		{
			AddColumn(tlv, header, width, HorizontalAlignment.Right, ColumnContentType.Numeric);
		}

		/// <summary>
		/// Left-aligned but still Numeric, so it does not take the fixed-width Text branch in
		/// AddColumn.
		/// </summary>
		private void AddColumnL(TreeListView tlv, string header, int width)
		{
			AddColumn(tlv, header, width, HorizontalAlignment.Left, ColumnContentType.Numeric);
		}

		/// <summary>
		/// Creates one column with the given header and width and appends it to tlv.Columns.
		/// colFormatStyle must already exist from CreateCustomStyles, or the Clone call throws
		/// NullReferenceException. Text columns are marked fixed-width and stop taking their style
		/// from the parent. All other columns keep StyleFromParent set to true.
		/// </summary>
		private void AddColumn(TreeListView tlv, string header, int width, HorizontalAlignment align, ColumnContentType contentType)
		{
			TreeListViewColumn tlvc = new TreeListViewColumn(header, string.Empty);

			tlvc.Width = width;
			tlvc.ContentType = contentType;
			tlvc.ContentControlVisibility = ContentControlVisibility.Both;
			tlvc.StyleFromParent = true;

			// Only the Boolean settings columns reach this branch, because they are the only calls
			// made with ColumnContentType.Text.
			if (contentType == ColumnContentType.Text)
			{
				tlvc.StyleFromParent = false;
				tlvc.FixedWidth = true;
				tlvc.FormatStyle.HeaderBorderCornerShape.SetCornerShape(CornerShape.Square);
			}

			// This assignment overwrites any FormatStyle set in the Text branch above. Every
			// column gets its own copy of colFormatStyle.
			tlvc.FormatStyle = (ListColumnFormatStyle)colFormatStyle.Clone();
			// Both color styles are shared field instances, set for every column after the cloned
			// FormatStyle.
			tlvc.NormalStyle = colNormalStyle;
			tlvc.HoverStyle = colHoverStyle;

			// This sets the tree-wide column alignment on every call, so after a column set is
			// built it holds the alignment of the last column added.
			tlv.ColumnFormatStyle.ContentAlign = align;
			// Each column has its own FormatStyle, so this sets the alignment of this column only.
			tlvc.FormatStyle.ContentAlign = align;

            // Appending fixes the column's position, and sub-items added later line up with
            // columns by this order.
            tlv.Columns.Add(tlvc);
		}

		/// <summary>
		/// Appends a sub-item holding the given text to the node and recolors the whole node by the
		/// parity of its Index. Index 0 gets evenNodeStyle and index 1 gets oddNodeStyle. The node
		/// style is reassigned on each call, so the last call decides it. CreateCustomStyles must
		/// have run first, or the assigned styles are null.
		/// </summary>
		public TreeListViewSubItem AddSubItem(TreeListViewNode node, string name)
		{
			TreeListViewSubItem subItem = new TreeListViewSubItem(name);

			node.SubItems.Add(subItem);
			node.StyleFromParent = true;
			// Parity comes from node.Index, the node's position, so alternating row colors follow
			// the order of the nodes, not the order of the calls.
			if (node.Index % 2 == 0)
			{
				node.NormalStyle = evenNodeStyle;
			}
			else
			{
				node.NormalStyle = oddNodeStyle;
			}

			return subItem;
		}

		/// <summary>
		/// Creates every style field that AddColumn and AddSubItem read. It must be called once
		/// before any column or sub-item is built, and calling it again replaces the instances that
		/// later columns and nodes receive.
		/// </summary>
		public void CreateCustomStyles()
		{
			colFormatStyle = new ListColumnFormatStyle();
			colFormatStyle.HeaderBorderCornerShape.SetCornerShape(CornerShape.Square);
			colFormatStyle.ContentAlign = HorizontalAlignment.Right;

			colNormalStyle = new ListColumnColorStyle();
			colNormalStyle.HeaderBorderColor = Color.FromArgb(48, 48, 48);
			colNormalStyle.HeaderTextColor = Color.Black;
			colNormalStyle.BorderColor = Color.Transparent;

			colSelectedStyle = new ListColumnColorStyle();
			colSelectedStyle.HeaderBorderColor = Color.IndianRed;
			colSelectedStyle.HeaderTextColor = Color.Black;
			colSelectedStyle.BackColor = Color.FromArgb(248, 248, 248);
			colSelectedStyle.BorderColor = Color.Transparent;

			// The hover style starts as a clone of colSelectedStyle, so it keeps the IndianRed
			// header border and black header text. It then replaces the background with a gradient
			// from grey 230 to 250.
			colHoverStyle = (ListColumnColorStyle)colSelectedStyle.Clone();
			colHoverStyle.BackColor = Color.FromArgb(230, 230, 230);
			colHoverStyle.BackFadeColor = Color.FromArgb(250, 250, 250);
			colHoverStyle.BackgroundFillStyle = FillStyle.Gradient;

			fixColNormalStyle = new ListColumnColorStyle();
			fixColNormalStyle.HeaderColor = Color.Black;
			fixColNormalStyle.HeaderFadeColor = Color.Black;
			fixColNormalStyle.HeaderBorderColor = Color.FromArgb(48, 48, 48);
			fixColNormalStyle.HeaderTextColor = Color.Black;
			// This second HeaderBorderColor assignment replaces the RGB 48 value set just above,
			// so Transparent is the border color in effect.
			fixColNormalStyle.HeaderBorderColor = Color.Transparent;

			fixColNormalStyle.BackColor = Color.LightYellow;
			fixColNormalStyle.BackFadeColor = Color.White;
			fixColNormalStyle.BorderColor = Color.Transparent;
			fixColNormalStyle.BackgroundFillStyle = FillStyle.Gradient;
			

			// The selected variant is cloned from the normal fixed-column style, so it keeps the
			// light-yellow-to-white gradient body and changes only the header colors.
			fixColSelectedStyle = (ListColumnColorStyle)fixColNormalStyle.Clone();
			fixColSelectedStyle.HeaderColor = Color.DarkRed;
			fixColSelectedStyle.HeaderFadeColor = Color.DarkRed;
			fixColSelectedStyle.HeaderBorderColor = Color.IndianRed;

			// Even rows get a solid Cornsilk background and odd rows get a solid Aqua one.
			// AddSubItem picks between them by node Index.
			evenNodeStyle = new ListItemColorStyle();
			evenNodeStyle.BackColor = Color.Cornsilk;
			evenNodeStyle.FillStyle = FillStyle.Solid;

			oddNodeStyle = new ListItemColorStyle();
			oddNodeStyle.BackColor = Color.Aqua;
			oddNodeStyle.FillStyle = FillStyle.Solid;
		}


    /// <summary>
    /// Returns every registered tree except the one passed in, compared with !=, in the
    /// dictionary's enumeration order. A tree that was never registered gets the full list back,
    /// and an empty registry gives an empty list.
    /// </summary>
    public List<TreeListView> GetOtherTlvs(TreeListView tlv)
    {
      List<TreeListView> others = new List<TreeListView>();
      foreach (TreeListView curtlv in this.treeLists.Values)
      {
        if (curtlv != tlv) others.Add(curtlv);
      }
      return others;
    }

    /// <summary>
    /// Static table of display converters keyed by a descriptive string and shared by all
    /// instances. Each function takes a boxed cell value and returns its display text, and each
    /// starts by testing for DBNull. The unboxing casts need the exact stored type: for example, a
    /// boxed long passed to an "Integer" entry throws InvalidCastException.
    /// </summary>
    public static Dictionary<string, Func<object, string>> CommonStringConverter = 
      new Dictionary<string, Func<object, string>>
      { {"DateTime.Map.Null.to.NA", 
            (value) => { if (System.DBNull.Value.Equals(value)) return "N/A";
                         // A non-DBNull value must be a boxed DateTime here.
                         DateTime d = (DateTime)value;
                         DateTime neverDate = new DateTime(1899, 12, 30, 0, 0, 0);
                         // Only an exact match with neverDate, down to the tick, is shown as
                         // "N/A". Any other date is formatted with the current culture by
                         // ToString.
                         if (DateTime.Compare(d, neverDate) == 0) return "N/A";
                         return d.ToString(); } },
        {"DateTime.Map.Ticks_0.to.Empty", 
            (value) => { if (System.DBNull.Value.Equals(value)) return string.Empty;
                         DateTime d = (DateTime)value;
                         // Ticks == 0 is DateTime.MinValue, the default of an unset DateTime.
                         if (d.Ticks == 0) return string.Empty;
                         // Any date before the year 2000 also shows as an empty cell, so this
                         // check covers the zero-tick case as well.
                         if (d.Year < 2000)  return string.Empty;
                         return d.ToString();} },
        {"Integer.Map.-1.to.NA", 
            (value) => { if (System.DBNull.Value.Equals(value)) return "N/A";
                         int i = (int)value;
                         // -1 marks a missing value. Other integers, including 0 and other
                         // negatives, are printed as they are.
                         if (i == -1) return "N/A";
                         return i.ToString(); } },
          {"Integer.Map.-1.to.Empty", 
            (value) => { if (System.DBNull.Value.Equals(value)) return string.Empty;
                         // Same as the N/A variant, but missing values show as empty text.
                         int i = (int)value;
                         if (i == -1) return string.Empty;
                         return i.ToString(); } },
          {"Integer.Map.0.to.NA", 
            (value) => { if (System.DBNull.Value.Equals(value)) return "N/A";
                         // Here 0, not -1, is the missing marker, so -1 would print as "-1".
                         int i = (int)value;
                         if (i == 0) return "N/A";
                         return i.ToString(); } },
          {"Integer.Map.-1.to.NA.Increment", 
            (value) => { if (System.DBNull.Value.Equals(value)) return "N/A";
                         int i = (int)value;
                         if (i == -1) return "N/A";
                         // Shows the value one higher: 0 → "1" and 4 → "5". The -1 marker is
                         // checked before the increment, so it never appears as "0".
                         i = i + 1;
                         return i.ToString(); } },
          {"String.Map.EmptyString.to.NA", 
            (value) => { if (System.DBNull.Value.Equals(value)) return "N/A";
                         // A null string is not DBNull, so it passes through and is returned as
                         // null. Only an exact empty string becomes "N/A".
                         string s = (string)value;
                         if (s == string.Empty) return "N/A";
                         return s; } },
          {"Integer.Map.IntMaxValue.to.NA", 
            (value) => { if (System.DBNull.Value.Equals(value)) return "N/A";
                         // int.MaxValue is the missing marker for this column; every other value
                         // is printed.
                         int i = (int)value;
                         if (i == int.MaxValue) return "N/A";
                         return i.ToString(); } },
          {"Integer.ConvertCurrentUnit.NanoToDeciPico", 
            (value) => { if (System.DBNull.Value.Equals(value)) return "N/A";
                         // The value must be a boxed int; it is truncated, not rounded, before
                         // display.
                         int i = (int)value;
                         // Integer division truncates toward zero: 123456 → 12, 99999 → 9 and
                         // -15000 → -1. The decimal conversion only changes the type, so the text
                         // never has a fractional part.
                         int decipico = i/10000;
                         decimal d = decipico;
                         return d.ToString(); } },
          {"Double.ConvertAreaUnit.NanoToDeciPico", 
            (value) => { if (System.DBNull.Value.Equals(value)) return "N/A";
                         // The value must be a boxed double, as declared for the Area column.
                         double p = (double)value;
                         // Converting to decimal throws OverflowException for NaN, infinity or
                         // magnitudes beyond the decimal range. Example: 123456.0 → 12.3456m.
                         decimal n = (decimal)p / 10000.0m;
                         decimal d = n;
                         int nsig = 0;
                         // The scaled value is converted back to double and passed with 4 to
                         // RoundSignificantDigits. The nsig out value is not used.
                         return RoboTools.NumericTools.RoundSignificantDigits((double)d, 4, out nsig)
                                .ToString(); } },
          {"Double.ConvertAreaUnit.DeciPicoToPico", 
            (value) => { if (System.DBNull.Value.Equals(value)) return "N/A";
                         double p = (double)value;
                         // Decimal division keeps the fraction: 125.0 → 12.5m → "12.5", and 7.0 →
                         // 0.7m.
                         decimal n = (decimal)p / 10.0m; // decipicoCoulomb to picoCoulomb
                         decimal d = n;
                         return d.ToString(); } },
          {"Decimal.ConvertConc.ToInt", 
            (value) => { if (System.DBNull.Value.Equals(value)) return "N/A";
                         // Splits the value into its floor and the remainder. For 5.000m the floor
                         // is 5 and the remainder is 0, so "5" is shown. For -2.5m the floor is -3
                         // and the remainder is 0.5, so the value is shown unchanged.
                         decimal f = decimal.Floor((decimal)value);
                         decimal d = decimal.Subtract((decimal)value, f);
                         // A zero remainder prints through int, which drops trailing zeros such as
                         // "5.000". The int cast throws OverflowException outside the int range.
                         if(d == 0)
                            { return ((int)f).ToString(); } else {
                                // A fractional value is printed by decimal ToString, which keeps
                                // its scale, so 2.50m shows as "2.50".
                                return ((decimal)value).ToString(); }
                            } },
          { "RecordingTypeString.ToDisplayString",
             (value) => { string toUser = "unknown"; 
                          // DBNull gives "N/A" before any cast, so the string cast below sees
                          // either a string or null.
                          if (System.DBNull.Value.Equals(value)) return "N/A"; 
                          string rectype = (string)value;
                          // Matching is exact and case-sensitive: "RT" becomes "IV" and "LTRec"
                          // becomes "LT", while "rt" or any unlisted string passes through
                          // unchanged.
                          switch (rectype)
                          {
                            case "Unknown":         { toUser = "unknown"; break;}
                            case "LTRec":           { toUser = "LT"; break;}
                            case "NormalRec":       { toUser = "Normal"; break;}
                            case "RT":              { toUser = "IV"; break;}
                            case "LeakSub":         { toUser = "LeakSub"; break;}
                            case "LeakMain":        { toUser = "LeakMain"; break;}
                            // Unlisted type names are shown as stored. A null string also reaches
                            // this case and is returned as null.
                            default:                { toUser = rectype; break;}
                          }
                          return toUser;
                        }
          }

      };
    #endregion
  }
}
