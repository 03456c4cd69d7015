// Stand-in for the recording program Roboocyte2 (the host that drives the robot): writes its ini entries, Plate.ini, a plate file with its raw data file, and the plate's rows in the database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Nini.Config;
using PropRobo2Analyzer;
using Robo2Analyzer;
using Robo2DB;
using Robo2FileIO;
using RoboPropDll;
using RoboTools;

namespace Recorder
{
    /// <summary>
    /// Writes one computed sample plate: rows A and B with wells 1 and 2. Per well a dose-response
    /// series (Std recordings at rising concentrations), an IV series and a leak series (Leak sweeps
    /// followed by their LeakStim recording). Samples are computed from the model constants below.
    /// </summary>
    public static class SamplePlate
    {
        public const string Compound = "Acetylcholine", Unit = "uM", Buffer = "ND96", Layout = "Roboocyte2_96";
        public const int Rows = 8, Columns = 12, HoldingVoltage = -60, LeakSweeps = 4;
        /// <summary>Concentrations of the dose-response series in µM and the Hill coefficient.</summary>
        public static readonly decimal[] Concentrations = { 0.1m, 0.3m, 1m, 3m, 10m, 30m };
        public const double Hill = 1.2;
        /// <summary>Well indices (A1, A2, B1, B2) with their EC50 in µM and maximal inward current in nA.</summary>
        public static readonly int[] Wells = { 0, 1, Columns, Columns + 1 };
        public static readonly double[] EC50 = { 2, 3, 1.5, 4 }, IMax = { 40, 25, 60, 35 };
        /// <summary>Step voltages of the IV series in mV; the IV current is G * (V - Erev) with G in µS.</summary>
        public static readonly int[] IVSteps = { -100, -80, -60, -40, -20, 0, 20 };
        public const double G = 0.3, Erev = -20, LeakG = 0.1;

        static readonly DateTime PlateStart = new DateTime(2024, 3, 14, 9, 0, 0);
        static Random rnd;

        /// <summary>One recording: its PlateRecordings fields, samples (1e-4 nA, 1e-4 mV) and cursors (sample indices).</summary>
        class Rec
        {
            public int ID, Well, Series, Rate, Voltage, IVIndex = -1, FirstLeak, ConcIndex = -1;
            public enRecordingType Type;
            public DateTime Start;
            public int[] I, V;
            public int BaseL, BaseR, DriftL, DriftR;
            public List<(int l, int r)> Rois = new List<(int, int)>();
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1) {
                Console.Error.WriteLine("usage: mono Recorder.exe <folder> [plate ID]");
                return 1;
            }
            Console.WriteLine(Write(args[0], args.Length > 1 ? args[1] : "Plate1"));
            return 0;
        }

        /// <summary>
        /// Writes the ini entries of the current user (HOME decides where), and into folder the plate
        /// file, its raw data file and the database Roboocyte2.accdb (adding to one already there).
        /// Returns the plate file's path.
        /// </summary>
        public static string Write(string folder, string plateID = "Plate1")
        {
            folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(folder);
            string db = Path.Combine(folder, "Roboocyte2.accdb");
            SetIni(new ConfigFileHelper("Roboocyte2.ini", "Roboocyte2").GetUserAppSettingsIniFileName(),
                "Path", "PathPlateFiles", folder, "Database", "DatabaseFile", db);
            SetIni(new ConfigFileHelper("RoboInjectParams.ini", "Roboinject").GetUserAppSettingsIniFileName(), "Path", "PathPlateFiles", folder);
            SetIni(new ConfigFileHelper("Roboocyte2.ini", "Roboocyte2").GetIniFileName("Plate.ini"),
                Layout, "Rows", Rows.ToString(), Layout, "Columns", Columns.ToString());

            Guid guid = Guid.NewGuid();
            string plateFile = Path.Combine(folder, plateID + "." + PlateSettings.FileExtension);
            File.WriteAllText(plateFile, "[Plate]\nGUID=" + guid + "\nPlateID=" + plateID + "\nLayout=" + Layout + "\nRoboInject=false\n");

            List<Rec> recs = Record();
            using (var w = new BinaryWriter(File.Create(Path.ChangeExtension(plateFile, RawDataIO.RawDataFileExtension)))) {
                w.Write(RawDataIO.Magic.ToCharArray());
                foreach (Rec r in recs) {
                    long ts = (long)(r.Start - PlateStart).TotalMilliseconds * 1000;
                    foreach (var (ch, data) in new[] { (PropAmplifier.CHID_IC, r.I), (PropAmplifier.CHID_UV, r.V) }) {
                        w.Write(r.ID); w.Write(ch); w.Write(ts); w.Write(Conv.GetTick(r.Rate)); w.Write(data.Length);
                        foreach (int s in data) w.Write(s);
                    }
                }
            }
            WriteDatabase(db, plateID, guid.ToString(), plateFile, recs);
            return plateFile;
        }

