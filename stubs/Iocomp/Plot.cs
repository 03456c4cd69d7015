// Stand-in for the commercial Iocomp plotting library (Iocomp.Instrumentation.Plotting.Plot): a real GDI+ plot control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Types;

namespace Iocomp.Classes
{
    /// <summary>The plot's toolbar actions.</summary>
    public class PlotToolBarAdapter
    {
        readonly Iocomp.Instrumentation.Plotting.Plot plot;
        internal PlotToolBarAdapter(Iocomp.Instrumentation.Plotting.Plot plot) { this.plot = plot; }
        /// <summary>Toggles the zoom-box mode: while it is on, a left-button drag in the data area zooms both axes to the box.</summary>
        public void DoButtonClickZoomBox() { plot.ToggleZoomBox(); }
    }
}

namespace Iocomp.Instrumentation.Plotting
{
    /// <summary>
    /// Plot of XY channels against XAxes[0]/YAxes[0], with grid, annotation lines and a label on top.
    /// Changes to any plot part repaint the plot at most UpdateFrameRate times a second, never inside BeginUpdate/EndUpdate.
    /// Handlers of Paint draw on top; XToPixel/PixelToX/YToPixel/PixelToY and DataArea map between data and client pixels.
    /// </summary>
    public class Plot : Control
    {
        readonly Timer timer = new Timer { Interval = 33 };
        int updates, seen = -1, frameRate = 30;
        bool zoomBox;
        Point? dragStart;
        Point dragEnd;
        Color gridColor = Color.Gray;
        Bitmap image;

        public PlotCollection<PlotAxis> XAxes { get; } = new PlotCollection<PlotAxis>();
        public PlotCollection<PlotAxis> YAxes { get; } = new PlotCollection<PlotAxis>();
        public PlotCollection<PlotChannelBase> Channels { get; } = new PlotCollection<PlotChannelBase>();
        public PlotCollection<PlotDataView> DataViews { get; } = new PlotCollection<PlotDataView>();
        public PlotCollection<PlotLabel> Labels { get; } = new PlotCollection<PlotLabel>();
        public PlotCollection<PlotAnnotationLine> Annotations { get; } = new PlotCollection<PlotAnnotationLine>();
        public PlotToolBarAdapter ToolBarAdapter { get; }
        public Color DefaultGridLineColor { get { return gridColor; } set { gridColor = value; PlotObject.Version++; } }
        public int UpdateFrameRate { get { return frameRate; } set { frameRate = value; timer.Interval = 1000 / Math.Max(1, value); } }
        public bool ZoomBoxMode { get { return zoomBox; } }

        public Plot()
        {
            XAxes.Add(new PlotAxis());
            YAxes.Add(new PlotAxis());
            DataViews.Add(new PlotDataView());
            Labels.Add(new PlotLabel());
            ToolBarAdapter = new PlotToolBarAdapter(this);
            BackColor = Color.White;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            timer.Tick += (s, e) => { if (updates == 0 && seen != PlotObject.Version) { Invalidate(); } };
            timer.Start();
        }

        public void BeginUpdate() { updates++; }
        public void EndUpdate() { if (--updates <= 0) { updates = 0; Invalidate(); } }

        internal void ToggleZoomBox()
        {
            zoomBox = !zoomBox;
            dragStart = null;
            Cursor = zoomBox ? Cursors.Cross : Cursors.Default;
            Invalidate();
        }

        /// <summary>The data area in client pixels (inside the axes).</summary>
        public Rectangle DataArea
        {
            get
            {
                int fh = Font.Height, left = 6, top = fh / 2 + 2, bottom = 6;
                PlotAxis x = XAxes[0], y = YAxes[0];
                if (Labels[0].Visible && Labels[0].Text != "") { top = 2 * fh; }
                if (x.Visible) { bottom += 8 + fh + (x.Title.Visible && x.TitleText != "" ? fh + 4 : 0); }
                if (y.Visible)
                {
                    int w = 0;
                    foreach (string s in Ticks(y, Height - top - bottom, 3 * fh).Values) { w = Math.Max(w, TextRenderer.MeasureText(s, Font).Width); }
                    left += 8 + w + (y.Title.Visible && y.TitleText != "" ? fh + 4 : 0);
                }
                return new Rectangle(left, top, Math.Max(1, Width - left - 3 * fh), Math.Max(1, Height - top - bottom));
            }
        }

        public float XToPixel(double x) { return Px(DataArea, x); }
        public float YToPixel(double y) { return Py(DataArea, y); }
        public double PixelToX(float px) { Rectangle r = DataArea; return XAxes[0].Value((px - r.Left) / r.Width); }
        public double PixelToY(float py) { Rectangle r = DataArea; return YAxes[0].Value((r.Bottom - py) / r.Height); }

        float Px(Rectangle r, double x) { return Clamp(r.Left + XAxes[0].Fraction(x) * r.Width); }
        float Py(Rectangle r, double y) { return Clamp(r.Bottom - YAxes[0].Fraction(y) * r.Height); }
        static float Clamp(double p) { return double.IsNaN(p) ? float.NaN : (float)Math.Max(-1e5, Math.Min(1e5, p)); }

