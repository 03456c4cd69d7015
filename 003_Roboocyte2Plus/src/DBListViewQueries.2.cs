/*
 * Builds lists of per-recording result entries for one plate from tables in a shared DataSet. The
 * constructor fixes the DataSet and plate identifiers. Each query joins PlateRecordings with
 * AnalysisROIs and CorrectionROIs on the pair (PlateID, RecordingID) and keeps only the standard
 * analysis ROI. It then sorts the matches and passes each one to NewResultListEntry. The row query
 * differs from the plate query only by an extra WellRow filter.
 */
using System.Data;
using System.Collections.Generic;
using System.Linq;
using PropRobo2Analyzer;
 
namespace Roboocyte2Plus {
    partial class DBListViewQueries {

        /// <summary>
        /// Keeps a reference to the DataSet rather than a copy, so later queries see rows added to
        /// it afterwards; plateGuid is stored but neither query here reads it.
        /// </summary>
        public DBListViewQueries(DataSet ds, string plateID, string plateGuid) {
            Robo2DataSet = ds;
            this.plateID = plateID;
            this.plateGuid = plateGuid;
        }

        /// <summary>
        /// Results are sorted by WellID, then RecordingSeries, then RecordingID, so all entries for
        /// one well stay together.
        /// </summary>
        public List<ResultListEntry> QueryPlateResults() {
            // Each GroupJoin followed by a SelectMany over its group acts as an inner join. A
            // recording with no analysis ROI or no correction ROI yields nothing, while one with
            // two standard analysis ROIs and three correction ROIs yields six entries. The plate
            // filter runs after joining, so the joins cover every plate in the tables.
            var recRoiAll = Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
                .GroupJoin(Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable(),
                    recs => new { Plate = recs.Field<string>("PlateID"), Rec = recs.Field<int>("RecordingID") },
                    rois => new { Plate = rois.Field<string>("PlateID"), Rec = rois.Field<int>("RecordingID") },
                    (recs, recRois) => new { recs, recRois })
                .GroupJoin(Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable(),
                    d => new { Plate = d.recs.Field<string>("PlateID"), Rec = d.recs.Field<int>("RecordingID") },
                    corrRois => new { Plate = corrRois.Field<string>("PlateID"), Rec = corrRois.Field<int>("RecordingID") },
                    (d, allRecRois) => new { d, allRecRois })
                .SelectMany(
                    d => d.d.recRois,
                    (d, recRoiList) => new { d, recRoiList })
                .SelectMany(
                    d => d.d.allRecRois,
                    (d, corrRoiList) => new { d, corrRoiList })
                .Where(d => d.d.d.d.recs.Field<string>("PlateID") == plateID && d.d.recRoiList.Field<int>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI)
                .OrderBy(d => d.d.d.d.recs.Field<int>("WellID"))
                .ThenBy(d => d.d.d.d.recs.Field<int>("RecordingSeries"))
                .ThenBy(d => d.d.d.d.recs.Field<int>("RecordingID"))
                .Select(d => NewResultListEntry(d.d.d.d.recs, d.d.recRoiList, d.corrRoiList));

            // The query is deferred until ToList, so a DBNull in any field read as int throws
            // here.
            return recRoiAll.ToList<ResultListEntry>();
        }

        /// <summary>
        /// Runs the same join and ordering, limited to recordings whose WellRow equals rowIndex; a
        /// row with no recordings returns an empty list.
        /// </summary>
        public List<ResultListEntry> QueryRowResults(int rowIndex) {
            var recRoiAll = Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
                .GroupJoin(Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable(),
                    recs => new { Plate = recs.Field<string>("PlateID"), Rec = recs.Field<int>("RecordingID") },
                    rois => new { Plate = rois.Field<string>("PlateID"), Rec = rois.Field<int>("RecordingID") },
                    (recs, recRois) => new { recs, recRois })
                .GroupJoin(Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable(),
                    d => new { Plate = d.recs.Field<string>("PlateID"), Rec = d.recs.Field<int>("RecordingID") },
                    corrRois => new { Plate = corrRois.Field<string>("PlateID"), Rec = corrRois.Field<int>("RecordingID") },
                    (d, allRecRois) => new { d, allRecRois })
                .SelectMany(
                    d => d.d.recRois,
                    (d, recRoiList) => new { d, recRoiList })
                .SelectMany(
                    d => d.d.allRecRois,
                    (d, corrRoiList) => new { d, corrRoiList })
                .Where(d => d.d.d.d.recs.Field<string>("PlateID") == plateID && d.d.d.d.recs.Field<int>("WellRow") == rowIndex && d.d.recRoiList.Field<int>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI)
                .OrderBy(d => d.d.d.d.recs.Field<int>("WellID"))
                .ThenBy(d => d.d.d.d.recs.Field<int>("RecordingSeries"))
                .ThenBy(d => d.d.d.d.recs.Field<int>("RecordingID"))
                .Select(d => NewResultListEntry(d.d.d.d.recs, d.d.recRoiList, d.corrRoiList));

            return recRoiAll.ToList<ResultListEntry>();
        }

    }
}