        static void SetIni(string file, params string[] sectionKeyValues)
        {
            var src = new IniConfigSource(file);
            for (int i = 0; i < sectionKeyValues.Length; i += 3) {
                src.Configs[sectionKeyValues[i]].Set(sectionKeyValues[i + 1], sectionKeyValues[i + 2]);
            }
            src.Save();
        }

        static double Noise(double sd)
        {
            return sd * Math.Sqrt(-2 * Math.Log(1 - rnd.NextDouble())) * Math.Cos(2 * Math.PI * rnd.NextDouble());
        }

        /// <summary>Samples of a recording: current(t, V) and voltage(t) in nA and mV, plus a baseline with drift and noise.</summary>
        static Rec Make(int rate, double seconds, double baseline, Func<double, double> volt, Func<double, double, double> current)
        {
            int n = (int)(rate * seconds);
            var r = new Rec { Rate = rate, I = new int[n], V = new int[n] };
            for (int k = 0; k < n; k++) {
                double t = (double)k / rate, v = volt(t);
                r.V[k] = (int)Math.Round(v * 10000);
                r.I[k] = (int)Math.Round((baseline - 0.05 * t + Noise(0.03) + current(t, v)) * 10000);
            }
            return r;
        }

        /// <summary>Computes the recordings of all wells, numbered through the plate.</summary>
        static List<Rec> Record()
        {
            rnd = new Random(7);
            var recs = new List<Rec>();
            DateTime start = PlateStart;
            void Add(Rec r, int well, int series, enRecordingType type, int voltage)
            {
                r.ID = recs.Count + 1; r.Well = well; r.Series = series; r.Type = type; r.Voltage = voltage; r.Start = start;
                start = start.AddSeconds(r.I.Length / (double)r.Rate + 20);
                recs.Add(r);
            }
            for (int w = 0; w < Wells.Length; w++) {
                double baseline = -1 - 0.5 * w;
                // Dose response: 500 Hz, 12 s; compound from 2 s to 7 s, then buffer.
                for (int c = 0; c < Concentrations.Length; c++) {
                    double x = Math.Pow((double)Concentrations[c], Hill);
                    double amp = -IMax[w] * x / (x + Math.Pow(EC50[w], Hill));
                    Rec r = Make(500, 12, baseline, t => HoldingVoltage,
                        (t, v) => t < 2 ? 0 : t < 7 ? amp * (1 - Math.Exp(-(t - 2) / 0.4)) : amp * Math.Exp(-(t - 7) / 1.2));
                    r.ConcIndex = c; r.BaseL = 250; r.BaseR = 950; r.DriftL = 100; r.DriftR = 5900;
                    r.Rois.Add((1000, 4000));
                    r.Rois.Add((3500, 6000));
                    Add(r, Wells[w], 1, enRecordingType.Std, HoldingVoltage);
                }
                // IV: 1000 Hz, 1 s; the step lasts from 0.2 s to 0.7 s.
                foreach (int step in IVSteps) {
                    Rec r = Make(1000, 1, 0, t => t >= 0.2 && t < 0.7 ? step : HoldingVoltage, (t, v) => G * (v - Erev));
                    r.IVIndex = recs.Count(x => x.Well == Wells[w] && x.Type == enRecordingType.iv);
                    Add(r, Wells[w], 2, enRecordingType.iv, step);
                }
                // Leak: sweeps stepping by a quarter of the main step, then the main step to 0 mV,
                // which adds a voltage-gated inward current to the linear leak LeakG * (V - holding).
                int first = recs.Count + 1;
                for (int k = 0; k <= LeakSweeps; k++) {
                    int step = k < LeakSweeps ? HoldingVoltage - HoldingVoltage / LeakSweeps : 0;
                    Rec r = Make(1000, 1, baseline, t => t >= 0.2 && t < 0.7 ? step : HoldingVoltage,
                        (t, v) => LeakG * (v - HoldingVoltage) + (v > -40 ? -15 * (Math.Exp(-(t - 0.2) / 0.08) - Math.Exp(-(t - 0.2) / 0.005)) : 0));
                    r.FirstLeak = first;
                    Add(r, Wells[w], 3, k < LeakSweeps ? enRecordingType.Leak : enRecordingType.LeakStim, step);
                }
            }
            foreach (Rec r in recs.Where(x => x.Rate == 1000)) {
                r.BaseL = 20; r.BaseR = 180; r.DriftL = 10; r.DriftR = 990;
                r.Rois.Add((210, 690));
            }
            return recs;
        }

