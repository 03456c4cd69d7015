using System;
using System.Collections.Generic;
using System.Linq;
using Robo2FileIO;
using System.Data;
using Robo2DB;
using System.Windows.Forms;
using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;
using RoboTools;
using PropRobo2Analyzer;
using RoboPropDll;
using Robo2Analyzer;
using R2PlusResultProperties;

//####################################################################
//#                                                                  #
//#                         DBListViewQueries                        #
//#                                                                  #
//####################################################################
/// <summary>De Class DBListViewQueries verwerkt de data uit de database en levert een datalist voor de nodes en listviews</summary>

namespace Roboocyte2Plus
{
    /// <summary>
    /// Reads the tables "PlateRecordings", "AnalysisROIs", "CorrectionROIs" and "AppliedCompounds"
    /// of Robo2DataSet and builds list entries from them. All row matching goes by string PlateID
    /// together with int WellID or RecordingID, so those columns must be filled in every row read
    /// here.
    /// </summary>
    internal partial class DBListViewQueries
    {
        /// <summary>
        /// Query results backing the list views for the current plate.
        /// </summary>
        private DataSet Robo2DataSet;

        /// <summary>
        /// Identifiers of the plate whose rows the list views show.
        /// </summary>
        private string plateID;
        private string plateGuid;
        /// <summary>
        /// Select all recordings in the current project (plate), join
        /// their analysis ROIs, then their correction ROIs.
        /// </summary>
        private IEnumerable<InfoListEntry> QueryUniversalPlateInfo()
        {
            // The query is deferred. Nothing runs until the caller enumerates it, and each
            // enumeration reruns the joins and builds new entries.
            var select =
                Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
                            // join analysis ROIs
                            .GroupJoin(Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable(),
                                       recs => new { PlateID = recs.Field<string>("PlateID"), RecId = recs.Field<int>("RecordingID") },
                                       rois => new { PlateID = rois.Field<string>("PlateID"), RecId = rois.Field<int>("RecordingID") },
                                       (recs, recRois) => new { recs, recRois })
                            // join correction ROIs (not correcting for group index for correction ROIs)
                            .GroupJoin(Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable(),
                                       d => new { PlateID = d.recs.Field<string>("PlateID"), RecId = d.recs.Field<int>("RecordingID") },
                                       corrRois => new { PlateID = corrRois.Field<string>("PlateID"), RecId = corrRois.Field<int>("RecordingID") },
                                       (d, allRecRois) => new { d, allRecRois })
                            .SelectMany(d => d.d.recRois,
                                       (d, recRoiList) => new { d, recRoiList })
                            .SelectMany(d => d.d.allRecRois,
                                       (d, corrRoiList) => new { d, corrRoiList })
                            // now only the following is left:
                            // "recs" contains a single entry per recording;
                            // therefore recs.RecordingSeries is correct in the database
                            // despite recs not containing the group index.
                            .Where(d => d.d.d.d.recs.Field<string>("PlateID") == this.plateID &&
                                        d.d.d.d.recs.Field<string>("PlateGUID") == this.plateGuid &&
                                        d.d.recRoiList.Field<int>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI)
                            .OrderBy(d => d.d.d.d.recs.Field<int>("WellID"))
                            .ThenBy(d => d.d.d.d.recs.Field<int>("RecordingSeries"))
                            .ThenBy(d => d.d.d.d.recs.Field<int>("RecordingID"))
                            .Select(d => NewInfoListEntry(d.d.d.d.recs,
                                                          d.d.recRoiList,
                                                          d.corrRoiList));
            // Every enumerated entry calls GetDBAllRoiFields. That call throws unless exactly one
            // correction row matches the plate, well and recording.
            return select;
        }
        /// <summary>
        /// Select all applied compounds for specified plateId and recordingId.
        /// </summary>
        public List<ValveInfo> GetValveInfo(int recordingID)
        {
            // An empty list is returned, never null, when the recording has no applied compounds.
            List<ValveInfo> V = new List<ValveInfo>();
            // Matches on plateID and recordingID only. Rows keep table order, so the valves are
            // not sorted by timestamp.
            var select = Robo2DataSet.Tables["AppliedCompounds"].AsEnumerable().
                Where(v => v.Field<string>("PlateID") == this.plateID &&
                           v.Field<int>("RecordingID") == recordingID).
                           Select(v => new { Valve = v.Field<int>("Valve"), Timestamp = v.Field<DateTime>("ValveTimestamp") });
            foreach (var v in select)
            {
                ValveInfo newValve = new ValveInfo(v.Valve, v.Timestamp);
                V.Add(newValve);
            }
            return V;
        }
        /// <summary>
        /// Creates a new ResultListEntry from database
        /// </summary>
        /// <param name="recs">recs is a DataRow of "PlateRecordings" table in Robo2dataset</param>
        /// <param name="recRoiList">recRoiList is a DataRow of "AnalysisROIs" table in Robo2dataset</param>
        /// <param name="corrRoiList">corrRoiList is a DataRow of "CorrectionROIs" table in Robo2dataset</param>
        /// <returns></returns>
        private ResultListEntry NewResultListEntry(DataRow recs,
                                                   DataRow recRoiList,
                                                   DataRow corrRoiList)
        {
            // Every Field<int>, Field<bool>, Field<double> and Field<DateTime> here throws
            // InvalidCastException if the column holds DBNull. String columns come back as null
            // instead.
            ResultListEntry result = new ResultListEntry
            {
                PlateID = recs.Field<string>("PlateID"),
                PlateGuid = recs.Field<string>("PlateGUID"),
                RecordingID = recs.Field<int>("RecordingID"),
                WellID = recs.Field<int>("WellID"),
                Series = recs.Field<int>("RecordingSeries"),
                Minimum = recRoiList.Field<int>("Minimum"),
                PosMinimum = recRoiList.Field<int>("PosMinimum"),
                Maximum = recRoiList.Field<int>("Maximum"),
                PosMaximum = recRoiList.Field<int>("PosMaximum"),
                Average = recRoiList.Field<int>("Average"),
                Area = recRoiList.Field<double>("Area"),
                SampleRate = recs.Field<int>("SampleRateIC"),
                Enabled = recs.Field<bool>("Enabled"),
                BaselineCorrectionOn = corrRoiList.Field<bool>("BaselineCorrectionOn"),
                DriftCorrectionOn = corrRoiList.Field<bool>("DriftCorrectionOn"),
                LeakSubtractionOn = recs.Field<bool>("LeakSubtractionOn"),
                LeakSubtractionEnabled = recs.Field<bool>("LeakSubtractionEnabled"),
                FirstLeakRecordingID = recs.Field<int>("FirstLeakRecordingID"),
                LeakSweeps = recs.Field<int>("LeakSweeps"),
                LeakHoldingVoltage = recs.Field<int>("LeakHoldingVoltage"),
                LeakType = (enLeakType)recs.Field<int>("LeakType"),
                RecordingType = recs.Field<string>("RecordingTypeString"),
                RecordingTag = recs.Field<string>("RecordingTagString"),
                RecordingMode = recs.Field<string>("RecordingModeString"),
                IsIVCurve = recs.Field<bool>("IsIVCurve"),
                IVCurveID = recs.Field<int>("IVCurveID"),
                IVRecordingIndex = recs.Field<int>("IVRecordingIndex"),
                IVProtocolName = recs.Field<string>("IVProtocolName"),
                Voltage = recs.Field<int>("RelevantVoltage"),
                RecordingTimestampStart = recs.Field<DateTime>("TimestampStart"),
            };

            // Uses the PlateID of the row rather than this.plateID. WellID and RecordingID come
            // from the entry just filled.
            result.AnalysisRoiFields = GetDBAllRoiFields(
                    recs.Field<string>("PlateID"),
                    result.WellID,
                    result.RecordingID
                );

            return result;
        }

