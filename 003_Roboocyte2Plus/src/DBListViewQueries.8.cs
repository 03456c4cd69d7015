/*
 * Builds the liquid entries for one well of the plate held in plateID, grouped per recording. It
 * joins the recording, ROI, correction ROI and compound tables of Robo2DataSet on plate and
 * recording ID.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using PropRobo2Analyzer;
using Robo2PlusGUI;


namespace Roboocyte2Plus
{
   internal partial class DBListViewQueries
    {
  /// <summary>
  /// A recording with no standard analysis ROI or no correction ROI is dropped, because the "from"
  /// over each group join acts as an inner join. Several correction ROIs give one entry each. A
  /// recording with no compounds still yields one entry, built with a null compound row.
  /// </summary>
  public IEnumerable<IGrouping<int, LiquidListEntry>> QueryWellRoiLiquids(int wellID)
  {
      // Recordings of the well joined with their analysis ROIs and correction ROIs
      IEnumerable<InfoListEntry> recordings =
         from recs in Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
         join rois in Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
         on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<int>("RecordingID") } equals new { PlateID = rois.Field<string>("PlateID"), RecordingID = rois.Field<int>("RecordingID") } into recRois
         join corrRois in Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
         on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<int>("RecordingID") } equals new { PlateID = corrRois.Field<string>("PlateID"), RecordingID = corrRois.Field<int>("RecordingID") } into allRecRois
         from recRoiList in recRois
         from corrRoiList in allRecRois
         where recs.Field<string>("PlateID") == plateID && recs.Field<int>("WellID") == wellID && recRoiList.Field<int>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI
         orderby recs.Field<int>("WellID"), recs.Field<int>("RecordingSeries"), recs.Field<int>("RecordingID")
         select NewInfoListEntry(recs, recRoiList, corrRoiList);

      // Merge the Well ROI information with the Liquid information
      IEnumerable<LiquidListEntry> merged =
          from e in recordings.AsEnumerable()
             // Query the liquid information
          join comps in Robo2DataSet.Tables["ROICompounds"].AsEnumerable()
          on new { PlateID = e.PlateID, RecordingID = e.RecordingID } equals new { PlateID = comps.Field<string>("PlateID"), RecordingID = comps.Field<int>("RecordingID") } into recComps
          from recccs in recComps.DefaultIfEmpty()
          select NewLiquidListEntry(e, recccs);

         // Grouping keeps the order in which keys first appear, so the groups follow the series
         // and recording ID sort.
         IEnumerable<IGrouping<int, LiquidListEntry>> r =
            from ll in merged.AsEnumerable()
            group ll by ll.RecordingID into g
            select g;

  // Execution is deferred, so the tables are read only when the caller enumerates the result.
  return r;
  }
    }
}
