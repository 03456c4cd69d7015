/*
 * Fills and clears the main form's plate views: a tree of plate, rows and wells built from the
 * PlateRecordings table, and five tree list views (results, settings, info, liquids, injection
 * infos) filled from dbQueryHelper queries for the selected node. Selecting a tvPlate node clears
 * the plots, stores the node's WellSeriesTreeTag in wstn and calls FillListViews, which picks
 * plate, row or well queries from that tag and hands each result to its Fill method. The liquid,
 * result and injection fill methods share one pattern: each clears its list and its listItemMaps
 * entry, then walks the records while AddIVCurveOrSeriesHeader carries header state by ref and
 * hands back the node to attach under. Leaf nodes get tags and map entries that link them to
 * recording IDs and ROI indexes, and RemovePlateEntriesFromGui empties all of these views again.
 */
namespace Roboocyte2Plus;

using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;
using PropRobo2Analyzer;
using R2PlusResultProperties;
using Robo2DB;
using Robo2FileIO;
using Robo2PlusGUI;
using Robo2Analyzer;
using RoboPropDll;
using RoboTools;
using RoboGUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

public partial class MainForm : Form
{
    //Calls methods to clear everything from the GUI.
    private void RemovePlateEntriesFromGui()
    {
        PlotClear();
        displayDoseResponsePlot.RemoveAllDRCs();
        doseResponseCurves.Clear();

        displayIVPlot.RemoveChannels();

        //Clears the lists with all data from GUI.
        tlvLiquids.SuspendUpdate();
        tlvLiquids.Nodes.Clear();
        // listItemMaps holds the nodes of each list under the list's Name, as the Add calls in the
        // fill methods show, so each list's entry is cleared together with its nodes; otherwise
        // lookups would still return nodes that are no longer in the list.
        listItemMaps.Clear(tlvLiquids.Name);
        tlvLiquids.ResumeUpdate();

        tlvResults.SuspendUpdate();
        tlvResults.Nodes.Clear();
        listItemMaps.Clear(tlvResults.Name);
        tlvResults.ResumeUpdate();

        tlvSettings.SuspendUpdate();
        tlvSettings.Nodes.Clear();
        listItemMaps.Clear(tlvSettings.Name);
        tlvSettings.ResumeUpdate();

        tlvInfo.SuspendUpdate();
        tlvInfo.Nodes.Clear();
        listItemMaps.Clear(tlvInfo.Name);
        tlvInfo.ResumeUpdate();

        tlvInjectionInfos.SuspendUpdate();
        tlvInjectionInfos.Nodes.Clear();
        listItemMaps.Clear(tlvInjectionInfos.Name);
        tlvInjectionInfos.ResumeUpdate();

        // The plain tree view is bracketed with BeginUpdate and EndUpdate instead of
        // SuspendUpdate, and it has no listItemMaps entry to clear.
        tvPlate.BeginUpdate();
        tvPlate.Nodes.Clear();
        tvPlate.EndUpdate();
    }