        /// <summary>
        /// Returns a deferred, ordered sequence. It is empty when the recording has no analysis
        /// ROIs.
        /// </summary>
        public IEnumerable<DataRow> GetAnalysisRoisFromDB(string plateId, int wellId, int recordingId)
        {
            // The sort by RoiIndex decides the order of the left and right cursor lists in
            // GetDBAllRoiFields. Position i in those lists belongs to the i-th ROI by index, not
            // to the RoiIndex value itself.
            var QryAnalysisRois =
                from rois in Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
                where rois.Field<string>("PlateID") == plateId &&
                      rois.Field<int>("WellID") == wellId &&
                      rois.Field<int>("RecordingID") == recordingId
                orderby rois.Field<int>("RoiIndex")
                select rois;

            return QryAnalysisRois;
        }

        public DataRow GetDBCorrectionRoiFields
            (
            string plateId,
            int wellId,
            int recordingId
            )
        {
            var qryRecRois =
                from rois in Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                where rois.Field<string>("PlateID") == plateId &&
                      rois.Field<int>("WellID") == wellId &&
                      rois.Field<int>("RecordingID") == recordingId
                      // no sort here because select uses only Single()
                select rois;

            // Single() throws InvalidOperationException when no row or more than one row matches.
            // Callers get an exception, not null.
            DataRow corrRoiList = qryRecRois.Single();
            return corrRoiList;
        }

