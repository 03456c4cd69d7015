using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;

namespace Robo2DataDisplay
{
    /// <summary>
    /// A panel holding an Iocomp plot and tool strips docked above or below it. The plot is a direct child that
    /// is not docked: it is placed on rectDisplay, the area the strips leave, whenever the panel's size changes,
    /// so a subclass may dock a control beside it and narrow it afterwards.
    /// </summary>
    public class PanelIOC : Panel
    {
        /// <summary>Raised after the user moved an ROI cursor: its ID and new edges in µs.</summary>
        public class ROICursorEventArgs : EventArgs
        {
            public int ID { get; }
            public long Left { get; }
            public long Right { get; }

            public ROICursorEventArgs(int id, long left, long right)
            {
                ID = id;
                Left = left;
                Right = right;
            }
        }

        /// <summary>Raised after the user moved a line cursor: its ID and new position in µs.</summary>
        public class LineCursorEventArgs : EventArgs
        {
            public int ID { get; }
            public long X { get; }

            public LineCursorEventArgs(int id, long x)
            {
                ID = id;
                X = x;
            }
        }

        protected Plot plot = new Plot();
        protected int xAxisID;
        protected int yAxisID;
        protected int viewID;
        /// <summary>Lock held while the settings are written to the plot.</summary>
        protected object setting = new object();
        /// <summary>Factors the data now on the plot was scaled with.</summary>
        protected double xAxisUnitFactor = 1;
        protected double yAxisUnitFactor = 1;
        /// <summary>The strips added by AddToolStrip, indexed by the id it returned.</summary>
        protected List<ToolStrip> toolStrip = new List<ToolStrip>();
        /// <summary>Trace id → channel; the id is also the channel's index in plot.Channels.</summary>
        protected Dictionary<int, PlotChannelBase> traces = new Dictionary<int, PlotChannelBase>();
        /// <summary>Marks drawn over the channels: a vertical line at x (plot units) with its text.</summary>
        protected List<KeyValuePair<double, string>> chAnnotations = new List<KeyValuePair<double, string>>();
        /// <summary>The area the plot gets: the client area less padding and tool strips.</summary>
        protected Rectangle rectDisplay;

        /// <summary>The plot's own tool strip (Iocomp's toolbar), shown through IocompToolStripVisible: its Zoom Box button.</summary>
        readonly ToolStrip plotToolStrip = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden, Visible = false };
        protected readonly ToolStripButton plotZoomBoxButton = new ToolStripButton("Zoom Box") { CheckOnClick = true, ToolTipText = "Drag a box in the plot to zoom into it" };
        bool iocompToolStripVisible;

        public PanelIOC()
        {
            plotZoomBoxButton.Click += (s, e) => plot.ToolBarAdapter.DoButtonClickZoomBox();
            plotToolStrip.Items.Add(plotZoomBoxButton);
            Controls.Add(plotToolStrip);
            Controls.Add(plot);
            plot.Paint += OnPlotPaint;
            LayoutPlot();
        }

        public string PlotAxisXLabel
        {
            set { plot.XAxes[xAxisID].TitleText = value; }
        }

        public string PlotAxisYLabel
        {
            set { plot.YAxes[yAxisID].TitleText = value; }
        }

        public bool IocompToolStripVisible
        {
            get { return iocompToolStripVisible; }
            set { iocompToolStripVisible = plotToolStrip.Visible = value; LayoutPlot(); }
        }

        /// <summary>Space between the panel's border and the plot and strips.</summary>
        public Padding PaddingControls
        {
            set
            {
                Padding = value;
                LayoutPlot();
            }
        }

        /// <summary>Stored only: ZoomToFitX and ZoomToFitY fit the axes to the data whatever its value.</summary>
        public bool LimitMinLower { get; set; } = true;

        /// <summary>Adds an empty strip docked at the top or bottom and returns its id.</summary>
        public int AddToolStrip(DockStyle dock, bool showGrip)
        {
            ToolStrip strip = new ToolStrip();
            strip.Dock = dock;
            strip.GripStyle = showGrip ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
            strip.SizeChanged += (s, e) => LayoutPlot();
            toolStrip.Add(strip);
            Controls.Add(strip);
            LayoutPlot();
            return toolStrip.Count - 1;
        }