    #region GUI Load
    /// <summary>
    /// Rebuilds tvPlate for one plate ID: a root node, one node per well row in ascending row
    /// order, and one node per well under its row, in the order wells first appear in the table.
    /// Each node is labelled with counts and tagged with a WellSeriesTreeTag that FillListViews
    /// later reads.
    /// </summary>
    private void QueryAndFillTreeView(string plate)
    {
        // Queries the dataset for all rows with given plate ID and adds hierarchy node names to the object treeView, root->row->well.
        //This queery is so complicated because of the combination of three nested loops and keeping track of the counts for the node names.
        var q = roboocyte2DataSet.Tables["PlateRecordings"].AsEnumerable()
               .Where(ws => ws.Field<string>("PlateID") == plate)
               .GroupBy(ws => ws.Field<int>("WellRow"))
               .OrderBy(rowGroups => rowGroups.Key)
               .SelectMany(
                           rowGroups => rowGroups.GroupBy(w => w.Field<int>("WellID")),
                           (rowGroups, newg) => new { rowGroups, newg })
                           .GroupBy(d => d.rowGroups.Key, d => d.newg);   //Query here is grouped acc to row,
                           // then grouped acc to wells.
                              
        tvPlate.BeginUpdate();
        tvPlate.Nodes.Clear();

        // The root text gets the plate totals appended once all rows have been walked.
        TreeNode plateNode = new TreeNode(plate); 

        //Adds plate id to the plateNode's tag
        plateNode.Tag = new WellSeriesTreeTag(EnTreeNodeType.root, 0); 
        tvPlate.Nodes.Add(plateNode);

        //Row node heirachy
        int totalWells = 0;
        int totalIvRecs = 0;
        int totalRecs = 0;

        // q yields one group per row, keyed by WellRow, whose elements are that row's well groups
        // keyed by WellID, each holding the recording rows of that well. The query is deferred and
        // runs here, when q is first enumerated.
        foreach (var wellRowGroup in q)
        {               
            // rowWells adds wellGroup.Count() for each well, which is the number of recording rows
            // in that well, so the second figure in a row label is the row's recordings; rowRecs
            // counts only the rows whose RecordingType is iv.
            int rowWells = 0;
            int rowRecs = 0;

            foreach (var wellGroup in wellRowGroup)
            {
                int numRecs =0;
                foreach (var row in wellGroup)
                {
                    int numRecType = row.Field<int>("RecordingType");
                     if ( numRecType == (int)enRecordingType.iv )
                        {
                            numRecs++;
                        }
                }
               rowRecs += numRecs;
               rowWells += wellGroup.Count();
            }
           // wellRowGroup.Count() is the number of distinct wells in the row, not recordings.
           totalWells += wellRowGroup.Count(); 
           totalIvRecs += rowRecs;

           string rowName = "Row " + plateSettings.Config.GetRowNameFromRowIndex(wellRowGroup.Key);
           // For a row with two wells holding 3 recordings (1 iv) and 2 recordings (2 iv), the
           // label ends in (Wells: 2, Recs: 5, 3).
           string rowcounts = string.Format(" (Wells: {0}, Recs: {1}, {2})", wellRowGroup.Count(), rowWells, rowRecs);
           rowName += rowcounts;
           TreeNode treeRowNode = plateNode.Nodes.Add(rowName);
           treeRowNode.Tag = new WellSeriesTreeTag(EnTreeNodeType.row, wellRowGroup.Key);

           //Well node heirachy
           foreach (var wellGroup in wellRowGroup)
            {
                // The iv count is worked out again per well because the first pass kept only the
                // row totals.
                int numRecs =0;
                
                foreach (var row in wellGroup)
                {
                    int numRecType = row.Field<int>("RecordingType");
                     if ( numRecType == (int)enRecordingType.iv )
                        {
                            numRecs++;
                        }
                }
                
                string wellName = "Well " + plateSettings.Config.GetWellNameFromIndex(wellGroup.Key);
                string recCount = " (Recs: " + wellGroup.Count() + ", " + numRecs + ")";
                wellName += recCount;
                TreeNode treeWellNode = treeRowNode.Nodes.Add(wellName);
                treeWellNode.Tag = new WellSeriesTreeTag(EnTreeNodeType.well, wellGroup.Key);

                // totalRecs is summed only in this second pass, while totalWells and totalIvRecs
                // come from the first.
                totalRecs += wellGroup.Count();
            }
        }
        plateNode.Text += string.Format(" (Wells: {0}, Recs: {1}, {2})", totalWells, totalRecs, totalIvRecs);

        tvPlate.EndUpdate();
    }
    #endregion

    #region 

    /// <summary>
    /// Handles selection in tvPlate: clears the plots and dose response curves, then refills every
    /// list view for the selected root, row or well.
    /// </summary>
    void OntvPlateAfterSelect(object sender, TreeViewEventArgs e)
    {
        //Updates the main display and Waveform (IV PLOT) window when a node of the tvPlate tree is selected.
        try
        {
            this.Cursor = Cursors.WaitCursor;
            
            PlotClear();

            displayDoseResponsePlot.RemoveAllDRCs();
            doseResponseCurves.Clear();

            displayIVPlot.RemoveChannels();

            // wstn is a field, so the selected node's tag stays available after this handler; the
            // as cast gives null when the tag is not a WellSeriesTreeTag.
            wstn = e.Node.Tag as WellSeriesTreeTag;
                        
            FillListViews(wstn);
            // selRecInfos is emptied once the lists are rebuilt, so no selection from the previous
            // lists is kept.
            selRecInfos.Clear();
        }
        finally
        {
            // Runs even when filling throws, so the wait cursor is never left showing.
            this.Cursor = Cursors.Default;
        }

    }

