/*
 * Drives the main form of Roboocyte2Plus through its IV plot, dose-response plot, fitting dialog,
 * export dialog, directories dialog, About box and program entry point, the way a user would. It
 * does this by reflection on private controls and handlers. Each test opens the sample plate
 * through FormHarness, optionally changing the recorded database first with SQL. It then clicks
 * buttons or menu items, answers modal dialogs with callbacks set on AnswerDialog, and checks plot
 * channels, files written, stored INI settings and the messages the harness collected. Dialogs
 * nested inside an answered dialog need AnswerNested, because the harness answers one form at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using R2PlusResultProperties;
using Robo2PlusGUI;
using Xunit;
using static Roboocyte2Plus.Tests.FormHarness;

namespace Roboocyte2Plus.Tests
{
    /// <summary>IV and dose-response curves, fitting, export, settings and About as a user works with them (issue 15).
    /// Sample plate, well A1: recordings 1-6 dose response at 0.1-30 µM (EC50 2 µM, Hill 1.2), 7-13 IV steps -100..20 mV
    /// (0.3 µS, reversal -20 mV, ROI 0.48 s); well A2 the same from recording 19 (EC50 3 µM).</summary>
    public class JobsCTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Presses a named member of a form or control. Tool strip items and buttons need different
        /// casts: anything that is not a ToolStripItem must be a Button. DoEvents then lets the
        /// queued redraws and events run before the test reads the result.
        /// </summary>
        static void Click(object owner, string item)
        {
            object c = Member(owner, item);
            if (c is ToolStripItem ti) ti.PerformClick(); else ((Button)c).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Opens the plate (after an optional change to the recorded database) and shows all wells in the lists.</summary>
        static FormHarness Open(string sql = null)
        {
            var h = new FormHarness();
            // The SQL runs against the database file before the form starts, so the form loads the
            // changed rows as if they had been recorded that way.
            if (sql != null) Db(h.Database, sql);
            h.StartWithPlate().SelectTree();
            return h;
        }

        /// <summary>Selects series or IV curves by their header's start, e.g. "A1 (6)" (6 dose-response recordings) or "A1 (7)" (7 IV steps).</summary>
        static void Select(FormHarness h, params string[] headers) { h.Select(n => headers.Any(s => n.Content.ToString().StartsWith(s))); }

        /// <summary>
        /// Reads the private X and Y lists of a plot channel; index 0 holds the X values and index
        /// 1 the Y values.
        /// </summary>
        static List<double>[] Points(PlotChannelBase c) { return new[] { (List<double>)Member(c, "X"), (List<double>)Member(c, "Y") }; }

        /// <summary>
        /// Tab 1 of the plot tab control holds the dose-response plot.
        /// </summary>
        static void ShowDoseResponse(FormHarness h) { h.Get<TabControl>("tabControlIVDoseResponsePlots").SelectedIndex = 1; }

        /// <summary>
        /// Calls a private event handler with the given sender and EventArgs.Empty, matching the
        /// (sender, e) handler signature.
        /// </summary>
        static void Invoke(object o, string method, object arg = null) { o.GetType().GetMethod(method, Any).Invoke(o, new[] { arg, EventArgs.Empty }); }

        [Fact]
        public void IVCurvesPlotEveryValueModeWithMarkersAndTheirToolsWork()
        {
            using (var h = Open()) {
                // Two curves are selected, one per well, so every mode below draws two channels.
                Select(h, "A1 (7)", "A2 (7)");
                IVPlot iv = h.Get<IVPlot>("displayIVPlot");
                Plot plot = PlotOf(iv);
                var v = new List<List<double>>();
                // The collected Y lists land in v in this order: 0 Imin, 1 Imax, 2 AUC, 3
                // Iaverage, 4 Iextrem.
                foreach (string button in new[] { "buttonImin", "buttonImax", "buttonAUC", "buttonIaverage", "buttonIextrem" }) {
                    Click(iv, button);
                    // The Y axis title follows the value mode after each click.
                    Assert.Equal(iv.YValueMode.GetLabelYAxis(), plot.YAxes[0].TitleText);
                    Assert.Equal(2, plot.Channels.Count);
                    var p = Points((PlotChannelBase)plot.Channels[0]);
                    // The X values are the recorded voltage steps, in the same order as the
                    // samples.
                    Assert.Equal(Recorder.SamplePlate.IVSteps.Select(x => (double)x), p[0]);
                    v.Add(p[1]);
                }
                // I = G (V - Erev): the slope is the conductance; the area covers the 0.48 s ROI.
                Assert.Equal(Recorder.SamplePlate.G, (v[0][6] - v[0][0]) / 120, 2);
                for (int i = 0; i < 7; i++) {
                    // For each step the average lies between minimum and maximum, and the area
                    // divided by the 0.48 s ROI length equals the average. The extremum is
                    // whichever of minimum or maximum it picked.
                    Assert.InRange(v[3][i], v[0][i], v[1][i]);
                    Assert.Equal(v[3][i], v[2][i] / 0.48, 1);
                    Assert.Contains(v[4][i], new[] { v[0][i], v[1][i] });
                }

                // Markers off stays off for the channels drawn after a mode change.
                Click(iv, "buttonMarkerOn");
                // A mode change redraws the channels; they must inherit the markers-off state
                // rather than default to visible.
                Click(iv, "buttonImin");
                Assert.All(plot.Channels.Cast<PlotChannelTraceXY>(), c => Assert.False(c.Markers.Visible));
                // An IV curve picked in the liquids or injection list is plotted too.
                foreach (string list in new[] { "tlvLiquids", "tlvInjectionInfos" }) {
                    // The overload with a list name selects the IV curve in that list instead of
                    // the results list; each pick leaves one channel with its seven points.
                    h.Select(n => n.Content.ToString().StartsWith("A1 (7)"), list);
                    Assert.Equal(7, ((PlotChannelBase)plot.Channels.Cast<object>().Single()).Count);
                }

                // Zoom box: a drag sets both axes; undo restores them; zoom to fit X and Y covers the points.
                Click(iv, "buttonZoomBox");
                // Snapshot of both axes as min and span, used to compare the zoom state before and
                // after.
                Func<double[]> axes = () => new[] { plot.XAxes[0].Min, plot.XAxes[0].Span, plot.YAxes[0].Min, plot.YAxes[0].Span };
                double[] before = axes();
                // The drag corners are given in data units (-90, 0) to (-30, -20) and converted to
                // pixels, so the zoomed X axis should start near -90.
                foreach (var (m, x, y) in new[] { ("OnMouseDown", -90.0, 0.0), ("OnMouseMove", -30.0, -20.0), ("OnMouseUp", -30.0, -20.0) }) {
                    typeof(Control).GetMethod(m, Any).Invoke(plot, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)plot.XToPixel(x), (int)plot.YToPixel(y), 0) });
                }
                Assert.InRange(plot.XAxes[0].Min, -91, -89);
                Click(iv, "buttonZoomUndo");
                Assert.Equal(before, axes());
                Assert.False(plot.ZoomBoxMode);
                // Moving both axes off the data first makes the zoom-to-fit checks meaningful.
                plot.XAxes[0].Min = 0; plot.YAxes[0].Min = 50;
                Click(iv, "buttonZoomToFitX");
                Click(iv, "buttonZoomToFitY");
                // Fitting X to the steps gives min -100 and span 120 (-100 to 20).
                Assert.Equal(new[] { -100.0, 120 }, axes().Take(2));
                // The Y axis starts at most 2 below the lowest Imin value, so the fit adds only a
                // small margin.
                Assert.InRange(plot.YAxes[0].Min, v[0].Min() - 2, v[0].Min());

                // The zero cross spans the axes and goes again; Edit Plot toggles.
                Click(iv, "buttonHelpingCross");
                // The helping cross consists of two annotations: a horizontal line starting at the
                // X axis minimum, and a vertical line at X = 0.
                Assert.Equal(new[] { plot.XAxes[0].Min, 0 }, plot.Annotations.Select(a => a.Point1X));
                Click(iv, "buttonHelpingCross");
                Assert.Empty(plot.Annotations);
                int height = plot.Height;
                // Showing the Iocomp tool strip takes height away from the plot, which is how the
                // toggle is observed.
                Click(iv, "buttonEditPlot");
                Assert.True(iv.IocompToolStripVisible);
                Assert.True(plot.Height < height);
            }
        }

        [Fact]
        public void DoseResponseCurvesAreBuiltPerWellInMillimolarWithReferencePointsAndDisplayModes()
        {
            // Well A2's concentrations are stored in nM.
            using (var h = Open("UPDATE PlateRecordings SET RecordingTagString = 'RefCompound' WHERE RecordingID = 3; " +
                "UPDATE ROICompounds SET Conc1 = Conc1 * 1000, ConcUnit1 = 'nM' WHERE RecordingID > 18 AND RoiIndex = 0")) {
                // Dose-response curves are only built while their tab is shown, so the tab is
                // switched before selecting.
                ShowDoseResponse(h);
                Select(h, "A1 (6)", "A2 (6)");
                DoseResponsePlot dr = h.Get<DoseResponsePlot>("displayDoseResponsePlot");
                DoseResponseCurveCollection curves = dr.GetDoseResponseCurves();
                // Curve keys are well, ROI number and value mode; sorting makes the comparison
                // independent of dictionary order.
                Assert.Equal(new[] { "A1-1-Min", "A2-1-Min" }, curves.Keys.Select(k => k.ToString()).OrderBy(s => s));
                DoseResponseCurve a1 = curves.Single(c => c.ID.Well == "A1"), a2 = curves.Single(c => c.ID.Well == "A2");
                // The sample concentrations divided by 1000 give mM, e.g. 0.1 µM becomes 0.0001
                // mM. Well A2, stored in nM, must come out with the same values.
                double[] mM = Recorder.SamplePlate.Concentrations.Select(c => (double)c / 1000).ToArray();
                Assert.Equal(mM, a2.X);
                // Recording 3 (1 µM) is a reference point, not a point of the curve.
                Assert.Equal(mM.Where((c, i) => i != 2), a1.X);
                Assert.Equal(new[] { mM[2] }, a1.ReferenceX);
                // Each point of A2 lies below the one before it, so Imin falls steadily as the
                // dose rises.
                Assert.True(a2.Y.Zip(a2.Y.Skip(1), (a, b) => b < a).All(x => x));
                Assert.Equal("Acetylcholine [mM]", PlotOf(dr).XAxes[0].TitleText);

                // The display mode steps through points, points with trace and points with fit.
                Plot plot = PlotOf(dr);
                // The measured points of each curve sit in channels titled "Data-..."; reference
                // points have their own diamond-marked channel.
                var data = plot.Channels.Cast<PlotChannelTraceXY>().Where(c => c.TitleText.StartsWith("Data-")).ToList();
                Assert.Equal(Iocomp.Types.PlotMarkerStyle.Diamond, plot.Channels.Cast<PlotChannelTraceXY>().Single(c => c.TitleText == "Reference-A1-1").Markers.Style);
                // Initially points only: the connecting trace is hidden.
                Assert.All(data, c => Assert.False(c.Trace.Visible));
                Click(dr, "buttonSwitchDisplayMode");
                Assert.All(data, c => Assert.True(c.Trace.Visible && c.Markers.Visible));
                Click(dr, "buttonSwitchDisplayMode");
                // The third mode, points with fit, hides the trace again.
                Assert.All(data, c => Assert.False(c.Trace.Visible));

                Click(dr, "buttonImax");
                // Switching the value mode rebuilds the curves under Max keys.
                Assert.Equal(new[] { "A1-1-Max", "A2-1-Max" }, dr.GetDoseResponseCurves().Keys.Select(k => k.ToString()).OrderBy(s => s));
            }
        }

        [Fact]
        public void TheFitConvergesOnRecordedDataDrawsTheCurveAndSwitchesInitialAndFittedParameters()
        {
            using (var h = Open()) {
                ShowDoseResponse(h);
                Select(h, "A2 (6)");
                DoseResponsePlot dr = h.Get<DoseResponsePlot>("displayDoseResponsePlot");
                Click(dr, "buttonFitModelToData");
                // The fitting dialog is held in a private field of the plot and reused across
                // clicks.
                object dlg = Member(dr, "fittingDialog");
                Func<int, TextBox> box = i => (TextBox)Member(dlg, "textBoxParameter" + i);
                Func<int, double> par = i => double.Parse(box(i).Text);
                // Before fitting, box 3 shows an EC50 start value within the tested concentration
                // range, in mM.
                Assert.InRange(par(3), 0.0001, 0.03);
                Func<string[]> boxes = () => Enumerable.Range(1, 4).Select(i => box(i).Text).ToArray();
                string[] initial = boxes();

                ((CheckBox)Member(dlg, "checkBoxVaryStartParameters")).Checked = true;
                Click(dlg, "buttonFit");
                // No message box means the fit converged without an error.
                Assert.Empty(h.Messages);
                // Well A2's EC50 of 3 µM is 0.003 mM. The slope's sign depends on the curve
                // direction, so only its magnitude is compared with the Hill coefficient.
                Assert.Equal(0.003, par(3), 4);
                Assert.Equal(Recorder.SamplePlate.Hill, Math.Abs(par(4)), 1);
                PlotChannelTraceXY fit = PlotOf(dr).Channels.Cast<PlotChannelTraceXY>().Single(c => c.TitleText == "Fit-A2-1");
                // The fitted curve is drawn from 50 computed samples.
                Assert.Equal(50, fit.Count);
                Assert.True(fit.Trace.Visible);
                string[] fitted = boxes();

                // The start values are shown on request; the switch button (hidden by the designer) shows them in the boxes and back.
                Click(dlg, "buttonShowUsedStartParameters");
                // The message lists the four start values captured before the fit, with their
                // units.
                Assert.Equal(string.Format("Used fit parameters:\nLower Asymptote: {0} nA\nUpper Asymptote: {1} nA\nEC50/IC50: {2} mM\nSlope: {3}\n", initial), h.Messages.Last());
                Button show = (Button)Member(dlg, "buttonShowInitialParameters");
                Assert.Equal("Initial Parameters", show.Text);
                // Each call toggles both the button text and the box contents between start and
                // fitted values.
                Invoke(dlg, "OnButtonShowInitialOrFittedParametersClick", show);
                Assert.Equal("Fitted Parameters", show.Text);
                Assert.Equal(initial, boxes());
                Invoke(dlg, "OnButtonShowInitialOrFittedParametersClick", show);
                Assert.Equal(fitted, boxes());

                // Text that does not parse is reported and the box gets its start value back.
                box(3).Text = "abc";
                // The check runs on leaving the box, so the leave handler is called directly.
                Invoke(dlg, "OnTextBoxParameterLeave", box(3));
                Assert.Equal("abc is not a valid input format for parameter EC50/IC50.", h.Messages.Last());
                // Box 3 is index 2 of the captured start values.
                Assert.Equal(initial[2], box(3).Text);

                // Four recordings of the series give too few points for four parameters.
                h.Select(n => n.SubItems.Count > 1 && new[] { "19", "20", "21", "22" }.Contains(n.SubItems[1].Text));
                Click(dlg, "buttonFit");
                Assert.Equal("The model can't be fitted to the given data! There are only 4 data points for 4 parameters of the model!", h.Messages.Last());
            }
        }

        /// <summary>Answers the export dialog: the path, the columns, Trace with voltage, ';' as separator.</summary>
        static Action<Form> Export(string path, bool results, params string[] columns)
        {
            return f => {
                ((DlgExportData)f).ExportFilePath = path;
                // Existing selections are cleared so that only the named columns move to the
                // export list.
                var available = (ListBox)Member(f, "listBoxAvailableColumns");
                available.ClearSelected();
                foreach (string c in columns) available.SetSelected(available.Items.IndexOf(c), true);
                Click(f, "buttonSelectColumn");
                ((CheckBox)Member(f, "checkBoxExportTrace")).Checked = results;
                ((CheckBox)Member(f, "checkBoxExportVoltage")).Checked = results;
                ((CheckBox)Member(f, "checkBoxExportResults")).Checked = results;
                ((RadioButton)Member(f, "radioButtonDefinedColumnSeparator")).Checked = true;
                Click(f, "buttonOK");
            };
        }

        [Fact]
        public void ExportWritesTableTracesCurvesAndFitsNextToTheFileAndOverwritesOnlyWhenAllowed()
        {
            // Recording 6 gets a far negative baseline: with baseline correction its extremum is the minimum (farthest from zero).
            // Recording 7 a large stored area: the export divides it by 10000 and keeps four significant digits.
            // Recording 6's ROI 1 loses its compound: its row has none, not ROI 0's.
            using (var h = Open("UPDATE CorrectionROIs SET BaselineAverage = -500000 WHERE RecordingID = 6; " +
                "UPDATE AnalysisROIs SET Area = 123456789 WHERE RecordingID = 7 AND RoiIndex = 0; DELETE FROM ROICompounds WHERE RecordingID = 6 AND RoiIndex = 1")) {
                // Recording 6's baseline of -500000 makes its corrected extremum the minimum. The
                // area 123456789 of recording 7 divided by 10000 is 12345.6789, which rounds to
                // four significant digits as 12350. Deleting ROI 1's compound of recording 6 makes
                // that row show N/A.
                ShowDoseResponse(h);
                Select(h, "A1 (6)", "A1 (7)");
                DoseResponsePlot dr = h.Get<DoseResponsePlot>("displayDoseResponsePlot");
                Click(dr, "buttonFitModelToData");
                Click(Member(dr, "fittingDialog"), "buttonFit");
                // Every output file is named from the chosen path's stem plus an underscore and a
                // suffix, so "run.txt" yields "run_Datatable.txt" and so on.
                string dir = Path.Combine(h.Folder, "out"), pre = Path.Combine(dir, "run_");
                Directory.CreateDirectory(dir);
                h.AnswerDialog = Export(Path.Combine(dir, "run.txt"), true, "Well", "ID", "ROI", "Minimum", "Area", "Comp. 1", "Extremum");
                h.Call("exportToolStripMenuItem_Click", null, EventArgs.Empty);

                // One summary message reports all six export parts.
                Assert.Equal("Export Summary:\n" + string.Concat(new[] { "Export Table", "Export Traces", "IV Curves", "Dose Response Curves", "Dose Response Curve Fits",
                    "Dose Response Curve Fit Samples" }.Select(x => x + ": Export successful\n")), h.Messages.Single());
                string[] table = File.ReadAllLines(pre + "Datatable.txt");
                // The IV protocol and IV curve ID columns come before the chosen columns.
                Assert.Equal("IV Prot.;IVCurveID;Well;ID;ROI;Minimum;Area;Comp. 1;Extremum", table[0]);
                // Six dose-response recordings with two ROIs each, seven IV recordings with one
                // row each, and the header: 20 lines.
                Assert.Equal(6 * 2 + 7 + 1, table.Length);
                string[] rec6 = table.First(l => l.Contains(";A1;6;0;")).Split(';');
                // Columns 5 and 8 are Minimum and Extremum.
                Assert.Equal(rec6[5], rec6[8]);
                Assert.Equal(new[] { "Acetylcholine", "N/A" }, table.Where(l => l.Contains(";A1;6;")).Select(l => l.Split(';')[7]));
                Assert.Matches("^IV -100 to 20 mV;1;A1;7;0;-?[0-9]+;12350;", table.First(l => l.Contains(";A1;7;")));

                string[] traces = File.ReadAllLines(pre + "Traces.txt");
                Assert.StartsWith("Time(ms)_RecordingID-1;J(nA)_RecordingID-1;U(mV)_RecordingID-1;", traces[0]);
                // The longest recordings, 12 s at 500 Hz, give 6000 sample rows plus the header.
                Assert.Equal(1 + 500 * 12, traces.Length);
                // At 500 Hz the second sample lies at 2 ms, printed with two decimals.
                Assert.StartsWith("2.00;", traces[2]);
                // Past the end of the shorter recordings, their cells are N/A: 21 cells, three
                // columns for each of seven recordings.
                Assert.EndsWith(";-60.0" + string.Concat(Enumerable.Repeat(";N/A", 21)), traces[1001]);

                string[] ivc = File.ReadAllLines(pre + "IVCurves.txt");
                Assert.Equal("U(mV)_FirstRecordingID-7;Imin(nA)_FirstRecordingID-7", ivc[0]);
                Assert.Equal(Recorder.SamplePlate.IVSteps.Select(v => v.ToString()), ivc.Skip(1).Select(l => l.Split(';')[0]));

                string[] drc = File.ReadAllLines(pre + "DoseResponseData.txt");
                Assert.Equal("C(mM)_A1-1-Min;Imin(nA)_A1-1-Min", drc[0]);
                // The concentrations are written in mM, without trailing zeros.
                Assert.Equal(new[] { "0.0001", "0.0003", "0.001", "0.003", "0.01", "0.03" }, drc.Skip(1).Select(l => l.Split(';')[0]));
                string[] fitPars = File.ReadAllLines(pre + "FitParameters.txt");
                Assert.Equal("Dose-Response-Curve-ID;Type-of-Fit;Lower Asymptote;Upper Asymptote;EC50/IC50;Slope", fitPars[0]);
                // Column 4 is EC50 for well A1, whose EC50 is 2 µM or 0.002 mM.
                Assert.Equal(0.002, double.Parse(fitPars[1].Split(';')[4]), 4);
                // The fit curve file holds a header plus the 50 computed samples.
                Assert.Equal(51, File.ReadAllLines(pre + "CalculatedFitCurve.txt").Length);

                string ini = new RoboTools.ConfigFileHelper("Roboocyte2+.ini", h.Form.ProductName).GetUserAppSettingsIniFileName();
                // The chosen export folder is remembered in the user's INI file.
                Assert.Contains("PathExportDirectory = " + dir, File.ReadAllText(ini));

                // Again, the table alone: the existing file is kept (the question is answered with No) and the summary says so.
                h.AnswerDialog = Export(Path.Combine(dir, "run.txt"), false, "ID");
                h.Call("exportToolStripMenuItem_Click", null, EventArgs.Empty);
                // Messages[1] is the overwrite question, because Messages[0] holds the first
                // export's summary.
                Assert.Equal("File " + pre + "Datatable.txt already exists. Do you want to overwrite the existing file?", h.Messages[1]);
                Assert.Equal("Export Summary:\nExport Table: No export file created\n", h.Messages[2]);
                Assert.Equal(table, File.ReadAllLines(pre + "Datatable.txt"));
            }
        }

        /// <summary>Answers the next modal form that opens while another answer is still running (the harness answers one at a time).</summary>
        static void AnswerNested(Action<Form> answer)
        {
            // Forms already open are remembered so that only the new modal form is answered.
            var open = Application.OpenForms.Cast<Form>().ToList();
            var t = new Timer { Interval = 50 };
            t.Tick += (s, e) => {
                // The timer polls every 50 ms until the nested modal form appears. It is disposed
                // before answering so the answer runs only once.
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal && !open.Contains(x));
                if (f == null) return;
                t.Dispose();
                answer(f);
            };
            t.Start();
        }

        [Fact]
        public void DirectoriesShowsThePathsSavesTheOwnPlateFolderAndOpeningAPlateStartsThere()
        {
            using (var h = new FormHarness()) {
                h.Start();
                string own = Path.Combine(h.Folder, "own");
                Directory.CreateDirectory(own);
                string[] shown = null;
                h.AnswerDialog = f => {
                    shown = new[] { "lblDBPathDisplay", "labelRoboocyte2PlatesDirectory", "labelRoboocyte2PlusPlatesDirectory" }.Select(n => ((Label)Member(f, n)).Text).ToArray();
                    // The folder picked with the folder button becomes the own plate folder.
                    ((DlgSetDirectories)f).labelRoboocyte2PlusPlatesDirectory.Text = own;
                    // The timer must be armed before the handler opens the nested box, because
                    // that call blocks until the box closes.
                    AnswerNested(b => b.Controls.OfType<Button>().Single(x => x.Text == "OK").PerformClick());
                    Invoke(f, "pictureBoxOpenFolderR2PlusPlates_Click");
                    ((RadioButton)Member(f, "rbUserDefinedDirectory")).Checked = true;
                    Click(f, "buttonOK");
                };
                h.Call("menuSettingsDirectories_Click", null, EventArgs.Empty);
                // The third label is empty before an own plate folder has been chosen.
                Assert.Equal(new[] { h.Database, h.Folder, "" }, shown);
                string ini = File.ReadAllText(new RoboTools.ConfigFileHelper("Roboocyte2+.ini", h.Form.ProductName).GetUserAppSettingsIniFileName());
                // Index 2 is the user-defined directory picked with the radio button.
                Assert.Contains("DefaultDirectoryIndex = 2", ini);
                Assert.Contains("Roboocyte2PlusPlatesDirectory = " + own, ini);

                // Closing the file dialog straight away is enough; only its start folder is
                // checked.
                h.AnswerDialog = f => f.Close();
                h.Call("OnMenuFileOpenPlateFromFileSystemClick", null, EventArgs.Empty);
                Assert.Equal(own, h.Get<OpenFileDialog>("openPlateFileDialog").InitialDirectory);
            }
        }

        [Fact]
        public void AboutShowsProductVersionAndTheDatabaseVersionOrNA()
        {
            foreach (bool withDatabase in new[] { true, false }) {
                using (var h = new FormHarness(withDatabase)) {
                    // As in a new process, no database is open before the start.
                    typeof(Robo2DB.Robo2DBManager).GetProperty("CurrentDatabase").SetValue(null, null);
                    h.Start();
                    string[] texts = null;
                    h.AnswerDialog = f => { texts = f.Controls.OfType<Label>().Select(l => l.Text).ToArray(); f.Close(); };
                    h.Call("menuHelpAbout_Click", null, EventArgs.Empty);
                    // Without a database the About box shows N/A instead of a database version.
                    Assert.Equal(new[] { h.Form.ProductName, "Version 2.0.0", "Database version " + (withDatabase ? "2.0.0" : "N/A") }, texts);
                }
            }
        }

        [Fact]
        public void ProgramTakesOnlyTheExactFlagsPAndD()
        {
            Type program = typeof(MainForm).Assembly.GetType("Roboocyte2Plus.Program");
            Func<string, bool> flag = n => (bool)program.GetField(n).GetValue(null);
            using (var h = new FormHarness()) {
                // The first set has only case or spelling variants of the flags, which must not
                // count. The second set contains the exact "-d" and "-p" among other arguments.
                foreach (var (args, on) in new[] { (new[] { "-P", "p", "-dp" }, false), (new[] { "x", "-d", "-p" }, true) }) {
                    bool? iniShown = null;
                    var t = new Timer { Interval = 100 };
                    // Main does not return while the main form is open. The timer waits for that
                    // form, checks whether the directories dialog shows the INI path label, and
                    // then closes the form so Main can return.
                    t.Tick += (s, e) => {
                        MainForm f = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                        if (f == null) return;
                        t.Dispose();
                        h.AnswerDialog = d => { iniShown = ((Label)Member(d, "lblIniFilePathDisplay")).Visible; d.Close(); };
                        Invoke(f, "menuSettingsDirectories_Click");
                        f.Close();
                    };
                    t.Start();
                    program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
                    Assert.Equal(on, flag("PowerUser"));
                    Assert.Equal(on, flag("BRANELORDebugMode"));
                    Assert.Equal(on, iniShown);
                }
                // The flags are static fields, so they are reset to keep later tests in their
                // default state.
                program.GetField("PowerUser").SetValue(null, false);
                program.GetField("BRANELORDebugMode").SetValue(null, false);
            }
        }
    }
}
