/*
 * Builds deferred LINQ queries over the Robo2DataSet tables for the plate selected by the class's
 * plateID field. Recordings are matched to their standard analysis ROI rows and correction ROI
 * rows by PlateID and RecordingID, and each match becomes an InfoListEntry. The liquid query adds
 * applied compounds and groups the results by recording. Nothing runs until the caller enumerates
 * the result, so the data reflects the dataset at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using PropRobo2Analyzer;

namespace Roboocyte2Plus
{
    internal partial class DBListViewQueries
    {
        /// <summary>
        /// Returns the standard-ROI info entries for one well row, ordered by well, series and
        /// recording.
        /// </summary>
        private IEnumerable<InfoListEntry> QueryUniversalRowInfo(int rowIndex)
        {
            // The two group joins followed by the two from clauses act as inner joins. A recording
            // with no analysis ROI or no correction ROI rows yields nothing. Matches multiply: one
            // standard ROI and two correction ROIs give two entries.
            var infoQuery = from recs in Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
                                join rois in Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
                                    on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<int>("RecordingID") } 
                                    equals new { PlateID = rois.Field<string>("PlateID"), RecordingID = rois.Field<int>("RecordingID") } into recRois

                                join corrRois in Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                                    on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<int>("RecordingID") } equals new { PlateID = corrRois.Field<string>("PlateID"), RecordingID = corrRois.Field<int>("RecordingID") } into allRecRois
                                from recRoiList in recRois
                                from corrRoiList in allRecRois

                                where recs.Field<string>("PlateID") == plateID && (int)recRoiList.Field<Int32>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI && recs.Field<int>("WellRow") == rowIndex
                                    
                                orderby recs.Field<int>("WellID"), recs.Field<int>("RecordingSeries"), recs.Field<int>("RecordingID")
                                select NewInfoListEntry(recs, recRoiList, corrRoiList);

            // The query is returned unevaluated; each enumeration runs it again.
            return infoQuery;
        }

        /// <summary>
        /// Same ROI query as the row variant but over the whole plate, with applied compounds
        /// attached to each entry.
        /// </summary>
        public IEnumerable<IGrouping<int, LiquidListEntry>> QueryPlateLiquids()
        {
            var infoQuery = from recs in Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
                            join rois in Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
                                on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<int>("RecordingID") }
                                equals new { PlateID = rois.Field<string>("PlateID"), RecordingID = rois.Field<int>("RecordingID") } into recRois

                            join corrRois in Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                                        on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<int>("RecordingID") } equals new { PlateID = corrRois.Field<string>("PlateID"), RecordingID = corrRois.Field<int>("RecordingID") } into allRecRois
                            from recRoiList in recRois
                            from corrRoiList in allRecRois

                            where recs.Field<string>("PlateID") == plateID && (int)recRoiList.Field<Int32>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI

                            orderby recs.Field<int>("WellID"), recs.Field<int>("RecordingSeries"), recs.Field<int>("RecordingID")
                            select NewInfoListEntry(recs, recRoiList, corrRoiList);


            // This is a left join: DefaultIfEmpty passes null to NewLiquidListEntry for entries
            // without compounds. An entry with three compounds produces three liquid entries.
            IEnumerable<LiquidListEntry> liquidQuery = from recs in infoQuery.AsEnumerable()
                                                       join comps in Robo2DataSet.Tables["AppliedCompounds"].AsEnumerable()
                                                            on new { recs.PlateID, RecordingID = recs.RecordingID }
                                                            equals new { PlateID = comps.Field<string>("PlateID"), RecordingID = comps.Field<int>("RecordingID") } into recComps
                                                       from recccs in recComps.DefaultIfEmpty()
                                                       select NewLiquidListEntry(recs, recccs);

            // Grouping by RecordingID keeps groups in first-seen order, so they follow the
            // well/series/recording sort.
            IEnumerable<IGrouping<int, LiquidListEntry>> liquidList = from ll in liquidQuery.AsEnumerable()
                                                                group ll by ll.RecordingID into g
                                                                select g;

            // The result is still deferred, so every enumeration reruns all three queries.
            return liquidList;
        }
    }
}
