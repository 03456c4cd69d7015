/*
 * Drives the analysis library with small synthetic traces whose results can be worked out by hand.
 * RoiAnalyzer over a PropAnalyzer gives ROI statistics with and without baseline and drift
 * correction, and P/N leak subtraction from earlier sweeps. A separate test covers the
 * four-parameter logistic fit. Each analyzer test first registers a recording, then adds its raw
 * current and voltage, and only then analyzes it. Positions are in microseconds, converted from
 * sample indices by the two helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PropRobo2Analyzer;
using Robo2Analyzer;
using RoboPropDll;
using Xunit;

namespace Roboocyte2Plus.Tests
{
    public class AnalyzerTests
    {
        // 1000 Hz: sample i lies at i * 1000 µs.
        const int Rate = 1000;

        /// <summary>
        /// Turns sample indices into microseconds at 1000 Hz. Roi(40, 69, …) spans samples 40 to 69
        /// inclusive, 30 samples, which is the count the averages below divide by.
        /// </summary>
        static ROI Roi(long l, long r, EnROIType t) { return new ROI(-3, l * 1000, r * 1000, t); }
        /// <summary>
        /// Drift cursors fix the two points of the drift line by sample index, in the same
        /// microsecond scale.
        /// </summary>
        static LineCursor Cursor(long i) { return new LineCursor(-3, i * 1000, EnLineCursorType.DRIFTLINE); }

        [Fact]
        public void AnalyzeGivesRoiValuesWithAndWithoutBaselineAndDriftCorrection()
        {
            // Level 100 drifting by 2 per sample, with a -1000 pulse at samples 50..59.
            List<int> current = Enumerable.Range(0, 100).Select(i => 100 + 2 * i - (i >= 50 && i < 60 ? 1000 : 0)).ToList();
            var analyzer = new RoiAnalyzer(new PropAnalyzer());
            // The recording has to exist before its raw segment is added. ApplyROIs then takes up
            // the extra ROI at 55000..64000 µs, which the assertions read as ROI index 1.
            analyzer.AddNewRecording(7, 1, 0);
            analyzer.AddRawDataSegment(PropAmplifier.CHID_IC, 7, current, new List<int>(new int[100]));
            analyzer.AddAdditionalAnalysisROI(55000, 64000);
            analyzer.ApplyROIs();

            var on = new AnalyzerResult { BaselineCorrectionOn = true, DriftCorrectionOn = true };
            // With both corrections on, the drift line's rise since the first cursor and the
            // baseline are removed. Sample 55 is 100 + 110 - 1000 = -790; less drift 2 × (55 - 20)
            // = 70 and baseline 140, that gives -1000. Samples outside the pulse come to 0.
            analyzer.Analyze(7, PropAmplifier.CHID_IC, Rate, Roi(40, 69, EnROIType.STD_ANALYSIS), Roi(0, 9, EnROIType.BASELINE), Cursor(20), Cursor(80), on);
            // Drift line slope 2 through sample 20; drift-corrected level 140, then 0 outside the pulse.
            Assert.Equal(140, on.BaselineAverage);
            int std = AnalyzerResult.STD_ANALYSIS_ROI;
            // Over samples 40..69 the minimum is the first pulse sample, 50, and the maximum the
            // first zero sample, 40. Ten of 30 samples at -1000 average -333.3, shown as -333. The
            // area is -1000 × 10 samples × 1 ms = -10.
            Assert.Equal(new object[] { -1000, 50000L, 0, 40000L, -333, -10.0 },
                new object[] { on.GetMinimum(std), on.GetPosMinimum(std), on.GetMaximum(std), on.GetPosMaximum(std), on.GetAverage(std), on.GetArea(std) });
            // ROI 1 covers samples 55..64: five pulse samples and five zeros give an average of
            // -500 and an area of -5. The maximum is at sample 60, the first after the pulse.
            Assert.Equal(new object[] { -1000, 55000L, 0, 60000L, -500, -5.0 },
                new object[] { on.GetMinimum(1), on.GetPosMinimum(1), on.GetMaximum(1), on.GetPosMaximum(1), on.GetAverage(1), on.GetArea(1) });
            // An ROI index with nothing defined reads 0.
            Assert.Equal(0, on.GetMinimum(5));
            // The trace rebuilt sample by sample agrees with the analysis.
            List<int> copy = analyzer.GetACopyOfData(7);
            // The copy is the raw trace, untouched by the corrections applied during analysis.
            Assert.Equal(current, copy);
            // CorrectDataValue repeats the per-sample arithmetic shown above, from the result's
            // baseline and drift.
            Assert.Equal(-1000, analyzer.CorrectDataValue(true, on.BaselineAverage, true, on.Drift, copy[55], 55));
            Assert.Equal(0, analyzer.CorrectDataValue(true, on.BaselineAverage, true, on.Drift, copy[90], 90));

            // A fresh result has both corrections off, so Analyze reports raw values.
            var off = new AnalyzerResult();
            analyzer.Analyze(7, PropAmplifier.CHID_IC, Rate, Roi(40, 69, EnROIType.STD_ANALYSIS), Roi(0, 9, EnROIType.BASELINE), Cursor(20), Cursor(80), off);
            // The baseline is the plain mean of samples 0..9: 100 + 2 × 4.5 = 109.
            Assert.Equal(109, off.BaselineAverage);
            // The raw minimum at sample 50 is 100 + 100 - 1000 = -800. The raw maximum is the last
            // ROI sample, 100 + 138 = 238 at 69000 µs, because the drift keeps rising.
            Assert.Equal(new object[] { -800, 50000L, 238, 69000L }, new object[] { off.GetMinimum(std), off.GetPosMinimum(std), off.GetMaximum(std), off.GetPosMaximum(std) });
            // Recording 8 was never added, so its lookup by ID throws.
            Assert.Throws<KeyNotFoundException>(() => analyzer.Analyze(8, 1, Rate, Roi(0, 1, EnROIType.STD_ANALYSIS), Roi(0, 1, EnROIType.BASELINE), Cursor(0), Cursor(1), off));
        }

        [Fact]
        public void LeakSubtractionRemovesScaledLeakSweeps()
        {
            // Holding -60 mV; the recording steps to -40 mV at samples 10..19, the sweeps to -65 mV.
            const int hold = -600000;
            // Ten thousand units make 1 mV. A step of 200000 therefore reaches -40 mV, and one of
            // -50000 reaches -65 mV, for samples 10..19 only.
            Func<int, int, List<int>> volt = (step, n) => Enumerable.Range(0, n).Select(i => i >= 10 && i < 20 ? hold + step : hold).ToList();
            var analyzer = new RoiAnalyzer(new PropAnalyzer());
            // Recording 4: holding current -50, leak +200 during the step, an active -1000 at 12..15.
            List<int> rec = Enumerable.Range(0, 30).Select(i => -50 + (i >= 10 && i < 20 ? 200 : 0) - (i >= 12 && i < 16 ? 1000 : 0)).ToList();
            // Sweeps 2 and 3: holding currents -50 and -30, leak -50 during their -5 mV step.
            int[] holdCurrent = { -50, -30 };
            for (int s = 0; s < 2; s++)
            {
                analyzer.AddRecordingIfNeeded(2 + s, 1, 0);
                // The sweeps are loaded through the IfNeeded variants. Each sweep's step response
                // is -50 relative to its own holding current.
                analyzer.AddRawDataIfNeeded(PropAmplifier.CHID_IC, 2 + s, Enumerable.Range(0, 30).Select(i => holdCurrent[s] + (i >= 10 && i < 20 ? -50 : 0)).ToList(), volt(-50000, 30));
            }
            analyzer.AddNewRecording(4, 1, 0);
            analyzer.AddRawDataSegment(PropAmplifier.CHID_IC, 4, rec, volt(200000, 30));

            // Sweeps 2..4: the recording itself is skipped.
            analyzer.CalcLeakSubtraction(4, 2, new LeakSubtractionInfo { HoldingVoltage = -60, LeakSweeps = 3, Type = enLeakType.PN });
            // The sweeps change by -50 for a -5 mV step. Scaled to the recording's +20 mV step by
            // 20 / -5 = -4, that is +200. Removing it leaves the holding -50, and -1050 on the
            // active samples.
            List<int> expected = Enumerable.Range(0, 30).Select(i => i >= 12 && i < 16 ? -1050 : -50).ToList();
            Assert.Equal(expected, analyzer.GetLeakSubtractionData(4));
            // The subtracted trace is kept apart: the raw copy still equals rec.
            Assert.Equal(rec, analyzer.GetACopyOfData(4));

            var result = new AnalyzerResult { LeakSubtraction = true, BaselineCorrectionOn = true };
            // With LeakSubtraction set, Analyze uses the subtracted trace. The baseline of samples
            // 0..9 is -50, so after baseline correction the active samples read -1000 and the rest
            // 0.
            analyzer.Analyze(4, PropAmplifier.CHID_IC, Rate, Roi(5, 25, EnROIType.STD_ANALYSIS), Roi(0, 9, EnROIType.BASELINE), Cursor(0), Cursor(29), result);
            Assert.Equal(-50, result.BaselineAverage);
            Assert.Equal(new[] { -1000, 0 }, new[] { result.GetMinimum(0), result.GetMaximum(0) });
        }

        [Fact]
        public void LogisticFitRecoversKnownParametersAndNeedsMorePointsThanParameters()
        {
            // These are the parameters a, b, c and d of y = a + (b - a) / (1 + (c / x)^d), the
            // formula the y values below are computed with.
            double[] known = { -0.1, -5, 0.01, 1.2 };
            // Nine points spaced evenly in log10 from 1e-4 to 1 make eight half-decade steps, so
            // x[2] = 10^-3.
            List<double> x = DataFit.GetIntervalPointsOfLog10Range(1e-4, 1, 9);
            Assert.Equal(1e-3, x[2], 12);
            List<double> y = x.Select(c => known[0] + (known[1] - known[0]) / (1 + Math.Pow(known[2] / c, known[3]))).ToList();

            // CreateInstance with nonPublic true also reaches a non-public parameterless
            // constructor.
            var fit = (DataFit)Activator.CreateInstance(typeof(LogisticFit4P), true);
            // The fit starts from parameters estimated from the same data it is fitted to.
            fit.InitialParameterSet = fit.EstimateInitialParameters(x, y);
            Assert.True(fit.FitToData(x, y));
            Assert.True(fit.Valid);
            // On exact data, the rounded fitted parameters equal the known ones.
            Assert.Equal(known, fit.RoundedFittedParameterSet());
            List<double> samples = fit.GetSamplesOfFittedCurve(x);
            // The fitted curve reproduces every y to 6 decimals.
            for (int i = 0; i < x.Count; i++) Assert.Equal(y[i], samples[i], 6);
            // InvalidateFit clears Valid without refitting.
            fit.InvalidateFit();
            Assert.False(fit.Valid);

            // Four points for four parameters are refused: FitToData returns false and the fit
            // stays invalid.
            Assert.False(fit.FitToData(x.Take(4).ToList(), y.Take(4).ToList()));
            Assert.False(fit.Valid);
        }
    }
}
