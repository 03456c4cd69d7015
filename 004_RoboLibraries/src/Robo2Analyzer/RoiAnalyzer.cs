using System;
using System.Collections.Generic;
using PropRobo2Analyzer;
using RoboPropDll;
using RoboTools;

namespace Robo2Analyzer
{
    /// <summary>
    /// Holds the loaded recordings and the working ROIs, and analyses a recording: currents in
    /// 1e-4 nA, voltages in 1e-4 mV, ROI and cursor times in µs.
    /// </summary>
    public class RoiAnalyzer
    {
        class Recording
        {
            public List<int> Current = new List<int>(), Voltage = new List<int>(), Leak;
        }

        /// <summary>Samples averaged on each side of a drift cursor.</summary>
        const int DriftHalfWindow = 5;

        readonly PropAnalyzer prop;
        readonly Dictionary<int, Recording> recordings = new Dictionary<int, Recording>();

        // Pending additional ROIs (set by AddAdditionalAnalysisROI) and the applied ones (taken over
        // by ApplyROIs), in µs. Analyze gets the baseline and analysis ROIs and drift cursors as arguments.
        readonly List<long[]> extraRois = new List<long[]>();
        List<long[]> appliedExtraRois = new List<long[]>();

        public RoiAnalyzer(PropAnalyzer prop)
        {
            this.prop = prop;
        }

        #region ROIs

        /// <summary>Drops the additional ROIs; the PropAnalyzer's ROI set stays as it is.</summary>
        public void ResetToStandardROIs()
        {
            extraRois.Clear();
            ApplyROIs();
        }

        /// <summary>The Set calls keep the ROIs and cursors (µs) in the PropAnalyzer's ROI set.</summary>
        public void SetBaselineROI(long left, long right) { Set(new DefaultROIValues { BaselineLeft = left, BaselineRight = right }); }
        public void SetAnalysisROI(long left, long right) { Set(new DefaultROIValues { AnalysisLeft = left, AnalysisRight = right }); }
        public void SetDriftCursors(long left, long right) { Set(new DefaultROIValues { DriftLeft = left, DriftRight = right }); }
        public void SetDriftCursorLeft(long x) { Set(new DefaultROIValues { DriftLeft = x }); }
        public void SetDriftCursorRight(long x) { Set(new DefaultROIValues { DriftRight = x }); }
        public long GetDriftCursorLeft() { return prop.AllROIs.DriftCursorLeft.Position; }
        public long GetDriftCursorRight() { return prop.AllROIs.DriftCursorRight.Position; }

        void Set(DefaultROIValues values) { prop.AllROIs.SetDefaultROIValues(values); }

        /// <summary>Adds an analysis ROI (µs); Analyze reports it under the next RoiIndex.</summary>
        public void AddAdditionalAnalysisROI(long left, long right) { extraRois.Add(new[] { left, right }); }

        /// <summary>Makes the additional ROIs added since the last call the ones in use.</summary>
        public void ApplyROIs()
        {
            appliedExtraRois = new List<long[]>(extraRois);
        }

        #endregion

        #region Recording data

        public void ClearRecordingData() { recordings.Clear(); }

        /// <summary>Registers a recording (well and time stamp are not needed); one already present is kept.</summary>
        public void AddNewRecording(int recID, int wellID, long timeStamp)
        {
            if (!recordings.ContainsKey(recID))
            {
                recordings[recID] = new Recording();
            }
        }

        public void AddRecordingIfNeeded(int recID, int wellID, long timeStamp) { AddNewRecording(recID, wellID, timeStamp); }

        public void AddEmptyRecording(int recID, int wellID, long timeStamp) { AddNewRecording(recID, wellID, timeStamp); }

        /// <summary>Stores the current and voltage trace of a registered recording.</summary>
        public void AddRawDataSegment(int chID, int recID, List<int> current, List<int> voltage)
        {
            Recording r = recordings[recID];
            r.Current = new List<int>(current);
            r.Voltage = new List<int>(voltage);
            r.Leak = null;
        }

        /// <summary>Stores the traces only if the recording has none yet.</summary>
        public void AddRawDataIfNeeded(int chID, int recID, List<int> current, List<int> voltage)
        {
            if (recordings[recID].Current.Count == 0)
            {
                AddRawDataSegment(chID, recID, current, voltage);
            }
        }

        public List<int> GetACopyOfData(int recID) { return new List<int>(recordings[recID].Current); }

        public List<int> GetVoltageData(int recID) { return new List<int>(recordings[recID].Voltage); }

        /// <summary>A copy of the trace made by the last CalcLeakSubtraction (the raw trace before that).</summary>
        public List<int> GetLeakSubtractionData(int recID)
        {
            Recording r = recordings[recID];
            return new List<int>(r.Leak ?? r.Current);
        }

        #endregion

        #region Computation