        public void AddToolStripItem(int toolStripId, ToolStripItem item)
        {
            toolStrip[toolStripId].Items.Add(item);
        }

        public void InsertToolStripItem(int toolStripId, ToolStripItem item, int index)
        {
            toolStrip[toolStripId].Items.Insert(index, item);
        }

        /// <summary>Sets rectDisplay and puts the plot on it; the panel's own size is left alone.</summary>
        protected void LayoutPlot()
        {
            Rectangle r = DisplayRectangle;
            foreach (ToolStrip strip in toolStrip)
            {
                r.Height -= strip.Height;
                if (strip.Dock == DockStyle.Top)
                {
                    r.Y += strip.Height;
                }
            }
            if (iocompToolStripVisible)
            {
                r.Height -= plotToolStrip.Height;
            }
            r.Height = Math.Max(0, r.Height);
            rectDisplay = r;
            plot.Bounds = r;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            LayoutPlot();
            base.OnSizeChanged(e);
        }

        public void SetLabelVisible(bool visible)
        {
            plot.Labels[0].Visible = visible;
        }

        /// <summary>Does nothing: the plot's label is never editable.</summary>
        public void SetLabelEnabled(bool enabled)
        {
        }

        public void SetYAxisLeftUserCanEdit(bool userCanEdit)
        {
            plot.YAxes[yAxisID].UserCanEdit = userCanEdit;
        }

        /// <summary>Fits the X axis to the points of all traces.</summary>
        public virtual void ZoomToFitX()
        {
            Fit(plot.XAxes[xAxisID], true);
        }

        /// <summary>Fits the Y axis to the points of all traces, with a 5 % margin above and below.</summary>
        public virtual void ZoomToFitY()
        {
            Fit(plot.YAxes[yAxisID], false);
        }

        void Fit(PlotAxis axis, bool x)
        {
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (PlotChannelBase c in traces.Values)
            {
                if (c.Count > 0)
                {
                    min = Math.Min(min, x ? c.XMin : c.YMin);
                    max = Math.Max(max, x ? c.XMax : c.YMax);
                }
            }
            if (min > max)
            {
                return;
            }
            double margin = (min == max) ? 1 : (x ? 0 : 0.05 * (max - min));
            axis.Min = min - margin;
            axis.Span = max - min + 2 * margin;
        }

        /// <summary>Adds an XY trace and returns its id, which is also its index in plot.Channels.</summary>
        public int AddTraceXY(string name, Color color)
        {
            PlotChannelTraceXY trace = new PlotChannelTraceXY();
            trace.TitleText = name;
            trace.Color = color;
            int id = plot.Channels.Add(trace);
            traces[id] = trace;
            return id;
        }

        public PlotChannelTraceXY GetTraceXy(int id)
        {
            return (PlotChannelTraceXY)traces[id];
        }

        /// <summary>Removes all traces; the next AddTraceXY returns id 0 again.</summary>
        public void RemoveTraces()
        {
            plot.Channels.Clear();
            traces.Clear();
        }

        public void RemoveChAnnotations()
        {
            chAnnotations.Clear();
            plot.Invalidate();
        }

        public void RemoveAll()
        {
            RemoveTraces();
            RemoveChAnnotations();
        }

        void OnPlotPaint(object sender, PaintEventArgs e)
        {
            e.Graphics.SetClip(plot.DataArea);
            PaintOverlay(e.Graphics);
            e.Graphics.ResetClip();
        }

        /// <summary>Draws over the plot's data area, after the plot itself.</summary>
        protected virtual void PaintOverlay(Graphics g)
        {
            Rectangle r = plot.DataArea;
            using (Pen pen = new Pen(Color.DimGray))
            using (Brush brush = new SolidBrush(Color.DimGray))
            {
                pen.DashStyle = DashStyle.Dash;
                foreach (KeyValuePair<double, string> a in chAnnotations)
                {
                    float x = plot.XToPixel(a.Key);
                    g.DrawLine(pen, x, r.Top, x, r.Bottom);
                    g.DrawString(a.Value, plot.Font, brush, x + 2, r.Top + 2);
                }
            }
        }
    }
}
