using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace Robo2DB
{
    /// <summary>
    /// The plate data of the database file. The constructor builds the tables, columns and
    /// relations from <see cref="Schema"/>, independent of any file; Robo2DBManager.InitDatabase fills them.
    /// </summary>
    public class Roboocyte2DataSet : DataSet
    {
        /// <summary>
        /// Layout of the database file, one CREATE TABLE per table. The column types give the
        /// DataSet's CLR types: TEXT String, INT Int32, REAL Double, DECIMAL Decimal,
        /// BOOLEAN Boolean (stored 0/1), DATETIME DateTime (stored as ISO text).
        /// </summary>
        public const string Schema = @"
CREATE TABLE Plates (PlateID TEXT, PlateGUID TEXT, PlateFile TEXT);
CREATE TABLE PlateRecordings (PlateID TEXT, PlateGUID TEXT, RecordingID INT, WellID INT, WellRow INT,
  RecordingSeries INT, RecordingType INT, RecordingTypeString TEXT, RecordingTagString TEXT, RecordingModeString TEXT,
  SampleRateIC INT, Enabled BOOLEAN, LeakSubtractionOn BOOLEAN, LeakSubtractionEnabled BOOLEAN, FirstLeakRecordingID INT,
  LeakSweeps INT, LeakHoldingVoltage INT, LeakType INT, IsIVCurve BOOLEAN, IVCurveID INT, IVRecordingIndex INT,
  IVProtocolName TEXT, RelevantVoltage INT, TimestampStart DATETIME);
CREATE TABLE CorrectionROIs (PlateID TEXT, WellID INT, RecordingID INT, BaselineCursorLeft INT, BaselineCursorRight INT,
  DriftCorrectionCursorLeft INT, DriftCorrectionCursorRight INT, BaselineCorrectionOn BOOLEAN, DriftCorrectionOn BOOLEAN,
  BaselineAverage INT);
CREATE TABLE AnalysisROIs (PlateID TEXT, WellID INT, RecordingID INT, RoiIndex INT, Minimum INT, PosMinimum INT,
  Maximum INT, PosMaximum INT, Average INT, Area REAL, AnalysisCursorLeft INT, AnalysisCursorRight INT);
CREATE TABLE ROICompounds (PlateID TEXT, PlateGUID TEXT, RecordingID INT, RoiIndex INT, Valve INT, GilsonRackName TEXT,
  GilsonSlot INT, GilsonTube INT, ValveTimestamp DATETIME, BufferName TEXT, CompoundName1 TEXT, Conc1 DECIMAL,
  ConcUnit1 TEXT, CompoundName2 TEXT, Conc2 DECIMAL, ConcUnit2 TEXT, CompoundName3 TEXT, Conc3 DECIMAL, ConcUnit3 TEXT);
CREATE TABLE AppliedCompounds (PlateID TEXT, RecordingID INT, Valve INT, GilsonRackName TEXT, GilsonSlot INT,
  GilsonTube INT, ValveTimestamp DATETIME, BufferName TEXT, CompoundName1 TEXT, Conc1 DECIMAL, ConcUnit1 TEXT,
  CompoundName2 TEXT, Conc2 DECIMAL, ConcUnit2 TEXT, CompoundName3 TEXT, Conc3 DECIMAL, ConcUnit3 TEXT);
CREATE TABLE SampleInfos (PlateID TEXT, PlateGUID TEXT, SampleID INT, WellID INT, InjectVolume REAL, InjectionDate DATETIME);
CREATE TABLE Sample (PlateID TEXT, PlateGuid TEXT, SampleID INT, UserID TEXT, SampleName TEXT);
CREATE TABLE VersionHistory (Version TEXT, UpdateDate DATETIME);";

        static readonly Dictionary<string, Type> clrTypes = new Dictionary<string, Type> {
            { "TEXT", typeof(string) }, { "INT", typeof(int) }, { "REAL", typeof(double) },
            { "DECIMAL", typeof(decimal) }, { "BOOLEAN", typeof(bool) }, { "DATETIME", typeof(DateTime) } };

        /// <summary>One match per CREATE TABLE statement: group 1 the table name, group 2 the columns.</summary>
        internal static MatchCollection SchemaTables() => Regex.Matches(Schema, @"CREATE TABLE (\w+) \(([^)]*)\)");

        public Roboocyte2DataSet()
        {
            foreach (Match m in SchemaTables())
            {
                DataTable t = Tables.Add(m.Groups[1].Value);
                foreach (Match c in Regex.Matches(m.Groups[2].Value, @"(\w+) (\w+)"))
                    t.Columns.Add(c.Groups[1].Value, clrTypes[c.Groups[2].Value]);
            }
            // Used by the table export; no constraints, so the tables fill in any order.
            Relate("PlateRecordingsROIs", "PlateRecordings", "CorrectionROIs", "PlateID", "RecordingID");
            Relate("PlateRecordingsAdditionalROIs", "PlateRecordings", "AnalysisROIs", "PlateID", "RecordingID");
            Relate("AnalysisROIsROICompounds", "AnalysisROIs", "ROICompounds", "PlateID", "RecordingID", "RoiIndex");
        }

        void Relate(string name, string parent, string child, params string[] keys)
        {
            Relations.Add(new DataRelation(name, Array.ConvertAll(keys, k => Tables[parent].Columns[k]),
                Array.ConvertAll(keys, k => Tables[child].Columns[k]), false));
        }

        public DataTable PlateRecordings => Tables["PlateRecordings"];
        public DataTable CorrectionROIs => Tables["CorrectionROIs"];
        public DataTable AnalysisROIs => Tables["AnalysisROIs"];
    }
}
