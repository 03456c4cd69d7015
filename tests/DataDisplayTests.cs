using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Iocomp.Instrumentation.Plotting;
using PropRobo2Analyzer;
using R2PlusResultProperties;
using Robo2DataDisplay;
using Robo2PlusGUI;
using Xunit;
using static Roboocyte2Plus.Tests.FormHarness;

namespace Roboocyte2Plus.Tests
{
    /// <summary>The plot panels of Robo2DataDisplay, through part 2's IV and dose-response plots and the main form.</summary>
    public class DataDisplayTests
    {
        static List<Tuple<double, double>> Points(params double[] xy)
        {
            return Enumerable.Range(0, xy.Length / 2).Select(i => Tuple.Create(xy[2 * i], xy[2 * i + 1])).ToList();
        }

        [Fact]
        public void IVPlotChannelsFitTheAxesAndStartOverAfterRemove()
        {
            IVPlot iv = new IVPlot(new PropertyGUIMode());
            Plot plot = PlotOf(iv);
            int first = iv.AddChannel();
            iv.AddPointList(first, Points(-80, -2, 0, 0.5, 40, 3));
            int second = iv.AddChannel();
            iv.AddPointList(second, Points(-100, -5, 20, 1));

            Assert.Equal(new[] { 0, 1 }, new[] { first, second });
            Assert.Equal(3, plot.Channels[first].Count);
            Assert.NotEqual(plot.Channels[0].Color, plot.Channels[1].Color);
            // X fits the points exactly, Y with 5 % of the range above and below.
            Assert.Equal(-100, plot.XAxes[0].Min, 6);
            Assert.Equal(40, plot.XAxes[0].Max, 6);
            Assert.Equal(-5.4, plot.YAxes[0].Min, 6);
            Assert.Equal(3.4, plot.YAxes[0].Max, 6);

            Color firstColor = plot.Channels[0].Color;
            iv.RemoveChannels();
            Assert.Equal(0, iv.AddChannel());
            Assert.Single(plot.Channels);
            Assert.Equal(firstColor, plot.Channels[0].Color);
        }

        [Fact]
        public void DoseResponsePlotLaysOutItsPlotAboveTheToolbar()
        {
            // The constructor must not resize the panel: DoseResponsePlot.OnSizeChanged needs its dialog.
            DoseResponsePlot dr = new DoseResponsePlot(new PropertyGUIMode(), new DoseResponseCurveCollection());
            dr.Size = new Size(800, 400);
            Plot plot = PlotOf(dr);
            ToolStrip strip = dr.Controls.OfType<ToolStrip>().Last();

            Assert.Equal(dr.DisplayRectangle.Width, plot.Width);
            Assert.Equal(strip.Top, plot.Bottom);
            Assert.True(plot.Height > 300);
        }

        static void Mouse(Plot plot, string method, int x, int y)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(plot, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        [Fact]
        public void DriftCursorsOfTheRecordingPlotKeepTheirIDsAndReportADrag()
        {
            using (var h = new FormHarness(withPlate: false))
            {
                h.Start();
                // A recording at 1 kHz with its drift cursors at samples 200 and 900 (0.2 s and 0.9 s).
                Type recInfoType = typeof(MainForm).Assembly.GetType("Roboocyte2Plus.SelectedRecInfo");
                Type roiFieldsType = typeof(MainForm).Assembly.GetType("Roboocyte2Plus.AllRoiFields");
                object recInfo = Activator.CreateInstance(recInfoType, true);
                object fields = recInfoType.GetProperty("RecordingInfoFields").GetValue(recInfo);
                fields.GetType().GetField("SampleRate").SetValue(fields, 1000);
                recInfoType.GetProperty("AllRoiFields").SetValue(recInfo, Activator.CreateInstance(roiFieldsType,
                    100, 300, new List<long> { 400 }, new List<long> { 800 }, 200, 900, 1));
                var display = h.Get<PanelIOCModeRecordingAnnotation>("displayRecording");
                var moved = new List<PanelIOC.LineCursorEventArgs>();
                display.EvtLineCursor += (s, e) => moved.Add(e);

                // Selecting again removes the cursors first; the IDs must come out the same.
                h.Call("ResetStandardROIs", recInfo);
                h.Call("ResetStandardROIs", recInfo);
                Assert.Equal(200000, display.GetLineCursorPos(AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID));
                Assert.Equal(900000, display.GetLineCursorPos(AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID));

                // Drag the right cursor to 3 s (the X axis shows ms).
                Plot plot = PlotOf(display);
                plot.XAxes[0].Min = 0;
                plot.XAxes[0].Span = 5000;
                int y = plot.DataArea.Top + 10;
                Mouse(plot, "OnMouseDown", (int)plot.XToPixel(900), y);
                Mouse(plot, "OnMouseMove", (int)plot.XToPixel(3000), y);
                Mouse(plot, "OnMouseUp", (int)plot.XToPixel(3000), y);

                Assert.Equal(AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, moved.Single().ID);
                // Within two pixels of 3 s.
                Assert.Equal(3000000, moved[0].X, 2 * 5000000.0 / plot.DataArea.Width);
                Assert.Equal(moved[0].X, display.GetLineCursorPos(AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID));
            }
        }
    }
}