        /// <summary>Tick values and their labels: decades (with 2 and 5 on short ranges) on a log axis, 1-2-5 steps on a linear one.</summary>
        static SortedList<double, string> Ticks(PlotAxis a, int pixels, int spacing)
        {
            var ticks = new SortedList<double, string>();
            a.Range(out double lo, out double hi);
            if (hi < lo || double.IsInfinity(hi - lo) || double.IsNaN(hi - lo)) { return ticks; }
            if (a.IsLog)
            {
                double every = Math.Ceiling((hi - lo) / Math.Max(1, pixels / spacing));
                for (double d = Math.Floor(lo); d <= hi && ticks.Count < 50; d += every)
                {
                    foreach (int m in hi - lo < 2 ? new[] { 1, 2, 5 } : new[] { 1 })
                    {
                        double v = d + Math.Log10(m);
                        if (v >= lo - 1e-9 && v <= hi + 1e-9) { ticks[Math.Pow(10, v)] = Math.Pow(10, v).ToString("G4"); }
                    }
                }
                return ticks;
            }
            double raw = (hi - lo) / Math.Max(1, pixels / spacing), p = Math.Pow(10, Math.Floor(Math.Log10(raw))), m1 = raw / p;
            double step = (m1 < 1.5 ? 1 : m1 < 3.5 ? 2 : m1 < 7.5 ? 5 : 10) * p;
            string fmt = "F" + Math.Max(0, -(int)Math.Floor(Math.Log10(step) + 1e-9));
            for (double k = Math.Ceiling(lo / step - 1e-9); k * step <= hi + step * 1e-9 && ticks.Count < 50; k++)
            {
                ticks[k * step] = (k * step + 0.0).ToString(fmt);
            }
            return ticks;
        }

