using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using PropRobo2Analyzer;
using Robo2DataDisplay;
using Xunit;
using static Roboocyte2Plus.Tests.FormHarness;

namespace Roboocyte2Plus.Tests
{
    /// <summary>Traces, cursors and corrections as a user works with them (issue 14), on well A1 of the sample plate:
    /// recordings 1-6 dose response (500 Hz, 12 s), 7-13 IV steps, 14-17 leak sweeps, 18 their LeakStim (1 kHz, 1 s).</summary>
    public class JobsBTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        const int Baseline = AnalysisROIs.BASELINE_ROI_DISPLAY_ID, Analysis = AnalysisROIs.ANALYSIS_ROI_DISPLAY_ID;

        /// <summary>Selects the recordings' rows in the results list.</summary>
        static void Select(FormHarness h, params int[] ids)
        {
            h.Select(n => n.SubItems.Count > 1 && ids.Select(i => i.ToString()).Contains(n.SubItems[1].Text));
        }

        /// <summary>Opens the plate, shows well A1 in the lists and selects the recordings.</summary>
        static FormHarness Open(params int[] ids)
        {
            var h = new FormHarness().StartWithPlate();
            h.SelectTree(0, 0);
            Select(h, ids);
            return h;
        }

        /// <summary>A column of a recording's row in a table (ROI 0 in AnalysisROIs) as stored in the file.</summary>
        static long Stored(FormHarness h, string table, string column, int rec)
        {
            return Convert.ToInt64(Db(h.Database, "SELECT " + column + " FROM " + table + " WHERE RecordingID = @p0" + (table == "AnalysisROIs" ? " AND RoiIndex = 0" : ""), rec));
        }

        static AnalyzerResult Result(FormHarness h, int index)
        {
            return (AnalyzerResult)Member(((IList)Member(h.Get<object>("selRecInfos"), "selRecInfoList"))[index], "Result");
        }

        static PanelIOCModeRecordingAnnotation Display(FormHarness h) { return h.Get<PanelIOCModeRecordingAnnotation>("displayRecording"); }

        /// <summary>An ROI cursor of the recording plot: left, right (µs), visible.</summary>
        static object[] Roi(FormHarness h, int id)
        {
            object c = ((IDictionary)Member(Display(h), "roiCursors"))[id];
            return new[] { Member(c, "Left"), Member(c, "Right"), Member(c, "Visible") };
        }