    #endregion

    #region result listview

    /// <summary>
    /// Runs the five dbQueryHelper queries matching the tag's level, the plate queries for root and
    /// the row or well queries with tag.Index otherwise, and passes each result to its Fill method
    /// in turn.
    /// </summary>
    private void FillListViews(WellSeriesTreeTag tag)
    {
        try
        {
            List<ResultListEntry> rlVals = null;
            List<SettingsListEntry> slVals = null;
            List<InfoListEntry> ilVals = null;
            IEnumerable<IGrouping<int, LiquidListEntry>> llVals = null;
            IEnumerable<InjectionInfoListEntry> injInfoVals = null;
            
            if (tag.TreeNodeType == EnTreeNodeType.root)
            {
               rlVals = dbQueryHelper.QueryPlateResults();
               slVals = dbQueryHelper.QueryPlateSettings();
               ilVals = dbQueryHelper.QueryPlateInfo();
               llVals = dbQueryHelper.QueryPlateRoiLiquids();
               injInfoVals = dbQueryHelper.QueryPlateInjectionInfo();
            }
            else if (tag.TreeNodeType == EnTreeNodeType.row)
            {
               rlVals = dbQueryHelper.QueryRowResults(tag.Index);
               slVals = dbQueryHelper.QueryRowSettings(tag.Index);
               ilVals = dbQueryHelper.QueryRowInfo(tag.Index);
               llVals = dbQueryHelper.QueryRowRoiLiquids(tag.Index);
               injInfoVals = dbQueryHelper.QueryRowInjectionInfo(tag.Index);
            }
            else if (tag.TreeNodeType == EnTreeNodeType.well)
            {
               rlVals = dbQueryHelper.QueryWellResults(tag.Index);
               slVals = dbQueryHelper.QueryWellSettings(tag.Index);
               ilVals = dbQueryHelper.QueryWellInfo(tag.Index);
               llVals = dbQueryHelper.QueryWellRoiLiquids(tag.Index);
               injInfoVals = dbQueryHelper.QueryWellInjectionInfo(tag.Index);
            }
            
            FillResultList(rlVals);
            FillSettingsList(slVals);
            FillInfoList(ilVals);
            FillLiquidList(llVals);
            FillInjectionInfosList(injInfoVals);
         
            // Both state counters restart at 0 because every list has just been rebuilt.
            allListsExpandedState = 0;
            allListsSelectedState = 0;
            
        }
        catch (ArgumentException e)
        {
           // Only these two exception types are reported here; Enum.Parse raises ArgumentException
           // for an unknown RecordingType string and DataRow.Field raises InvalidCastException on
           // a column type mismatch. Lists filled before the failure keep their new contents.
           MessageBox.Show("Error loading data: " + e.Message);
        }
        catch (InvalidCastException e)
        {
           MessageBox.Show("Error loading data from database: " + e.Message);
        }
    }