        /// <summary>Get ROI cursor positions from database. Extracts all
        /// fields from correction and analysis ROI strings into an
        /// ROIData instance. Don't get labels here, because labels are
        /// drawn in time units, not sample units.</summary>
        public AllRoiFields GetDBAllRoiFields
            (
            string plateId,
            int wellId,
            int recordingId
            )
        {
            // This step runs first and throws before any analysis ROI is read if the correction
            // row is missing or duplicated.
            DataRow corrRoiList = GetDBCorrectionRoiFields(plateId, wellId, recordingId);

            int baseline_left = corrRoiList.Field<int>("BaselineCursorLeft");
            int baseline_right = corrRoiList.Field<int>("BaselineCursorRight");
            int drift_left = corrRoiList.Field<int>("DriftCorrectionCursorLeft");
            int drift_right = corrRoiList.Field<int>("DriftCorrectionCursorRight");

            IEnumerable<DataRow> qryRecRois = GetAnalysisRoisFromDB(plateId, wellId, recordingId);

            // Both lists stay the same length, one pair per analysis ROI row. For ROIs with
            // indices 3 and 1, position 0 holds the cursors of index 1.
            List<long> left = new List<long>();
            List<long> right = new List<long>();

            int lft, rht;
            // roiIdx is read but not stored. The list position alone carries the ROI order.
            foreach (var recRoiList in qryRecRois)
            {
                lft = recRoiList.Field<int>("AnalysisCursorLeft");
                rht = recRoiList.Field<int>("AnalysisCursorRight");
                int roiIdx = recRoiList.Field<int>("RoiIndex");
                // Previously, roiIdx was read from the database and converted to
                // grouped ROI index (ROI index in current group). But this conversion
                // yielded incorrect results, because ROI index numbers in datasets
                // 'circled' around, so group ROI index for index == 1 was 16 and group
                // ROI index for index == 16 was 16 as well. Now indices are read directly
                // as group indices from the database.
                left.Add(lft);
                right.Add(rht);
            }
            // The lists can be empty when no analysis ROI row exists. The baseline and drift
            // cursors always come from the single correction row.
            AllRoiFields p = new AllRoiFields(baseline_left, baseline_right,
                                              left, right,
                                              drift_left, drift_right,
                                              1);
            return p;
        }
        /// <summary>
        /// Creates a new SettingsListEntry
        /// </summary>
        /// <param name="recs">recs is a DataRow of "PlateRecordings" table in Robo2dataset</param>
        /// <param name="recRoiList">recRoiList is a DataRow of "AnalysisROIs" table in Robo2dataset</param>
        /// <param name="corrRoiList">corrRoiList is a DataRow of "CorrectionROIs" table in Robo2dataset</param>
        /// <returns>a new created SettingsListEntry</returns>
        private SettingsListEntry NewSettingsListEntry(DataRow recs,
                                                       DataRow recRoiList,
                                                       DataRow corrRoiList)
        {
            // Correction flags and BaselineAverage are taken from the correction row passed in.
            // The cursor fields below are looked up again by plate, well and recording.
            SettingsListEntry result = new SettingsListEntry
            {
                PlateID = recs.Field<string>("PlateID"),        // mandatory/proj
                PlateGuid = recs.Field<string>("PlateGUID"),      // proj.guid
                    // fill recording
                RecordingID = recs.Field<int>("RecordingID"),     // mandatory/rec
                WellID = recs.Field<int>("WellID"),          // opt:well
                Series = recs.Field<int>("RecordingSeries"), // opt:well
                BaselineCorrectionOn = corrRoiList.Field<bool>("BaselineCorrectionOn"),
                DriftCorrectionOn = corrRoiList.Field<bool>("DriftCorrectionOn"),
                LeakSubtractionOn = recs.Field<bool>("LeakSubtractionOn"),
                LeakSubtractionEnabled = recs.Field<bool>("LeakSubtractionEnabled"),
                FirstLeakRecordingID = recs.Field<int>("FirstLeakRecordingID"),
                LeakSweeps = recs.Field<int>("LeakSweeps"),
                LeakHoldingVoltage = recs.Field<int>("LeakHoldingVoltage"),
                LeakType = (enLeakType)recs.Field<int>("LeakType"),
                RecordingType = recs.Field<string>("RecordingTypeString"),    //opt:rec
                RecordingTag = recs.Field<string>("RecordingTagString"),      //opt:rec
                RecordingMode = recs.Field<string>("RecordingModeString"),    //opt:rec
                SampleRate = recs.Field<int>("SampleRateIC"), //opt:rec
                BaselineAverage = corrRoiList.Field<int>("BaselineAverage"),  // opt:roi corrections
                    // fill IV curves
                IsIVCurve = recs.Field<bool>("IsIVCurve"), //opt
                IVCurveID = recs.Field<int>("IVCurveID"), //opt
                IVRecordingIndex = recs.Field<int>("IVRecordingIndex"),//opt
                IVProtocolName = recs.Field<string>("IVProtocolName"),//opt	
                    // dynamic infos
                RecordingTimestampStart = recs.Field<DateTime>("TimestampStart"),
                Voltage = recs.Field<int>("RelevantVoltage"),
                Minimum = recRoiList.Field<int>("Minimum"),
                Maximum = recRoiList.Field<int>("Maximum"),
                Average = recRoiList.Field<int>("Average"),
                Area = recRoiList.Field<double>("Area"),
                Enabled = recs.Field<bool>("Enabled")
            };
            // Needs exactly one correction row for the recording, as in GetDBCorrectionRoiFields.
            result.AnalysisRoiFields = GetDBAllRoiFields(
                recs.Field<string>("PlateID"),
                result.WellID,
                result.RecordingID
            );
            return result;
        }