        /// <summary>Clicks a check box as the user does.</summary>
        static void Click(CheckBox box)
        {
            typeof(CheckBox).GetMethod("OnClick", Any).Invoke(box, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Drags a cursor line of the recording plot from one time to another (ms on the X axis).</summary>
        static void Drag(FormHarness h, double fromMs, double toMs)
        {
            Plot plot = PlotOf(Display(h));
            int y = plot.DataArea.Top + 10;
            foreach (var (m, x) in new[] { ("OnMouseDown", fromMs), ("OnMouseMove", toMs), ("OnMouseUp", toMs) }) {
                typeof(Control).GetMethod(m, Any).Invoke(plot, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)plot.XToPixel(x), y, 0) });
            }
            Application.DoEvents();
        }

        static readonly string[] Boxes = { "BaselineLeft", "BaselineRight", "AnalysisLeft", "AnalysisRight", "DriftLeft", "DriftRight" };

        /// <summary>Fills the Set ROI Cursors dialog (baseline, analysis, drift; left then right) and presses a button.</summary>
        static Action<Form> Fill(string button, params string[] values)
        {
            return f => {
                for (int i = 0; i < values.Length; i++) f.Controls["textBox" + Boxes[i]].Text = values[i];
                ((Button)f.Controls[button]).PerformClick();
            };
        }

        [Fact]
        public void SelectingShowsTracesCursorsOfTheFirstRecordingValvesTitleAndResults()
        {
            using (var h = Open(6)) {
                var d = Display(h);
                Plot plot = PlotOf(d);
                Assert.Equal("Recording: 6", plot.Labels[0].Text);
                Assert.Equal(6000, plot.Channels.Single().Count);
                // Cursors from the recording's rows (samples at 500 Hz), shown in µs.
                Assert.Equal(new object[] { 500000.0, 1900000.0, true }, Roi(h, Baseline));
                Assert.Equal(new object[] { 2000000.0, 8000000.0, true }, Roi(h, Analysis));
                Assert.Equal(new[] { 200000.0, 11800000.0 }, new[] { 3, 4 }.Select(d.GetLineCursorPos));
                // Valve 2 at 2 s and valve 1 at 7 s, numbered from 1 on the plot.
                Assert.Equal(new[] { "2000 V3", "7000 V2" }, ((List<KeyValuePair<double, string>>)Member(d, "chAnnotations")).Select(a => a.Key + " " + a.Value));
                // The list shows the stored results; the analysis subtracts the baseline (the rows say so).
                Assert.Equal(new[] { "-38", "6808", "2000", "8000" }, new[] { 4, 5, 10, 11 }.Select(i => h.Row("tlvResults", 6).SubItems[i].Text));
                Assert.InRange(Result(h, 0).GetMaximum(0), -5000, 5000);

                Select(h, 1, 6);
                Assert.Equal("multiple recordings: (2)", plot.Labels[0].Text);
                // The cursors were removed and added again under the same IDs.
                Assert.Equal(new[] { 200000.0, 11800000.0 }, new[] { 3, 4 }.Select(d.GetLineCursorPos));
                Assert.Equal(2, plot.Channels.Count);
                Assert.Empty((IList)Member(d, "chAnnotations"));
            }
        }

        [Fact]
        public void TheVoltagePlotShowsTheVoltageOfTheDisplayedRecordings()
        {
            using (var h = Open(7, 13)) {
                Plot plot = PlotOf(h.Get<Control>("displayVoltage"));
                Assert.True(h.Get<Panel>("panelVoltagePlot").Visible);
                // Steps to -100 and +20 mV from -60 mV; the X axis fits the 1 s recordings (ms).
                Assert.Equal(new[] { -100.0, 20.0 }, new[] { plot.Channels.Min(c => c.YMin), plot.Channels.Max(c => c.YMax) });
                Assert.Equal(999, plot.XAxes[0].Span, 6);

                Select(h, 6);
                Assert.Equal(new[] { -60.0, -60.0 }, new[] { plot.Channels.Single().YMin, plot.Channels.Single().YMax });
            }
            // A recording whose voltage the raw data file lacks shows its current and no voltage.
            using (var h = new FormHarness()) {
                string xrd = Path.ChangeExtension(h.PlateFile, "xrd");
                byte[] b = File.ReadAllBytes(xrd);
                for (int p = 4; p < b.Length; p += 24 + 4 * BitConverter.ToInt32(b, p + 20)) {
                    if (BitConverter.ToInt32(b, p) == 6 && BitConverter.ToInt32(b, p + 4) == RoboPropDll.PropAmplifier.CHID_UV) BitConverter.GetBytes(-1).CopyTo(b, p);
                }
                File.WriteAllBytes(xrd, b);
                h.StartWithPlate().SelectTree(0, 0);
                Select(h, 6);
                Assert.Equal(6000, PlotOf(Display(h)).Channels.Single().Count);
                Assert.Equal(0, PlotOf(h.Get<Control>("displayVoltage")).Channels.Cast<PlotChannelBase>().Sum(c => c.Count));
            }
        }

        [Fact]
        public void DraggingCursorsReanalysesAndStoresUnlessUpdatesAreSuspended()
        {
            using (var h = Open(6)) {
                h.Call("buttonZoomToFit_Click", null, EventArgs.Empty);
                Drag(h, 8000, 10000);
                // The analysis ROI ends near 10 s (5000 samples); results are of the baseline-subtracted trace.
                Assert.InRange(Stored(h, "AnalysisROIs", "AnalysisCursorRight", 6), 4980, 5020);
                Assert.InRange(Stored(h, "AnalysisROIs", "Maximum", 6), -5000, 5000);
                Assert.InRange(double.Parse(h.Row("tlvResults", 6).SubItems[11].Text), 9960, 10040);
                Assert.Equal(Result(h, 0).GetMinimum(0), Stored(h, "AnalysisROIs", "Minimum", 6));
                // The recording's ROI 1 row keeps its own window.
                Assert.Equal(new[] { "7000", "12000" }, new[] { 10, 11 }.Select(i => h.Row("tlvResults", 6).Nodes[0].SubItems[i].Text));

                // The baseline ROI: with baseline subtraction on, the analysis ROIs' results follow the new baseline.
                string area = h.Row("tlvResults", 6).SubItems[9].Text;
                Drag(h, 1900, 3000);
                Assert.InRange(Stored(h, "CorrectionROIs", "BaselineCursorRight", 6), 1490, 1510);
                Assert.Equal(Result(h, 0).BaselineAverage, Stored(h, "CorrectionROIs", "BaselineAverage", 6));
                Assert.Equal(Result(h, 0).GetMinimum(0), Stored(h, "AnalysisROIs", "Minimum", 6));
                Assert.NotEqual(area, h.Row("tlvResults", 6).SubItems[9].Text);

                // Suspended: the DataSet changes, the file not. The right drift cursor dropped left of the left one swaps them.
                typeof(MainForm).GetField("isDBUpdateSuspended", Any).SetValue(h.Form, true);
                Drag(h, 11800, 100);
                DataRow row = h.Get<DataSet>("roboocyte2DataSet").Tables["CorrectionROIs"].Select("RecordingID = 6").Single();
                Assert.InRange(row.Field<int>("DriftCorrectionCursorLeft"), 40, 60);
                Assert.Equal(100, row.Field<int>("DriftCorrectionCursorRight"));
                Assert.Equal(5900L, Stored(h, "CorrectionROIs", "DriftCorrectionCursorRight", 6));
            }
        }

        [Fact]
        public void SetROICursorsAppliesTheTypedTimesReanalysesAndKeepsBoxesThatDoNotParse()
        {
            using (var h = Open(6)) {
                string shown = null;
                Action<Form> cancel = Fill("buttonCancel", "1", "2", "3", "4", "5", "6");
                h.AnswerDialog = f => { shown = string.Join(" ", Boxes.Select(b => f.Controls["textBox" + b].Text)); cancel(f); };
                h.Call("buttonSetROICursors_Click", null, EventArgs.Empty);
                // The dialog shows the recording's own cursors (ms).
                Assert.Equal("500 1900 2000 8000 200 11800", shown);
                Assert.Equal(1900000.0, Roi(h, Baseline)[1]);

                // ms; the analysis edges come in reversed, the left drift box does not parse (keeps the recording's 200 ms).
                h.AnswerDialog = Fill("buttonOK", "600", "1800", "9000", "3000", "x", "11000");
                h.Call("buttonSetROICursors_Click", null, EventArgs.Empty);
                Assert.Equal(new long[] { 300, 900, 100, 5500, 1500, 4500 }, new[] { "BaselineCursorLeft", "BaselineCursorRight", "DriftCorrectionCursorLeft",
                    "DriftCorrectionCursorRight", "AnalysisCursorLeft", "AnalysisCursorRight" }.Select((c, i) => Stored(h, i < 4 ? "CorrectionROIs" : "AnalysisROIs", c, 6)));
                Assert.Equal(new object[] { 3000000.0, 9000000.0, true }, Roi(h, Analysis));
                Assert.Equal(new[] { "3000", "9000" }, new[] { 10, 11 }.Select(i => h.Row("tlvResults", 6).SubItems[i].Text));
                Assert.Equal(Result(h, 0).GetAverage(0), Stored(h, "AnalysisROIs", "Average", 6));
                Assert.Equal(Result(h, 0).BaselineAverage, Stored(h, "CorrectionROIs", "BaselineAverage", 6));
            }
        }

        [Fact]
        public void RetrieveCursorsMovesOnlyTheShownRecordingsCursorsOutsideTheVisibleSpan()
        {
            using (var h = Open(6)) {
                // 0-5 s shown: only the right drift cursor (11.8 s) lies outside; it goes to 7/10 of the span.
                h.Call("buttonRetrieveCursors_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { 200000.0, 3500000.0 }, new[] { 3, 4 }.Select(Display(h).GetLineCursorPos));
                Assert.Equal(new object[] { 2000000.0, 8000000.0, true }, Roi(h, Analysis));
                Assert.Equal(1750L, Stored(h, "CorrectionROIs", "DriftCorrectionCursorRight", 6));

                // Recording 1 with all its cursors in view (0-12 s): none moves.
                Select(h, 1);
                h.Call("buttonZoomToFit_Click", null, EventArgs.Empty);
                h.Call("buttonRetrieveCursors_Click", null, EventArgs.Empty);
                Assert.Equal(new long[] { 250, 950, 100, 5900 }, new[] { "BaselineCursorLeft", "BaselineCursorRight", "DriftCorrectionCursorLeft",
                    "DriftCorrectionCursorRight" }.Select(c => Stored(h, "CorrectionROIs", c, 1)));
            }
        }

        [Fact]
        public void CorrectionCheckboxesChangeResultsStoreTheStateAndShowTheSelectionsState()
        {
            using (var h = Open(1, 2, 3, 4, 5, 6)) {
                CheckBox baseline = h.Get<CheckBox>("checkBoxBaselineSubtraction"), drift = h.Get<CheckBox>("checkBoxDriftCorrection"),
                    leak = h.Get<CheckBox>("checkBoxLeakSubtraction");
                Assert.Equal(new[] { CheckState.Checked, CheckState.Unchecked }, new[] { baseline.CheckState, drift.CheckState });
                Assert.False(leak.Enabled);
                double traceMax = PlotOf(Display(h)).Channels[5].YMax;

                Click(baseline);
                Click(drift);
                Assert.Equal(0L, Db(h.Database, "SELECT SUM(BaselineCorrectionOn) FROM CorrectionROIs WHERE RecordingID <= 6"));
                Assert.Equal(6L, Db(h.Database, "SELECT SUM(DriftCorrectionOn) FROM CorrectionROIs WHERE RecordingID <= 6"));
                Assert.True(PlotOf(Display(h)).Channels[5].YMax < traceMax - 0.5);
                Assert.Equal(Result(h, 5).GetMaximum(0), Stored(h, "AnalysisROIs", "Maximum", 6));

                // A check box in the Settings list (a click there also selects its row); the global one shows a mixed selection.
                h.Row("tlvSettings", 6).SubItems[4].Value = CheckState.Checked;
                Assert.Equal(CheckState.Checked, baseline.CheckState);
                Select(h, 1, 2, 3, 4, 5, 6);
                Assert.Equal(CheckState.Indeterminate, baseline.CheckState);
                Assert.Equal(1L, Stored(h, "CorrectionROIs", "BaselineCorrectionOn", 6));
                // One click on the mixed box applies the state it then shows to all six.
                Click(baseline);
                Assert.Equal(baseline.Checked ? 6L : 0L, Db(h.Database, "SELECT SUM(BaselineCorrectionOn) FROM CorrectionROIs WHERE RecordingID <= 6"));

                // Leak subtraction: only the LeakStim recording has it; the leak step current goes.
                Select(h, 18);
                Assert.True(leak.Enabled);
                int before = Result(h, 0).GetMaximum(0);
                Click(leak);
                Assert.Equal(1L, Stored(h, "PlateRecordings", "LeakSubtractionOn", 18));
                Assert.True(Result(h, 0).GetMaximum(0) < before - 40000);
                Select(h, 6, 18);
                Assert.Equal(CheckState.Indeterminate, leak.CheckState);
            }
        }

        [Fact]
        public void AdditionalROIsAreAnalysedOverTheirOwnWindow()
        {
            using (var h = Open(6)) {
                // ROI 1 covers the wash, 7-12 s; ROI 0 (2-8 s) has its minimum before 7 s.
                Assert.InRange(Result(h, 0).GetPosMinimum(0), 6000000, 6999999);
                Assert.InRange(Result(h, 0).GetPosMinimum(1), 7000000, 7100000);
                Assert.InRange(Result(h, 0).GetPosMaximum(1), 11000000, 12000000);

                // Recording 18, first in the selection, has no ROI 1; recording 19 of well A2 is analysed over its own.
                h.SelectTree(0);
                Select(h, 18, 19);
                Assert.InRange(Result(h, 1).GetPosMinimum(1), 7000000, 7100000);
            }
        }

        [Fact]
        public void TimeUnitChangesAxesListTimesAndTheCursorDialog()
        {
            using (var h = Open(6)) {
                ComboBox unit = h.Get<ComboBox>("comboBoxTimeUnit");
                unit.SelectedItem = "s";
                Application.DoEvents();
                Plot plot = PlotOf(Display(h));
                Assert.Equal("s", plot.XAxes[0].TitleText);
                Assert.Equal(11.998, plot.Channels.Single().XMax, 6);
                Assert.Equal(new[] { "0.500", "11.800" }, new[] { 2, 6 }.Select(i => h.Row("tlvSettings", 6).SubItems[i].Text));
                Assert.Equal("6.808", h.Row("tlvResults", 6).SubItems[5].Text);
                Assert.Equal(new[] { 2.0, 7.0 }, ((List<KeyValuePair<double, string>>)Member(Display(h), "chAnnotations")).Select(a => a.Key));
                string label = null;
                h.AnswerDialog = f => { label = f.Controls["labelTimeUnitDriftRight"].Text; ((Button)f.Controls["buttonCancel"]).PerformClick(); };
                h.Call("buttonSetROICursors_Click", null, EventArgs.Empty);
                Assert.Equal("s", label);

                unit.SelectedItem = "min";
                Application.DoEvents();
                Assert.Equal("0:11", h.Row("tlvSettings", 6).SubItems[6].Text);
                Assert.Equal(0.2, plot.Channels.Single().XMax, 3);
            }
        }

        [Fact]
        public void ShowHideCorrectionROIsAndZoomToFitActOnTheRecordingPlot()
        {
            using (var h = Open(6)) {
                var d = Display(h);
                h.Call("buttonShowHideCorrectionROIs_Click", null, EventArgs.Empty);
                var lines = (IDictionary)Member(d, "lineCursors");
                Assert.Equal(new object[] { false, true, false, false }, new[] { Roi(h, Baseline)[2], Roi(h, Analysis)[2],
                    Member(lines[3], "Visible"), Member(lines[4], "Visible") });
                h.Call("buttonShowHideCorrectionROIs_Click", null, EventArgs.Empty);
                Assert.Equal(true, Roi(h, Baseline)[2]);

                Plot plot = PlotOf(d);
                Assert.Equal(5000, plot.XAxes[0].Span, 6);
                h.Call("buttonZoomToFit_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { 0, 11998.0 }, new[] { plot.XAxes[0].Min, plot.XAxes[0].Max });
                Assert.True(plot.YAxes[0].Min < plot.Channels[0].YMin && plot.YAxes[0].Max > plot.Channels[0].YMax);
            }
        }
    }
}
