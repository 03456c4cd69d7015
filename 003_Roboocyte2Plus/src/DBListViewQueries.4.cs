/*
 * Builds settings-list entries for one plate, filtered either by well row or by well. Each query
 * group-joins PlateRecordings to AnalysisROIs and to CorrectionROIs on the PlateID and RecordingID
 * pair, then flattens both groups. Only analysis ROIs with the standard analysis index are kept.
 * Results are sorted by well, recording series and recording ID, and each combination becomes one
 * entry via NewSettingsListEntry.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Roboocyte2Plus
{
    internal partial class DBListViewQueries
    {
        public List<SettingsListEntry> QueryRowSettings(int rowIndex) {
            // Flattening both groups with two from clauses acts as an inner join and a cross
            // product. A recording with no matching ROI or no correction ROI yields nothing. One
            // standard analysis ROI and two correction ROIs yield two entries for that recording.
            return (from recs in this.Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
                    join rois in this.Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
                    on new { A1 = recs.Field<string>("PlateID"), A2 = recs.Field<int>("RecordingID") }
                        equals new { A1 = rois.Field<string>("PlateID"), A2 = rois.Field<int>("RecordingID") }
                        into recRois
                    join corrRois in this.Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                    on new { A1 = recs.Field<string>("PlateID"), A2 = recs.Field<int>("RecordingID") }
                        equals new { A1 = corrRois.Field<string>("PlateID"), A2 = corrRois.Field<int>("RecordingID") }
                        into allRecRois
                    from recRoiList in recRois
                    from corrRoiList in allRecRois
                    where recs.Field<string>("PlateID") == this.plateID &&
                        recRoiList.Field<int>("RoiIndex") == PropRobo2Analyzer.AnalyzerResult.STD_ANALYSIS_ROI &&
                        recs.Field<int>("WellRow") == rowIndex
                    orderby recs.Field<int>("WellID"), recs.Field<int>("RecordingSeries"), recs.Field<int>("RecordingID")
                    select NewSettingsListEntry(recs, recRoiList, corrRoiList))
                    .ToList();
        }

        /// <summary>
        /// Keeps the same joins, filters and order as QueryRowSettings, but matches a single WellID
        /// instead of a WellRow.
        /// </summary>
        public List<SettingsListEntry> QueryWellSettings(int wellID) {
            // Sorting first by WellID has no effect here because every row shares the one well, so
            // series and recording ID decide the order. ToList runs the query immediately, so
            // later changes to the tables don't affect the returned list.
            return (from recs in this.Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
                    join rois in this.Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
                    on new { A1 = recs.Field<string>("PlateID"), A2 = recs.Field<int>("RecordingID") }
                        equals new { A1 = rois.Field<string>("PlateID"), A2 = rois.Field<int>("RecordingID") }
                        into recRois
                    join corrRois in this.Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                    on new { A1 = recs.Field<string>("PlateID"), A2 = recs.Field<int>("RecordingID") }
                        equals new { A1 = corrRois.Field<string>("PlateID"), A2 = corrRois.Field<int>("RecordingID") }
                        into allRecRois
                    from recRoiList in recRois
                    from corrRoiList in allRecRois
                    where recs.Field<string>("PlateID") == this.plateID &&
                        recRoiList.Field<int>("RoiIndex") == PropRobo2Analyzer.AnalyzerResult.STD_ANALYSIS_ROI &&
                        recs.Field<int>("WellID") == wellID
                    orderby recs.Field<int>("WellID"), recs.Field<int>("RecordingSeries"), recs.Field<int>("RecordingID")
                    select NewSettingsListEntry(recs, recRoiList, corrRoiList))
                    .ToList();
        }
    }
}
