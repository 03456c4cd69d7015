namespace PropRobo2Analyzer
{
    public enum EnROIType { STD_ANALYSIS, BASELINE }

    public enum EnLineCursorType { DRIFTLINE }

    /// <summary>A region of interest between two times in µs (the ID and type are not needed).</summary>
    public class ROI
    {
        public long Left { get; internal set; }
        public long Right { get; internal set; }

        public ROI(int id, long left, long right, EnROIType type)
        {
            Left = left; Right = right;
        }
    }

    /// <summary>A vertical line cursor at a time in µs (the ID and type are not needed).</summary>
    public class LineCursor
    {
        public long Position { get; internal set; }

        public LineCursor(int id, long position, EnLineCursorType type)
        {
            Position = position;
        }
    }

    /// <summary>The six default cursor times in µs. A field still at NotSet keeps the current value.</summary>
    public class DefaultROIValues
    {
        public const long NotSet = -1;

        public long BaselineLeft = NotSet, BaselineRight = NotSet, AnalysisLeft = NotSet, AnalysisRight = NotSet,
            DriftLeft = NotSet, DriftRight = NotSet;

        /// <summary>Orders each Left/Right pair whose two fields are both set.</summary>
        public void Normalize()
        {
            Order(ref BaselineLeft, ref BaselineRight);
            Order(ref AnalysisLeft, ref AnalysisRight);
            Order(ref DriftLeft, ref DriftRight);
        }

        static void Order(ref long left, ref long right)
        {
            if (left != NotSet && right != NotSet && left > right)
            {
                long t = left; left = right; right = t;
            }
        }
    }

    /// <summary>The default ROI set: baseline ROI, standard analysis ROI and the two drift cursors, in µs.</summary>
    public class AnalysisROIs
    {
        // Display IDs of the cursors on the recording plot (-3 is kept for throw-away ROIs).
        public const int BASELINE_ROI_DISPLAY_ID = 1;
        public const int ANALYSIS_ROI_DISPLAY_ID = 2;
        public const int DRIFTCORRECTION_CURSOR_LEFT_ID = 3;
        public const int DRIFTCORRECTION_CURSOR_RIGHT_ID = 4;

        ROI analysisROI = new ROI(ANALYSIS_ROI_DISPLAY_ID, 4000000, 10000000, EnROIType.STD_ANALYSIS);

        public ROI BaselineROI { get; } = new ROI(BASELINE_ROI_DISPLAY_ID, 1000000, 3000000, EnROIType.BASELINE);
        public LineCursor DriftCursorLeft { get; } = new LineCursor(DRIFTCORRECTION_CURSOR_LEFT_ID, 2000000, EnLineCursorType.DRIFTLINE);
        public LineCursor DriftCursorRight { get; } = new LineCursor(DRIFTCORRECTION_CURSOR_RIGHT_ID, 20000000, EnLineCursorType.DRIFTLINE);

        public ROI GetAnalysisROI() { return analysisROI; }

        /// <summary>Takes every field of v that is set; the others keep their value.</summary>
        public void SetDefaultROIValues(DefaultROIValues v)
        {
            BaselineROI.Left = Pick(v.BaselineLeft, BaselineROI.Left);
            BaselineROI.Right = Pick(v.BaselineRight, BaselineROI.Right);
            analysisROI.Left = Pick(v.AnalysisLeft, analysisROI.Left);
            analysisROI.Right = Pick(v.AnalysisRight, analysisROI.Right);
            DriftCursorLeft.Position = Pick(v.DriftLeft, DriftCursorLeft.Position);
            DriftCursorRight.Position = Pick(v.DriftRight, DriftCursorRight.Position);
        }

        static long Pick(long value, long current) { return value == DefaultROIValues.NotSet ? current : value; }

        public DefaultROIValues GetDefaultROIValues()
        {
            return new DefaultROIValues
            {
                BaselineLeft = BaselineROI.Left, BaselineRight = BaselineROI.Right,
                AnalysisLeft = analysisROI.Left, AnalysisRight = analysisROI.Right,
                DriftLeft = DriftCursorLeft.Position, DriftRight = DriftCursorRight.Position
            };
        }
    }

    /// <summary>Analysis settings: the default ROI set.</summary>
    public class PropAnalyzer
    {
        public AnalysisROIs AllROIs { get; } = new AnalysisROIs();
    }
}