        /// <summary>
        /// Subtracts the leak current from recording recID. Each loaded sweep firstLeakRecID ...
        /// firstLeakRecID + LeakSweeps - 1 (recID itself excepted) is measured at its largest step
        /// from the holding voltage: its current less its mean current at holding is scaled by the
        /// recording's step over the sweep's step at that sample. The mean of the scaled sweeps is
        /// the leak current.
        /// </summary>
        public void CalcLeakSubtraction(int recID, int firstLeakRecID, LeakSubtractionInfo info)
        {
            Recording rec = recordings[recID];
            double hold = info.HoldingVoltage * 10000.0;
            double[] leak = new double[rec.Current.Count];
            int used = 0, length = leak.Length;
            for (int id = firstLeakRecID; id < firstLeakRecID + info.LeakSweeps; id++)
            {
                Recording sweep;
                if (id == recID || !recordings.TryGetValue(id, out sweep) || sweep.Voltage.Count == 0)
                {
                    continue;
                }
                int n = Math.Min(length, Math.Min(sweep.Current.Count, Math.Min(sweep.Voltage.Count, rec.Voltage.Count)));
                int step = 0;
                for (int i = 1; i < n; i++)
                {
                    if (Math.Abs(sweep.Voltage[i] - hold) > Math.Abs(sweep.Voltage[step] - hold)) step = i;
                }
                double sweepStep = sweep.Voltage[step] - hold;
                if (sweepStep == 0)
                {
                    continue;
                }
                double scale = (rec.Voltage[step] - hold) / sweepStep, offset = 0;
                int atHold = 0;
                for (int i = 0; i < n; i++)
                {
                    if (Math.Abs(sweep.Voltage[i] - hold) < Math.Abs(sweepStep) / 2) { offset += sweep.Current[i]; atHold++; }
                }
                offset = atHold > 0 ? offset / atHold : 0;
                for (int i = 0; i < n; i++)
                {
                    leak[i] += scale * (sweep.Current[i] - offset);
                }
                length = n;
                used++;
            }
            rec.Leak = new List<int>(rec.Current);
            for (int i = 0; used > 0 && i < length; i++)
            {
                rec.Leak[i] -= (int)Math.Round(leak[i] / used);
            }
        }

        /// <summary>
        /// Analyses recording recID (its leak-subtracted trace if result.LeakSubtraction): the drift
        /// line runs through the trace's mean values around the two drift cursors; BaselineAverage
        /// is the mean of the (drift-corrected, if on) trace in the baseline ROI; the standard ROI
        /// and each additional ROI get minimum, maximum, their times (µs), average and area
        /// (1e-4 nA·s) of the corrected trace. ROI edges are clipped to the trace.
        /// </summary>
        public void Analyze(int recID, int chID, int sampleRate, ROI analysisRoi, ROI baselineRoi,
            LineCursor driftLeft, LineCursor driftRight, AnalyzerResult result)
        {
            Recording rec = recordings[recID];
            List<int> data = result.LeakSubtraction && rec.Leak != null ? rec.Leak : rec.Current;

            int dl = Conv.TimeToSamples(driftLeft.Position, sampleRate), dr = Conv.TimeToSamples(driftRight.Position, sampleRate);
            double yl = Mean(data, dl - DriftHalfWindow, dl + DriftHalfWindow, i => data[i]);
            double yr = Mean(data, dr - DriftHalfWindow, dr + DriftHalfWindow, i => data[i]);
            result.Drift = new DriftLine { Origin = dl, Slope = dr != dl ? (yr - yl) / (dr - dl) : 0 };

            result.BaselineAverage = (int)Math.Round(Mean(data, Conv.TimeToSamples(baselineRoi.Left, sampleRate), Conv.TimeToSamples(baselineRoi.Right, sampleRate),
                i => CorrectDataValue(false, 0, result.DriftCorrectionOn, result.Drift, data[i], i)));

            result.Rois.Clear();
            result.Rois[AnalyzerResult.STD_ANALYSIS_ROI] = AnalyzeRoi(data, Conv.TimeToSamples(analysisRoi.Left, sampleRate), Conv.TimeToSamples(analysisRoi.Right, sampleRate), sampleRate, result);
            for (int k = 0; k < appliedExtraRois.Count; k++)
            {
                result.Rois[AnalyzerResult.STD_ANALYSIS_ROI + 1 + k] = AnalyzeRoi(data, Conv.TimeToSamples(appliedExtraRois[k][0], sampleRate), Conv.TimeToSamples(appliedExtraRois[k][1], sampleRate), sampleRate, result);
            }
        }

        RoiValues AnalyzeRoi(List<int> data, int left, int right, int sampleRate, AnalyzerResult result)
        {
            RoiValues v = new RoiValues();
            left = Math.Max(left, 0);
            right = Math.Min(right, data.Count - 1);
            if (left > right)
            {
                return v;
            }
            int min = int.MaxValue, max = int.MinValue, posMin = left, posMax = left;
            double sum = 0;
            for (int i = left; i <= right; i++)
            {
                int c = CorrectDataValue(result.BaselineCorrectionOn, result.BaselineAverage, result.DriftCorrectionOn, result.Drift, data[i], i);
                if (c < min) { min = c; posMin = i; }
                if (c > max) { max = c; posMax = i; }
                sum += c;
            }
            v.Minimum = min;
            v.Maximum = max;
            v.PosMinimum = (long)posMin * 1000000 / sampleRate;
            v.PosMaximum = (long)posMax * 1000000 / sampleRate;
            v.Average = (int)Math.Round(sum / (right - left + 1));
            v.Area = sum / sampleRate;
            return v;
        }

        /// <summary>One sample corrected as Analyze does: less the baseline average and the drift line at sampleIndex.</summary>
        public int CorrectDataValue(bool baselineOn, int baselineAverage, bool driftOn, DriftLine drift, int value, int sampleIndex)
        {
            return (int)Math.Round(value - (baselineOn ? baselineAverage : 0) - (driftOn ? drift.ValueAt(sampleIndex) : 0));
        }

        /// <summary>Mean of f(i) over the samples left..right of data (clipped); 0 if none.</summary>
        static double Mean(List<int> data, int left, int right, Func<int, double> f)
        {
            left = Math.Max(left, 0);
            right = Math.Min(right, data.Count - 1);
            double sum = 0;
            for (int i = left; i <= right; i++)
            {
                sum += f(i);
            }
            return left <= right ? sum / (right - left + 1) : 0;
        }

        #endregion
    }
}