        /// <summary>Analyses a recording with Robo2Analyzer as the program does: its ROIs and cursors, baseline correction on.</summary>
        static AnalyzerResult Analyze(Rec r)
        {
            Func<int, long> us = k => Conv.SamplesToTime(k, r.Rate);
            var analyzer = new RoiAnalyzer(new PropAnalyzer());
            analyzer.AddNewRecording(r.ID, r.Well, 0);
            analyzer.AddRawDataSegment(PropAmplifier.CHID_IC, r.ID, r.I.ToList(), r.V.ToList());
            foreach (var (l, rt) in r.Rois.Skip(1)) {
                analyzer.AddAdditionalAnalysisROI(us(l), us(rt));
            }
            analyzer.ApplyROIs();
            var res = new AnalyzerResult { BaselineCorrectionOn = true };
            analyzer.Analyze(r.ID, PropAmplifier.CHID_IC, r.Rate, new ROI(-3, us(r.Rois[0].l), us(r.Rois[0].r), EnROIType.STD_ANALYSIS),
                new ROI(-3, us(r.BaseL), us(r.BaseR), EnROIType.BASELINE), new LineCursor(-3, us(r.DriftL), EnLineCursorType.DRIFTLINE),
                new LineCursor(-3, us(r.DriftR), EnLineCursorType.DRIFTLINE), res);
            return res;
        }

