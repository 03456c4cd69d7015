/*
 * Holds the region-of-interest bounds for a left/right pair: one baseline, one drift correction
 * and a list of analysis positions per side. The main constructor stores each input multiplied by
 * a scale factor and keeps that factor, so the getters can divide by it to get integer sample
 * counts back before converting them to time or display strings. The Set…Samples methods turn a
 * scaled time value into a sample count through Conv.TimeToSamples. Copy gives an independent
 * instance with its own analysis lists.
 */
namespace Roboocyte2Plus {
    using System.Collections.Generic;
    using System.Linq;
    using PropRobo2Analyzer;
    using RoboTools;

    /// <summary>
    /// Class AllRoiFields - to supply a single method for setting the ROI fields in a consistent fashion
    /// </summary>
    class AllRoiFields {
        /// <summary>
        /// Scale factor from the main constructor, used by every getter to undo the scaling; the
        /// parameterless constructor leaves it at 0.
        /// </summary>
        private int factor;

        public long BaselineLeft { get; set; }

        public long BaselineRight { get; set; }

        public List<long> AnalysisLeft { get; set; }

        public List<long> AnalysisRight { get; set; }

        public long DriftCorrectionLeft { get; set; }

        public long DriftCorrectionRight { get; set; }

        /// <summary>
        /// The stored values are the inputs times multFactor: baseLeft 50 with multFactor 10 stores
        /// BaselineLeft 500. The analysis lists are copied by Select/ToList, so later changes to
        /// the caller's lists don't reach this object.
        /// </summary>
        public AllRoiFields( int baseLeft, int baseRight, List<long> analysisLeft, List<long> analysisRight,  int d1, int d2, int multFactor)
        {
            BaselineLeft = baseLeft * multFactor;
            BaselineRight = baseRight * multFactor;
            AnalysisLeft = analysisLeft.Select(i => i * multFactor).ToList();
            AnalysisRight = analysisRight.Select(i => i * multFactor).ToList();
            DriftCorrectionLeft = d1 * multFactor;
            DriftCorrectionRight = d2 * multFactor;
            factor = multFactor;
        }

        /// <summary>
        /// Starts with empty analysis lists, so the default-ROI setters and getters fail until an
        /// element exists at STD_ANALYSIS_ROI.
        /// </summary>
        public AllRoiFields()
        {
            AnalysisLeft = new List<long>();
            AnalysisRight = new List<long>();
        }

        public void SetBaselineLeftSamples(long value, int multFactor, int sampleRate)
        {
            // Multiplying by 1000 before the integer division keeps precision: value 25 with
            // multFactor 10 gives t = 25000 / 10 = 2500, which is then converted to samples.
            // Without the multiplication, 25 / 10 would truncate to 2.
            var t = (value * 1000) / multFactor;
            BaselineLeft = Conv.TimeToSamples(t, sampleRate);
        }

        public void SetBaselineRightSamples(long value, int multFactor, int sampleRate)
        {
            var t = (value * 1000) / multFactor;
            BaselineRight = Conv.TimeToSamples(t, sampleRate);
        }

        public void SetDriftCorrectionLeftSamples(long value, int multFactor, int sampleRate)
        {
            var t = (value * 1000) / multFactor;
            DriftCorrectionLeft = Conv.TimeToSamples(t, sampleRate);
        }

        public void SetDriftCorrectionRightSamples(long value, int multFactor, int sampleRate)
        {
            var t = (value * 1000) / multFactor;
            DriftCorrectionRight = Conv.TimeToSamples(t, sampleRate);
        }

        public void SetDefaultAnalyisRoiLeftSamples(long value, int multFactor, int sampleRate)
        {
            var t = (value * 1000) / multFactor;
            // Overwrites only the default analysis entry; the list must already contain index
            // STD_ANALYSIS_ROI or this throws ArgumentOutOfRangeException.
            AnalysisLeft[AnalyzerResult.STD_ANALYSIS_ROI] = Conv.TimeToSamples(t, sampleRate);
        }

