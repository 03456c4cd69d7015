/*
 * Builds lists of info entries for the current plate, one well or one row by joining the
 * PlateRecordings, AnalysisROIs and CorrectionROIs tables of Robo2DataSet on PlateID and
 * RecordingID. Each entry is made by NewInfoListEntry. Entries are sorted by well, recording
 * series and recording.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;


using PropRobo2Analyzer;
using AnalyzerResult = PropRobo2Analyzer.AnalyzerResult;

namespace Roboocyte2Plus {
  partial class DBListViewQueries {

    public List<InfoListEntry> QueryPlateInfo() {
      // The group joins are flattened by the two following from clauses, so they act as inner
      // joins. A recording with no analysis-ROI row or no correction-ROI row yields nothing.
      // Correction ROIs are not filtered, so a recording with two correction rows yields two
      // entries.
      var entryList = (from recs in Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
               join rois in Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
                on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<int>("RecordingID") } equals new { PlateID = rois.Field<string>("PlateID"), RecordingID = rois.Field<int>("RecordingID") }
               into recRois
               join CorrectionRois in Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<int>("RecordingID") } equals new { PlateID = CorrectionRois.Field<string>("PlateID"), RecordingID = CorrectionRois.Field<int>("RecordingID") }
               into allRecRois
               from recRoiList in recRois
               from corrRoiList in allRecRois
               where recs.Field<string>("PlateID") == plateID && recRoiList.Field<int>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI
               orderby recs.Field<int>("WellID"), recs.Field<int>("RecordingSeries"), recs.Field<int>("RecordingID")
               select NewInfoListEntry(recs, recRoiList, corrRoiList)).ToList();
      return entryList;
    }

    /// <summary>
    /// ToList runs the deferred query once and holds the result fixed.
    /// </summary>
    public List<InfoListEntry> QueryWellInfo(int wellID) {
      var entryList = QueryUniversalWellInfo(wellID).ToList();
      return entryList;
    }

    /// <summary>
    /// Returns a deferred query with the same joins as QueryPlateInfo plus a well filter. plateID
    /// is read each time the result is enumerated, not when this method is called.
    /// </summary>
    IEnumerable<InfoListEntry> QueryUniversalWellInfo(int wellID) {
      var entryList = (from recs in Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
               join rois in Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
                on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<int>("RecordingID") } equals new { PlateID = rois.Field<string>("PlateID"), RecordingID = rois.Field<int>("RecordingID") }
               into recRois
               join CorrectionRois in Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<int>("RecordingID") } equals new { PlateID = CorrectionRois.Field<string>("PlateID"), RecordingID = CorrectionRois.Field<int>("RecordingID") }
               into allRecRois
               from recRoiList in recRois
               from corrRoiList in allRecRois
               where recs.Field<string>("PlateID") == plateID && recRoiList.Field<int>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI && recs.Field<int>("WellID") == wellID
               orderby recs.Field<int>("WellID"), recs.Field<int>("RecordingSeries"), recs.Field<int>("RecordingID")
               select NewInfoListEntry(recs, recRoiList, corrRoiList));
      return entryList;
    }

    /// <summary>
    /// Materializes the row query into a list, in the same way QueryWellInfo does for a well.
    /// </summary>
    public List<InfoListEntry> QueryRowInfo(int rowIndex) {
      var entryList = QueryUniversalRowInfo(rowIndex).ToList();
      return entryList;
    }
  }
}