    /// <summary>
    /// Each group holds the liquid entries of one recording; the group's first entry supplies the
    /// well, recording type and header fields used for the whole group.
    /// </summary>
    private void FillLiquidList(IEnumerable<IGrouping<int, LiquidListEntry>> gList)
    {
        tlvLiquids.SuspendUpdate();
        tlvLiquids.Nodes.Clear();
        listItemMaps.Clear(tlvLiquids.Name);

        var count = 0;

        // inSelection stays true while nodes are added and is reset once the list is complete.
        inSelection = true;
        enRecordingType recType;
        // These header counters and IDs persist across iterations and are updated by
        // AddIVCurveOrSeriesHeader through ref, so consecutive records with the same IV curve or
        // series share a header.
        int nextIVCurveHeader = -1;
        int currentIVCurveID = 0;
        int nextSeriesHeader = -1;
        int headerCount = 0;
        int currentSeriesID = -1;
        string wellName;

        // firstRecType is set once, from the first group whose type is not none, and is then
        // passed by ref to AddIVCurveOrSeriesHeader.
        bool first = false;
        enRecordingType firstRecType = 0;
        
        TreeListViewNode newNode = null;

        foreach (var rec in gList)
        {
            wellName = plateSettings.Config.GetWellNameFromIndex(rec.First().WellID);

             // Groups of type none are skipped entirely and do not advance count.
             if (rec.First().RecordingType != enRecordingType.none.ToString())
             {
                recType = (enRecordingType) Enum.Parse(typeof(enRecordingType), rec.First().RecordingType );

                if (!first)
                { 
                   firstRecType = recType;
                   first = true;
                }

                // newNode comes back through ref and is used as the parent below; when it is null
                // the entries are added at the top level of the list.
                AddIVCurveOrSeriesHeader(rec.First().IsIVCurve, rec.First().IVCurveID, rec.First().IVProtocolName, ref nextIVCurveHeader,
                    ref currentIVCurveID, rec.First().Series, rec.First().WellID, ref nextSeriesHeader, ref currentSeriesID, ref headerCount,
                    ref newNode, wellName, recType, ref firstRecType, tlvLiquids);

                //Adds the leaf nodes to the treeListView
                AddLiquidEntryLiquidsNodes(newNode, count, rec, wellName);
                // count is passed as parentIndex, so it equals the number of recording groups
                // already added.
                count++;
             }
        }

        inSelection = false;
        tlvLiquids.ResumeUpdate();
    }

     /// <summary>
     /// Unlike the liquid and result lists, every entry is parsed and added, including type none,
     /// each entry becomes one node, and inSelection is not touched.
     /// </summary>
     private void FillInjectionInfosList(IEnumerable<InjectionInfoListEntry> injectionInfos)
    {
        tlvInjectionInfos.SuspendUpdate();
        tlvInjectionInfos.Nodes.Clear();
        listItemMaps.Clear(tlvInjectionInfos.Name);
        
        int nextIVCurveHeader = -1;
        int currentIVCurveID = 0;
        int nextSeriesHeader = -1;
        int currentSeriesID = -1;
        // count serves as the header counter passed by ref to AddIVCurveOrSeriesHeader, not as a
        // node index.
        int count = 0;

        bool first = false;
        enRecordingType recType;
        enRecordingType firstRecType = 0;

        TreeListViewNode newNode = null;
        foreach (var rec in injectionInfos)
        {
            recType = (enRecordingType) Enum.Parse(typeof(enRecordingType), rec.RecordingType );

            if (!first)
            { 
               firstRecType = recType;
               first = true;
            }
            
            var wellName = plateSettings.Config.GetWellNameFromIndex(rec.WellID);

            AddIVCurveOrSeriesHeader(rec.IsIVCurve, rec.IVCurveID, rec.IVProtocolName, ref nextIVCurveHeader,
            ref currentIVCurveID, rec.Series, rec.WellID, ref nextSeriesHeader, ref currentSeriesID, ref count,
            ref newNode, wellName, recType, ref firstRecType, tlvInjectionInfos);

            AddInjectionInfosNodes(newNode, rec, wellName);
        }

        tlvInjectionInfos.ResumeUpdate();
    }

    #region injectionInfo list view sub-methods
    private void AddInjectionInfosNodes(TreeListViewNode mainNode, InjectionInfoListEntry info, string wellName)
    {
        TreeListViewNode newNode = new TreeListViewNode(wellName);
        // Entries below a header take its IV or series header flag, as in the other lists.
        bool hasIV = false;
        bool isSeries = false;
        var headerIndex = -1;
        if (mainNode != null)
        {
            mainNode.Nodes.Add(newNode);
            hasIV = ((RecListViewItemTag)mainNode.Tag).IsIVCurveHeader;
            isSeries = ((RecListViewItemTag)mainNode.Tag).IsSeriesHeader;
            headerIndex = mainNode.Index;
        }
        else
        {
            tlvInjectionInfos.Nodes.Add(newNode);
        }

        AddInjectionInfosEntrySubItems(info, wellName, newNode);

        // The stored recording type is a string, so it is compared with the enum member's name.
        var isIV = info.RecordingType == enRecordingType.iv.ToString();

        // The tag is created after the node is added, so Index and FlatIndex reflect its place in
        // the list; headerIndex stays -1 for top-level nodes.
        newNode.Tag = CreateItemTag(info, true, AnalyzerResult.STD_ANALYSIS_ROI, newNode.Index, newNode.FlatIndex, isIV, hasIV, isSeries, headerIndex);
        listItemMaps.Add(tlvInjectionInfos.Name, info.RecordingID, AnalyzerResult.STD_ANALYSIS_ROI, newNode);

        // The AfterCheck handler is detached while Checked is set from the stored Enabled value so
        // that filling the list does not trigger it, then attached again.
        tlvInjectionInfos.AfterCheck -= tlvInjectionInfos_AfterCheck;
        newNode.Checked = info.Enabled;
        tlvInjectionInfos.AfterCheck += tlvInjectionInfos_AfterCheck;
    }