        static void Exec(SqliteConnection c, string sql, params object[] values)
        {
            using (var cmd = new SqliteCommand(sql, c)) {
                for (int i = 0; i < values.Length; i++) {
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                }
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>INSERT INTO table (columns) with the values as parameters.</summary>
        static void Insert(SqliteConnection c, string table, string columns, params object[] values)
        {
            Exec(c, "INSERT INTO " + table + " (" + columns + ") VALUES (" + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")", values);
        }

        static void WriteDatabase(string db, string plateID, string guid, string plateFile, List<Rec> recs)
        {
            var updater = new DBVersionUpdater();
            updater.CreateUpdateTableR2V2();
            DBUpdateResult res = updater.PerformDBUpdate(db, null, "2.0");
            if (!res.Success) {
                throw new IOException(res.Message);
            }
            using (var c = new SqliteConnection("Data Source=" + db)) {
                c.Open();
                using (var tr = c.BeginTransaction()) {
                    foreach (string t in new[] { "Plates", "PlateRecordings", "CorrectionROIs", "AnalysisROIs", "ROICompounds", "AppliedCompounds", "SampleInfos", "Sample" }) {
                        Exec(c, "DELETE FROM " + t + " WHERE PlateID = @p0", plateID);
                    }
                    Insert(c, "Plates", "PlateID, PlateGUID, PlateFile", plateID, guid, plateFile);
                    for (int w = 0; w < Wells.Length; w++) {
                        Insert(c, "SampleInfos", "PlateID, PlateGUID, SampleID, WellID, InjectVolume, InjectionDate",
                            plateID, guid, w + 1, Wells[w], 50.6, PlateStart.AddDays(-3));
                        Insert(c, "Sample", "PlateID, PlateGuid, SampleID, UserID, SampleName", plateID, guid, w + 1, "recorder", "alpha7 nAChR " + (w + 1));
                    }
                    foreach (Rec r in recs) {
                        bool leakStim = r.Type == enRecordingType.LeakStim, leak = leakStim || r.Type == enRecordingType.Leak;
                        Insert(c, "PlateRecordings", "PlateID, PlateGUID, RecordingID, WellID, WellRow, RecordingSeries, RecordingType, " +
                            "RecordingTypeString, RecordingTagString, RecordingModeString, SampleRateIC, Enabled, LeakSubtractionOn, " +
                            "LeakSubtractionEnabled, FirstLeakRecordingID, LeakSweeps, LeakHoldingVoltage, LeakType, IsIVCurve, IVCurveID, " +
                            "IVRecordingIndex, IVProtocolName, RelevantVoltage, TimestampStart",
                            plateID, guid, r.ID, r.Well, r.Well / Columns, r.Series, (int)r.Type, r.Type.ToString(), "", "VoltageClamp", r.Rate,
                            true, false, leakStim, leak ? r.FirstLeak : 0, leak ? LeakSweeps : 0, HoldingVoltage,
                            (int)(leak ? enLeakType.PN : enLeakType.none), r.IVIndex >= 0, r.IVIndex >= 0 ? r.Well + 1 : -1, r.IVIndex,
                            r.IVIndex >= 0 ? "IV -100 to 20 mV" : "", r.Voltage, r.Start);
                        // The stored results are those the program's analysis gives with baseline correction on, as the flags say.
                        AnalyzerResult result = Analyze(r);
                        Insert(c, "CorrectionROIs", "PlateID, WellID, RecordingID, BaselineCursorLeft, BaselineCursorRight, " +
                            "DriftCorrectionCursorLeft, DriftCorrectionCursorRight, BaselineCorrectionOn, DriftCorrectionOn, BaselineAverage",
                            plateID, r.Well, r.ID, r.BaseL, r.BaseR, r.DriftL, r.DriftR, true, false, result.BaselineAverage);
                        for (int roi = 0; roi < r.Rois.Count; roi++) {
                            Insert(c, "AnalysisROIs", "PlateID, WellID, RecordingID, RoiIndex, Minimum, PosMinimum, Maximum, PosMaximum, " +
                                "Average, Area, AnalysisCursorLeft, AnalysisCursorRight",
                                plateID, r.Well, r.ID, roi, result.GetMinimum(roi), result.GetPosMinimum(roi) / 1000, result.GetMaximum(roi),
                                result.GetPosMaximum(roi) / 1000, result.GetAverage(roi), result.GetArea(roi), r.Rois[roi].l, r.Rois[roi].r);
                        }
                        if (r.ConcIndex < 0) {
                            continue;
                        }
                        // Valve 2 applies the compound at 2 s, valve 1 the buffer at 7 s; ROI 1 covers the wash.
                        const string cols = "PlateID, RecordingID, Valve, GilsonRackName, GilsonSlot, GilsonTube, ValveTimestamp, BufferName, " +
                            "CompoundName1, Conc1, ConcUnit1, CompoundName2, Conc2, ConcUnit2, CompoundName3, Conc3, ConcUnit3";
                        object[] comp = { plateID, r.ID, 2, "Rack1", 1, r.ConcIndex + 1, r.Start.AddSeconds(2), Buffer,
                            Compound, Concentrations[r.ConcIndex], Unit, "", 0m, "", "", 0m, "" };
                        object[] wash = { plateID, r.ID, 1, "", -1, -1, r.Start.AddSeconds(7), Buffer, "", 0m, Unit, "", 0m, "", "", 0m, "" };
                        Insert(c, "AppliedCompounds", cols, comp);
                        Insert(c, "AppliedCompounds", cols, wash);
                        foreach (var (roi, v) in new[] { (0, comp), (1, wash) }) {
                            Insert(c, "ROICompounds", "PlateGUID, RoiIndex, " + cols, new object[] { guid, roi }.Concat(v).ToArray());
                        }
                    }
                    tr.Commit();
                }
            }
        }
    }
}
