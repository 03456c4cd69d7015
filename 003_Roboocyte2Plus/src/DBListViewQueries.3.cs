/*
 * Builds list-view rows for one plate by joining each row of the PlateRecordings table with its
 * AnalysisROIs and CorrectionROIs rows, matched on PlateID plus RecordingID. Both queries keep
 * only the standard analysis ROI, filter to the instance's plateID, and sort by well, recording
 * series and recording ID. They differ only in an extra well filter and in the entry factory each
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PropRobo2Analyzer;
using Robo2DB;

namespace Roboocyte2Plus {
    internal partial class DBListViewQueries {
        /// <summary>
        /// Returns the recordings of one well of the current plate. Chaining the two group joins
        /// and then flattening them acts as an inner join: a recording with no matching analysis
        /// ROI or no correction ROI yields no entry. A recording yields one entry per pairing of
        /// analysis and correction rows. For example, one standard analysis ROI with two correction
        /// rows gives two entries.
        /// </summary>
        public List<ResultListEntry> QueryWellResults(int wellID) {
            var query =
                from recs in Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
                join rois in Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
                    on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<Int32>("RecordingID") }
                    equals new { PlateID = rois.Field<string>("PlateID"), RecordingID = rois.Field<Int32>("RecordingID") }
                    into recRois
                join corrRois in Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                    on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<Int32>("RecordingID") }
                    equals new { PlateID = corrRois.Field<string>("PlateID"), RecordingID = corrRois.Field<Int32>("RecordingID") }
                    into allRecRois
                from recRoiList in recRois
                from corrRoiList in allRecRois
                where ((recs.Field<string>("PlateID") == plateID) &&
                            (recs.Field<int>("WellID") == wellID) &&
                            (recRoiList.Field<int>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI)
                        )
	            orderby recs.Field<int>("WellID"), recs.Field<int>("RecordingSeries"),
                        recs.Field<int>("RecordingID")
                select NewResultListEntry(recs,recRoiList,corrRoiList);

	        // ToList runs the query now, so later changes to the dataset tables do not alter the
	        // returned list.
	        List<ResultListEntry> qList = query.ToList();

            return qList;
        }

        /// <summary>
        /// Same join, filter and order as QueryWellResults but across every well of the plate. Each
        /// matched row is passed to NewSettingsListEntry instead.
        /// </summary>
        public List<SettingsListEntry> QueryPlateSettings() {
            var query =
                from recs in Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
                join rois in Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
                    on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<Int32>("RecordingID") }
                    equals new { PlateID = rois.Field<string>("PlateID"), RecordingID = rois.Field<Int32>("RecordingID") }
                    into recRois
                join corrRois in Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                    on new { PlateID = recs.Field<string>("PlateID"), RecordingID = recs.Field<Int32>("RecordingID") }
                    equals new { PlateID = corrRois.Field<string>("PlateID"), RecordingID = corrRois.Field<Int32>("RecordingID") }
                    into allRecRois
                from recRoiList in recRois
                from corrRoiList in allRecRois
                where ((
                            (recs.Field<string>("PlateID") == plateID) &&
                            (recRoiList.Field<int>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI)
                        )
                    )
                orderby recs.Field<int>("WellID"), recs.Field<int>("RecordingSeries"),
                        recs.Field<int>("RecordingID")
                select NewSettingsListEntry(recs, recRoiList, corrRoiList);

            // Materialised here so callers receive a snapshot rather than a deferred query over
            // the live tables.
            List<SettingsListEntry> qList = query.ToList();

            return qList;
        }
    }
}