    /// <summary>
    /// Appends the sub items in column order: well name, recording ID, then sample ID, sample name,
    /// volume and date for each of the four injections, with each date passed through a shared
    /// converter from ListViewHelper.CommonStringConverter.
    /// </summary>
    private void AddInjectionInfosEntrySubItems(InjectionInfoListEntry info, string wellName, TreeListViewNode tlvNode)
    {

        listViewHelper.AddSubItem(tlvNode, wellName);
        listViewHelper.AddSubItem(tlvNode, info.RecordingID.ToString());

        listViewHelper.AddSubItem(tlvNode, info.SampleID1);
        listViewHelper.AddSubItem(tlvNode, info.SampleName1);
        listViewHelper.AddSubItem(tlvNode, info.InjVolume1.ToString());
        listViewHelper.AddSubItem(tlvNode, ListViewHelper.CommonStringConverter["DateTime.Map.Ticks_0.to.Empty"](info.InjDate1));

        listViewHelper.AddSubItem(tlvNode, info.SampleID2);
        listViewHelper.AddSubItem(tlvNode, info.SampleName2);
        listViewHelper.AddSubItem(tlvNode, info.InjVolume2.ToString());
        listViewHelper.AddSubItem(tlvNode, ListViewHelper.CommonStringConverter["DateTime.Map.Ticks_0.to.Empty"](info.InjDate2));

        listViewHelper.AddSubItem(tlvNode, info.SampleID3);
        listViewHelper.AddSubItem(tlvNode, info.SampleName3);
        listViewHelper.AddSubItem(tlvNode, info.InjVolume3.ToString());
        listViewHelper.AddSubItem(tlvNode, ListViewHelper.CommonStringConverter["DateTime.Map.Ticks_0.to.Empty"](info.InjDate3));

        listViewHelper.AddSubItem(tlvNode, info.SampleID4);
        listViewHelper.AddSubItem(tlvNode, info.SampleName4);
        listViewHelper.AddSubItem(tlvNode, info.InjVolume4.ToString());
        listViewHelper.AddSubItem(tlvNode, ListViewHelper.CommonStringConverter["DateTime.Map.Ticks_0.to.Empty"](info.InjDate4));
    }
    #endregion

