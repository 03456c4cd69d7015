using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Iocomp.Instrumentation.Plotting;
using Robo2DataDisplay;
using Robo2PlusGUI;
using Xunit;
using static Roboocyte2Plus.Tests.FormHarness;

namespace Roboocyte2Plus.Tests
{
    /// <summary>The plot panel of Robo2DataDisplay through part 2's IV plot.</summary>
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

            // A value mode picked while no handler listens changes the mode and its axis label.
            ((System.Windows.Forms.ToolStripButton)Member(iv, "buttonImax")).PerformClick();
            Assert.Equal(ValueMode.Maximum.GetLabelYAxis(), plot.YAxes[0].TitleText);
        }
    }
}