        /// <summary>
        /// Shows the plot from a bitmap that is drawn again only after a plot part has changed, so handlers of Paint that draw
        /// overlays (cursors) repaint fast.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (image == null || image.Size != ClientSize || seen != PlotObject.Version)
            {
                seen = PlotObject.Version;
                image?.Dispose();
                image = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
                using (Graphics g = Graphics.FromImage(image)) { Render(g); }
            }
            e.Graphics.DrawImageUnscaled(image, 0, 0);
            if (dragStart != null)
            {
                using (var pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dash }) { e.Graphics.DrawRectangle(pen, ZoomRect()); }
            }
            base.OnPaint(e);
        }

        protected override void OnBackColorChanged(EventArgs e) { PlotObject.Version++; base.OnBackColorChanged(e); }
        protected override void OnFontChanged(EventArgs e) { PlotObject.Version++; base.OnFontChanged(e); }

        void Render(Graphics g)
        {
            g.Clear(BackColor);
            Rectangle r = DataArea;
            PlotAxis ax = XAxes[0], ay = YAxes[0];
            int fh = Font.Height;
            using (var b = new SolidBrush(DataViews[0].FillInside.Brush.SolidColor)) { g.FillRectangle(b, r); }
            var xt = Ticks(ax, r.Width, 6 * fh);
            var yt = Ticks(ay, r.Height, 3 * fh);
            using (var grid = new Pen(gridColor) { DashStyle = DashStyle.Dot })
            {
                foreach (double t in xt.Keys) { float x = Px(r, t); g.DrawLine(grid, x, r.Top, x, r.Bottom); }
                foreach (double t in yt.Keys) { float y = Py(r, t); g.DrawLine(grid, r.Left, y, r.Right, y); }
            }
            var center = new StringFormat { Alignment = StringAlignment.Center };
            var right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
            if (ax.Visible)
            {
                using (var pen = new Pen(ax.Color))
                using (var br = new SolidBrush(ax.Color))
                {
                    g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
                    foreach (var t in xt)
                    {
                        float x = Px(r, t.Key);
                        g.DrawLine(pen, x, r.Bottom, x, r.Bottom + 4);
                        g.DrawString(t.Value, Font, br, x, r.Bottom + 5, center);
                    }
                    if (ax.Title.Visible) { g.DrawString(ax.TitleText, Font, br, r.Left + r.Width / 2f, r.Bottom + 9 + fh, center); }
                }
            }
            if (ay.Visible)
            {
                using (var pen = new Pen(ay.Color))
                using (var br = new SolidBrush(ay.Color))
                {
                    g.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                    foreach (var t in yt)
                    {
                        float y = Py(r, t.Key);
                        g.DrawLine(pen, r.Left - 4, y, r.Left, y);
                        g.DrawString(t.Value, Font, br, r.Left - 5, y, right);
                    }
                    if (ay.Title.Visible)
                    {
                        GraphicsState state = g.Save();
                        g.TranslateTransform(4, r.Top + r.Height / 2f);
                        g.RotateTransform(-90);
                        g.DrawString(ay.TitleText, Font, br, 0, 0, center);
                        g.Restore(state);
                    }
                }
            }
            PlotLabel label = Labels[0];
            if (label.Visible && label.Text != "")
            {
                using (var br = new SolidBrush(label.ForeColor)) { g.DrawString(label.Text, Font, br, r.Left + r.Width / 2f, fh / 3f, center); }
            }

            g.SetClip(r);
            foreach (PlotChannelBase c in Channels)
            {
                if (c.Visible) { DrawChannel(g, r, c); }
            }
            foreach (PlotAnnotationLine a in Annotations)
            {
                if (!a.Visible) { continue; }
                using (var pen = new Pen(a.Pen.Color, (float)a.Pen.Thickness) { DashStyle = a.Pen.Style == PlotPenStyle.Dash ? DashStyle.Dash : DashStyle.Solid })
                {
                    float x1 = Px(r, a.Point1X), y1 = Py(r, a.Point1Y);
                    float x2 = Px(r, a.Point2X), y2 = Py(r, a.Point2Y);
                    if (!float.IsNaN(x1 + y1 + x2 + y2)) { g.DrawLine(pen, x1, y1, x2, y2); }
                }
            }
        }

        /// <summary>Draws the points as a line (broken where a point cannot be shown) and/or as markers.</summary>
        void DrawChannel(Graphics g, Rectangle r, PlotChannelBase c)
        {
            var tr = c as PlotChannelTraceXY;
            bool line = tr == null || tr.Trace.Visible, marks = tr != null && tr.Markers.Visible;
            PlotAxis ax = XAxes[0], ay = YAxes[0];
            ax.Range(out double xlo, out double xhi);
            ay.Range(out double ylo, out double yhi);
            double kx = r.Width / (xhi - xlo), ky = r.Height / (yhi - ylo);
            // Long channels are thinned: the points of one pixel column collapse to first, lowest, highest and last.
            bool thin = c.Count > 4 * r.Width;
            var runs = new List<List<PointF>> { new List<PointF>() };
            int col = int.MinValue;
            PointF first = default, low = default, high = default, last = default;
            void Flush()
            {
                if (col != int.MinValue) { runs[runs.Count - 1].AddRange(new[] { first, low, high, last }); }
                col = int.MinValue;
            }
            lock (c.X)
            {
                for (int i = 0; i < c.X.Count; i++)
                {
                    var p = new PointF(Clamp(r.Left + (ax.Scale(c.X[i]) - xlo) * kx), Clamp(r.Bottom - (ay.Scale(c.Y[i]) - ylo) * ky));
                    if (float.IsNaN(p.X + p.Y)) { Flush(); runs.Add(new List<PointF>()); }
                    else if (!thin) { runs[runs.Count - 1].Add(p); }
                    else if ((int)p.X == col)
                    {
                        if (p.Y < low.Y) { low = p; }
                        if (p.Y > high.Y) { high = p; }
                        last = p;
                    }
                    else { Flush(); col = (int)p.X; first = low = high = last = p; }
                }
                Flush();
            }
            using (var pen = new Pen(c.Color))
            using (var br = new SolidBrush(c.Color))
            {
                foreach (List<PointF> run in runs)
                {
                    if (line && run.Count > 1) { g.DrawLines(pen, run.ToArray()); }
                    if (!marks) { continue; }
                    float s = tr.Markers.Size;
                    foreach (PointF p in run)
                    {
                        if (tr.Markers.Style == PlotMarkerStyle.Diamond)
                        {
                            g.FillPolygon(br, new[] { new PointF(p.X - s, p.Y), new PointF(p.X, p.Y - s), new PointF(p.X + s, p.Y), new PointF(p.X, p.Y + s) });
                        }
                        else { g.FillEllipse(br, p.X - s, p.Y - s, 2 * s, 2 * s); }
                    }
                }
            }
        }

        Rectangle ZoomRect()
        {
            Point a = dragStart.Value;
            return Rectangle.Intersect(DataArea, Rectangle.FromLTRB(Math.Min(a.X, dragEnd.X), Math.Min(a.Y, dragEnd.Y),
                Math.Max(a.X, dragEnd.X), Math.Max(a.Y, dragEnd.Y)));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (zoomBox && e.Button == MouseButtons.Left && DataArea.Contains(e.Location)) { dragStart = dragEnd = e.Location; }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (dragStart != null) { dragEnd = e.Location; Invalidate(); }
            base.OnMouseMove(e);
        }

        /// <summary>Ends a zoom-box drag: both axes take the dragged range (a click without a drag changes nothing).</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (dragStart != null)
            {
                dragEnd = e.Location;
                Rectangle z = ZoomRect();
                dragStart = null;
                if (z.Width > 3 && z.Height > 3)
                {
                    double x0 = PixelToX(z.Left), x1 = PixelToX(z.Right), y0 = PixelToY(z.Bottom), y1 = PixelToY(z.Top);
                    XAxes[0].Min = x0; XAxes[0].Span = x1 - x0;
                    YAxes[0].Min = y0; YAxes[0].Span = y1 - y0;
                }
                Invalidate();
            }
            base.OnMouseUp(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { timer.Dispose(); image?.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