    #region liquid list view sub-methods
    /// <summary>
    /// Adds the entries of one recording group: the first becomes a checkbox node at top level or
    /// under mainNode, and every later one becomes a child of it without a checkbox. For example, a
    /// group of three entries gives one checkbox node with two children.
    /// </summary>
    private void AddLiquidEntryLiquidsNodes(TreeListViewNode mainNode, int parentIndex, IGrouping<int, LiquidListEntry> l, string wellName)
    {
        TreeListViewNode subItemNode = null;
        int count = 0;
        bool hasIV = false;
        bool isSeries = false;
        int headerIndex = -1;
        if (mainNode != null)
        {
            // Nodes below a header copy its IV curve and series header flags and record its Index,
            // so their tags say which header they belong to.
            hasIV = ((RecListViewItemTag)mainNode.Tag).IsIVCurveHeader;
            isSeries = ((RecListViewItemTag)mainNode.Tag).IsSeriesHeader;
            headerIndex = mainNode.Index;
        }

        foreach (var info in l)
        {
            TreeListViewNode newNode = new TreeListViewNode(wellName);

            var isIV = info.RecordingType == enRecordingType.iv.ToString();

            if (count == 0)
            {
                newNode.CheckBoxVisible = true;
                subItemNode = newNode;

                if (mainNode == null)
                {
                    tlvLiquids.Nodes.Add(newNode);
                }
                else
                {
                    mainNode.Nodes.Add(newNode);
                }

                // Only the first node's check state is set, from that entry's Enabled value.
                subItemNode.Checked = info.Enabled;

                newNode.Tag = CreateItemTag(info, true, AnalyzerResult.STD_ANALYSIS_ROI, newNode.Index, newNode.FlatIndex,
                                            isIV, hasIV, isSeries, headerIndex);

               listItemMaps.Add(tlvLiquids.Name, info.RecordingID, AnalyzerResult.STD_ANALYSIS_ROI, newNode);
            }
            else
            {
                newNode.CheckBoxVisible = false;
                subItemNode.Nodes.Add(newNode);
                // Child tags take parentIndex from FillLiquidList rather than their own node
                // Index.
                newNode.Tag = CreateItemTag(info, true, AnalyzerResult.STD_ANALYSIS_ROI, parentIndex, newNode.FlatIndex,
                                            isIV, hasIV, isSeries, headerIndex);

               listItemMaps.Add(tlvLiquids.Name, info.RecordingID, AnalyzerResult.STD_ANALYSIS_ROI, newNode);

            }

            count++;

            // The sub items are appended to the first entry's node and to each child alike.
            listViewHelper.AddSubItem(newNode, wellName);
            listViewHelper.AddSubItem(newNode, info.RecordingID.ToString());
            listViewHelper.AddSubItem(newNode, info.RoiIndex.ToString());
            listViewHelper.AddSubItem(newNode, info.Valve.ToString());
            listViewHelper.AddSubItem(newNode, info.GilsonRackName);
            listViewHelper.AddSubItem(newNode, ListViewHelper.CommonStringConverter["Integer.Map.-1.to.Empty"](info.GilsonSlot));
            listViewHelper.AddSubItem(newNode, ListViewHelper.CommonStringConverter["Integer.Map.-1.to.Empty"](info.GilsonTube));
            listViewHelper.AddSubItem(newNode, info.BufferName);
           
            listViewHelper.AddSubItem(newNode, info.Compound1);
            listViewHelper.AddSubItem(newNode, info.Conc1.Value.ToString("G29"));
            listViewHelper.AddSubItem(newNode, info.ConcUnit1);
            listViewHelper.AddSubItem(newNode, info.Compound2);
            listViewHelper.AddSubItem(newNode, info.Conc2.Value.ToString("G29"));
            listViewHelper.AddSubItem(newNode, info.ConcUnit2);
            listViewHelper.AddSubItem(newNode, info.Compound3);
            listViewHelper.AddSubItem(newNode, info.Conc3.Value.ToString("G29"));
            listViewHelper.AddSubItem(newNode, info.ConcUnit3);
        }
    }
    #endregion

