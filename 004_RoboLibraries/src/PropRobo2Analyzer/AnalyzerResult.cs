using System.Collections.Generic;

namespace PropRobo2Analyzer
{
    /// <summary>Linear drift of a trace: Slope (raw units per sample) times the distance from sample Origin.</summary>
    public class DriftLine
    {
        internal double Slope;
        internal int Origin;

        internal double ValueAt(int sampleIndex) { return Slope * (sampleIndex - Origin); }
    }

    /// <summary>Values of one analysis ROI: currents in 1e-4 nA, positions in µs, area in 1e-4 nA·s.</summary>
    class RoiValues
    {
        public int Minimum, Maximum, Average;
        public long PosMinimum, PosMaximum;
        public double Area;
    }

    /// <summary>The result of analysing one recording. The three flags are inputs to the analysis.</summary>
    public class AnalyzerResult
    {
        /// <summary>RoiIndex of the standard analysis ROI.</summary>
        public const int STD_ANALYSIS_ROI = 0;

        public bool BaselineCorrectionOn { get; set; }
        public bool DriftCorrectionOn { get; set; }
        public bool LeakSubtraction { get; set; }

        /// <summary>Mean current in the baseline ROI, 1e-4 nA.</summary>
        public int BaselineAverage { get; internal set; }
        public DriftLine Drift { get; internal set; } = new DriftLine();

        /// <summary>Values per RoiIndex; an index not analysed reads as zeros.</summary>
        internal Dictionary<int, RoiValues> Rois { get; } = new Dictionary<int, RoiValues>();

        RoiValues Roi(int roi)
        {
            RoiValues v;
            return Rois.TryGetValue(roi, out v) ? v : new RoiValues();
        }

        public int GetMinimum(int roi) { return Roi(roi).Minimum; }
        public int GetMaximum(int roi) { return Roi(roi).Maximum; }
        public int GetAverage(int roi) { return Roi(roi).Average; }
        public double GetArea(int roi) { return Roi(roi).Area; }
        public long GetPosMinimum(int roi) { return Roi(roi).PosMinimum; }
        public long GetPosMaximum(int roi) { return Roi(roi).PosMaximum; }
    }
}
