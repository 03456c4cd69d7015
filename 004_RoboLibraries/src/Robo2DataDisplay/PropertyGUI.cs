using System.Drawing;
using System.Windows.Forms;

namespace Robo2DataDisplay
{
    /// <summary>
    /// Settings shared by the plot panels: the axis scale types and the trace colours handed out in turn.
    /// </summary>
    public class PropertyGUI
    {
        /// <summary>Logarithmic is another name for ScaleTypeLog.</summary>
        public enum ScaleType { ScaleTypeLinear, ScaleTypeLog, Logarithmic = ScaleTypeLog }

        static readonly Color[] traceColors = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Magenta,
            Color.DarkCyan, Color.Brown, Color.Purple, Color.Olive, Color.Black };
        int usedColors;

        /// <summary>The next colour of the list; after the last one it starts again from the first.</summary>
        public Color GetNextUnusedColor()
        {
            return traceColors[usedColors++ % traceColors.Length];
        }

        public void ResetUsedColor()
        {
            usedColors = 0;
        }
    }

    /// <summary>
    /// Axis and view settings of one plot panel. Ranges are in the caller's raw units; the plot shows them
    /// multiplied by the unit factors.
    /// </summary>
    public class PropertyGUIMode : PropertyGUI
    {
        public string PlotAxisXLabel { get; set; } = "";
        public long PlotAxisXMin { get; set; }
        public long PlotAxisXSpan { get; set; } = 100;
        public double PlotAxisXUnitFactor { get; set; } = 1;
        public double PlotAxisXTitleMarginSpacing { get; set; }
        public ScaleType PlotAxisXScaleType { get; set; } = ScaleType.ScaleTypeLinear;
        public Color PlotAxisXColor { get; set; } = Color.Black;
        public string PlotAxisYLabel { get; set; } = "";
        public double PlotAxisYMin { get; set; } = -10;
        public double PlotAxisYSpan { get; set; } = 20;
        public double PlotAxisYUnitFactor { get; set; } = 1;
        public Color PlotAxisYColor { get; set; } = Color.Black;
        public string PlotAxisY2Label { get; set; } = "";
        public double PlotAxisY2UnitFactor { get; set; } = 1;
        public Color ViewBackColor { get; set; } = Color.White;
        public Padding ViewPadding { get; set; } = new Padding(2);
        public Color PlotGridLineColor { get; set; } = Color.LightGray;
        public Color PlotBackColor { get; set; } = Color.White;
        public Color PlotLabelColor { get; set; } = Color.Black;
    }
}