        public void SetDefaultAnalyisRoiRightSamples(long value, int multFactor, int sampleRate)
        {
            var t = (value * 1000) / multFactor;
            AnalysisRight[AnalyzerResult.STD_ANALYSIS_ROI] = Conv.TimeToSamples(t, sampleRate);
        }

        public long GetBaselineLeftTime(int sampleRate)
        {
            // Integer division drops any remainder before the int cast: 500 with factor 10 gives
            // 50 samples, while 505 also gives 50.
            return Conv.SamplesToTime((int)(BaselineLeft / factor), sampleRate);
        }
        
        public long GetBaselineRightTime(int sampleRate)
        {
            return Conv.SamplesToTime((int)(BaselineRight / factor), sampleRate);
        }
        
        public long GetDriftCorrectionLeftTime(int sampleRate)
        {
            return Conv.SamplesToTime((int)(DriftCorrectionLeft / factor), sampleRate);
        }
        
        public long GetDriftCorrectionRightTime(int sampleRate)
        {
            return Conv.SamplesToTime((int)(DriftCorrectionRight / factor), sampleRate);
        }

        public long GetDefaultAnalysisRoiLeftTime(int sampleRate)
        {
            return Conv.SamplesToTime((int)(AnalysisLeft[AnalyzerResult.STD_ANALYSIS_ROI] / factor), sampleRate);
        }
        
        public long GetDefaultAnalysisRoiRightTime(int sampleRate)
        {
            return Conv.SamplesToTime((int)(AnalysisRight[AnalyzerResult.STD_ANALYSIS_ROI] / factor), sampleRate);
        }

        /// <summary>
        /// Returns the unscaled sample count directly, with no time conversion.
        /// </summary>
        public int GetDefaultAnalysisRoiLeftSamples()
        {
            return (int)(AnalysisLeft[AnalyzerResult.STD_ANALYSIS_ROI] / factor);
        }

        public int GetDefaultAnalysisRoiRightSamples()
        {
            return (int)(AnalysisRight[AnalyzerResult.STD_ANALYSIS_ROI] / factor);
        }

        public string GetBaselineLeftDisplayString(TimeUnitHandler timeUnit, int sampleRate)
        {
            // Converts to time the same way as the Get…Time methods, then formats that time
            // through the given unit handler.
            return timeUnit.GetDisplayStringMuSec(Conv.SamplesToTime((int)(BaselineLeft / factor), sampleRate));
        }

        public string GetBaselineRightDisplayString(TimeUnitHandler timeUnit, int sampleRate)
        {
            return timeUnit.GetDisplayStringMuSec(Conv.SamplesToTime((int)(BaselineRight / factor), sampleRate));
        }

        public string GetDriftCorrectionLeftDisplayString(TimeUnitHandler timeUnit, int sampleRate)
        {
            return timeUnit.GetDisplayStringMuSec(Conv.SamplesToTime((int)(DriftCorrectionLeft / factor), sampleRate));
        }

        public string GetDriftCorrectionRightDisplayString(TimeUnitHandler timeUnit, int sampleRate)
        {
            return timeUnit.GetDisplayStringMuSec(Conv.SamplesToTime((int)(DriftCorrectionRight / factor), sampleRate));
        }

        public AllRoiFields Copy()
        {
            // The analysis lists get new List instances, so editing one copy's entries never
            // changes the other; the long values are copied as they are.
            return new AllRoiFields()
            {
                factor = this.factor,
                BaselineLeft = this.BaselineLeft,
                BaselineRight = this.BaselineRight,
                DriftCorrectionLeft = this.DriftCorrectionLeft,
                DriftCorrectionRight = this.DriftCorrectionRight,
                AnalysisLeft = new List<long>(this.AnalysisLeft),
                AnalysisRight = new List<long>(this.AnalysisRight)
            };
        }
    }
}