        /// <summary>Creates a new InfoListEntry</summary>
        /// <param name="recs">A recording-level DataRow (PlateRecordings table)</param>
        /// <param name="recRoiList">An analysis ROI DataRow (AnalysisROIs table)</param>
        /// <param name="corrRoiList">A correction ROI DataRow (CorrectionROIs table)</param>
        /// <returns>A newly created InfoListEntry</returns>
        private InfoListEntry NewInfoListEntry(DataRow recs,
                                               DataRow recRoiList,
                                               DataRow corrRoiList)
        {
            // Minimum, Maximum, Average and Area come from the analysis row chosen by the caller.
            // QueryUniversalPlateInfo passes the standard analysis ROI.
            InfoListEntry result = new InfoListEntry
            {
                PlateID = recs.Field<string>("PlateID"),        // mandatory/proj
                PlateGuid = recs.Field<string>("PlateGUID"),      // proj.guid
                RecordingID = recs.Field<int>("RecordingID"),     // mandatory/rec
                WellID = recs.Field<int>("WellID"),          // opt:well
                Series = recs.Field<int>("RecordingSeries"), // opt:well
                RecordingTimestampStart = recs.Field<DateTime>("TimestampStart"),
                SampleRate = recs.Field<int>("SampleRateIC"), //opt:rec
                RecordingType = recs.Field<string>("RecordingTypeString"),    //opt:rec
                RecordingTag = recs.Field<string>("RecordingTagString"),      //opt:rec
                RecordingMode = recs.Field<string>("RecordingModeString"),    //opt:rec
                Enabled = recs.Field<bool>("Enabled"),
                BaselineCorrectionOn = corrRoiList.Field<bool>("BaselineCorrectionOn"),
                DriftCorrectionOn = corrRoiList.Field<bool>("DriftCorrectionOn"),
                LeakSubtractionOn = recs.Field<bool>("LeakSubtractionOn"),
                LeakSubtractionEnabled = recs.Field<bool>("LeakSubtractionEnabled"),
                FirstLeakRecordingID = recs.Field<int>("FirstLeakRecordingID"),
                LeakSweeps = recs.Field<int>("LeakSweeps"),
                LeakHoldingVoltage = recs.Field<int>("LeakHoldingVoltage"),
                LeakType = (enLeakType)recs.Field<int>("LeakType"),
                    // fill IV curves
                IsIVCurve = recs.Field<bool>("IsIVCurve"), //opt
                IVCurveID = recs.Field<int>("IVCurveID"), //opt
                IVRecordingIndex = recs.Field<int>("IVRecordingIndex"),//opt
                IVProtocolName = recs.Field<string>("IVProtocolName"),//opt
                    // dynamic infos
                Voltage = recs.Field<int>("RelevantVoltage"),
                Minimum = recRoiList.Field<int>("Minimum"),
                Maximum = recRoiList.Field<int>("Maximum"),
                Average = recRoiList.Field<int>("Average"),
                Area = recRoiList.Field<double>("Area")
            };
            // The entry stores cursors for all analysis ROIs of the recording, not only the ROI
            // whose values fill the fields above.
            result.AnalysisRoiFields = GetDBAllRoiFields(
                recs.Field<string>("PlateID"),
                result.WellID,
                result.RecordingID
            );
            return result;
        }
        /// <summary>
        /// Creates a new LiquidListEntry
        /// </summary>
        /// <param name="recs">recs is an InfoListEntry</param>
        /// <param name="appliedComps">appliedComps is a DataRow of "AppliedCompounds" table in Robo2dataset</param>
        /// <returns>a new created LiquidListEntry</returns>
        private LiquidListEntry NewLiquidListEntry(InfoListEntry recs,
                                                   DataRow appliedComps)
        {
            // All recording, correction and result values are copied from the InfoListEntry. Only
            // the valve and compound fields come from appliedComps.
            LiquidListEntry result = new LiquidListEntry
            {
                PlateID = recs.PlateID,
                PlateGuid = recs.PlateGuid,
                RecordingID = recs.RecordingID,
                WellID = recs.WellID,
                Series = recs.Series,
                RecordingTimestampStart = recs.RecordingTimestampStart,
                    // valve info
                Valve = appliedComps == null ? -1 : appliedComps.Field<int>("Valve"),
                GilsonRackName = appliedComps == null ? "N/A" : appliedComps.Field<string>("GilsonRackName"),
                GilsonSlot = appliedComps == null ? -1 : appliedComps.Field<int>("GilsonSlot"),
                GilsonTube = appliedComps == null ? -1 : appliedComps.Field<int>("GilsonTube"),
                ValveTimestamp = appliedComps == null ? DateTime.MinValue : appliedComps.Field<DateTime>("ValveTimestamp"),
                BufferName = appliedComps == null ? "N/A" : appliedComps.Field<string>("BufferName"),
                Compound1 = appliedComps == null ? "N/A" : appliedComps.Field<string>("CompoundName1"),
                Conc1 = appliedComps == null ? 0 : appliedComps.Field<decimal?>("Conc1"),
                ConcUnit1 = appliedComps == null ? "N/A" : appliedComps.Field<string>("ConcUnit1"),
                Compound2 = appliedComps == null ? "N/A" : appliedComps.Field<string>("CompoundName2"),
                Conc2 = appliedComps == null ? 0 : appliedComps.Field<decimal?>("Conc2"),
                ConcUnit2 = appliedComps == null ? "N/A" : appliedComps.Field<string>("ConcUnit2"),
                Compound3 = appliedComps == null ? "N/A" : appliedComps.Field<string>("CompoundName3"),
                Conc3 = appliedComps == null ? 0 : appliedComps.Field<decimal?>("Conc3"),
                ConcUnit3 = appliedComps == null ? "N/A" : appliedComps.Field<string>("ConcUnit3"),
                    // recording info
                    // ...in particular, take info from recs InfoListEntry and not from SettingsListEntry because
                    // LiquidListEntries have recording granularity and the corrections (BaselineCorrectionOn,
                    // DriftCorrectionOn) are on roi granularity.
                Enabled = recs.Enabled,
                BaselineCorrectionOn = recs.BaselineCorrectionOn,
                DriftCorrectionOn = recs.DriftCorrectionOn,
                LeakSubtractionOn = recs.LeakSubtractionOn,
                Voltage = recs.Voltage,
                Maximum = recs.Maximum,
                Minimum = recs.Minimum,
                Average = recs.Average,
                Area = recs.Area,
                RecordingType = recs.RecordingType,
                RecordingTag = recs.RecordingTag,
                RecordingMode = recs.RecordingMode,
                LeakSubtractionEnabled = recs.LeakSubtractionEnabled,
                FirstLeakRecordingID = recs.FirstLeakRecordingID,
                LeakSweeps = recs.LeakSweeps,
                LeakHoldingVoltage = recs.LeakHoldingVoltage,
                LeakType = recs.LeakType,
                IsIVCurve = recs.IsIVCurve,
                IVCurveID = recs.IVCurveID,
                IVRecordingIndex = recs.IVRecordingIndex,
                IVProtocolName = recs.IVProtocolName,
                SampleRate = recs.SampleRate
            };
            // Runs the correction and analysis ROI lookups again for the recording, so the same
            // single-correction-row rule applies here.
            result.AnalysisRoiFields = GetDBAllRoiFields(
                recs.PlateID,
                result.WellID,
                result.RecordingID
            );
            return result;
        }
    }
}