    #region result list view sub-methods
    /// <summary>
    /// Each result record gets one node per analysis ROI of its recording, looked up in the
    /// AnalysisROIs table for the current plate.
    /// </summary>
    private void FillResultList(List<ResultListEntry> rowRecList)
      {
          tlvResults.SuspendUpdate();
          tlvResults.Nodes.Clear();
          listItemMaps.Clear(tlvResults.Name);

          var count = 0;

          DebugPrintDB("UpdateResultList count: {0}", rowRecList.Count);

          int nextIVCurveHeader = -1;
          int currentIVCurveID = 0;
          int nextSeriesHeader = -1;
          int headerCount = 0;
          int currentSeriesID = -1;
          string wellName;

          bool first = false;
          enRecordingType firstRecType = 0;
          enRecordingType recType = 0;

          TreeListViewNode newNode = null;

          foreach (var r in rowRecList)
          {
              // The query is deferred; it runs when AddResultEntryROINodes enumerates it and
              // yields rows in ascending RoiIndex.
              var analysisROIS = roboocyte2DataSet.Tables["AnalysisROIs"].AsEnumerable()
               .Where(addRois =>
                                addRois.Field<string>("PlateID") == plateSettings.PlateInfo.PlateID
                                && (addRois.Field<int>("RecordingID") == r.RecordingID))
               .OrderBy(addRois => addRois.Field<int>("RoiIndex"));

              wellName = plateSettings.Config.GetWellNameFromIndex(r.WellID);
              // inSelection is set true for each record and reset at the end of that iteration, so
              // it is false after the loop, including after skipped none records.
              inSelection = true;

              //Filters out none recording types. None was used as thedefault value back when the R2plus 
              //program also recorded photometry data, as well as iv curves.
              if (r.RecordingType != enRecordingType.none.ToString())
              {       
                 recType = (enRecordingType) Enum.Parse(typeof(enRecordingType), r.RecordingType );

                 if (!first)
                 { 
                    firstRecType = recType;
                    first = true;
                 }

                AddIVCurveOrSeriesHeader(r.IsIVCurve, r.IVCurveID, r.IVProtocolName, ref nextIVCurveHeader,
                   ref currentIVCurveID, r.Series, r.WellID, ref nextSeriesHeader, ref currentSeriesID, ref headerCount,
                   ref newNode, wellName, recType, ref firstRecType, tlvResults);

                 //Adds the leaf nodes to the treeListView
                 AddResultEntryROINodes(newNode, count, r, analysisROIS, wellName);

              } // if recording type

              // count advances for every record, including skipped none records, so the
              // parentIndex handed on is the record's position in rowRecList.
              count++;
              inSelection = false;
          }
          tlvResults.ResumeUpdate();
      }

    /// <summary>
    /// Adds one node per ROI row: the standard analysis ROI becomes the checkbox node for the
    /// recording, and other ROIs become its children without checkboxes. Rows arrive in RoiIndex
    /// order and children are added to subItemNode, so the standard ROI row has to sort before
    /// every other ROI row of the recording. A recording with no ROI rows gets no node.
    /// </summary>
    private void AddResultEntryROINodes(TreeListViewNode mainNode, int parentIndex, ResultListEntry r,
                                EnumerableRowCollection<DataRow> analysisROIs, string wellName)
    {
        TreeListViewNode subItemNode = null;
        bool hasIV = false;
        bool isSeries = false;
        int headerIndex = -1;

        if (mainNode != null)
        {
            hasIV = ((RecListViewItemTag)mainNode.Tag).IsIVCurveHeader;
            isSeries = ((RecListViewItemTag)mainNode.Tag).IsSeriesHeader;
            headerIndex = mainNode.Index;
        }

        foreach (var rowz in analysisROIs)
        {
            var isIV = r.RecordingType == enRecordingType.iv.ToString();
            TreeListViewNode newNode = new TreeListViewNode(wellName);
           if (rowz.Field<int>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI)
           {
                newNode.CheckBoxVisible = true;
                subItemNode = newNode;
                if (mainNode == null )
                {
                    tlvResults.Nodes.Add(newNode);
                }    
                else
                {
                    mainNode.Nodes.Add(newNode);
                }

                // The true flag and STD_ANALYSIS_ROI mark this tag as the recording's main entry;
                // its index is the node's own Index.
                newNode.Tag = CreateItemTag(r, true, AnalyzerResult.STD_ANALYSIS_ROI, newNode.Index, newNode.FlatIndex,
                                            isIV, hasIV, isSeries, headerIndex);

                listItemMaps.Add(tlvResults.Name, r.RecordingID, AnalyzerResult.STD_ANALYSIS_ROI, newNode);

                // The check state is applied only to the standard ROI node, from the record's
                // Enabled value.
                subItemNode.Checked = r.Enabled;
           }
           else
           {
               newNode.CheckBoxVisible = false;
                   subItemNode.Nodes.Add(newNode);
                // Child tags carry false, their own ROI index and parentIndex, and each ROI gets
                // its own map entry under the same recording ID.
                newNode.Tag = CreateItemTag(r, false, rowz.Field<int>("RoiIndex"), parentIndex, newNode.FlatIndex,
                                            isIV, hasIV, isSeries, headerIndex);

              listItemMaps.Add(tlvResults.Name, r.RecordingID, rowz.Field<int>("RoiIndex"), newNode);

           }
           // Sub items are filled for every ROI node, standard or not.
           AddResultEntryROISubItems(r, wellName, rowz, newNode);
        }
    }

    #endregion
    #endregion
}
