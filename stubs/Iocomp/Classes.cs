// Stand-in for the commercial Iocomp plotting library (Iocomp.Classes): axes, channels, annotations and their parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Iocomp.Types;

namespace Iocomp.Classes
{
    /// <summary>Base of every plot part. Each change bumps Version; a Plot repaints when it sees a new one.</summary>
    public abstract class PlotObject
    {
        internal static int Version;
        protected void Changed() { Version++; }
        protected void Set<T>(ref T field, T value) { field = value; Version++; }
    }

    /// <summary>Indexable, enumerable list of plot parts.</summary>
    public class PlotCollection<T> : PlotObject, IEnumerable<T>
    {
        readonly List<T> items = new List<T>();
        public T this[int index] { get { return items[index]; } }
        public int Count { get { return items.Count; } }
        public int Add(T item) { items.Add(item); Changed(); return items.Count - 1; }
        public void Remove(T item) { items.Remove(item); Changed(); }
        public void Clear() { items.Clear(); Changed(); }
        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public class PlotPen : PlotObject
    {
        Color color = Color.Black; PlotPenStyle style; double thickness = 1;
        public Color Color { get { return color; } set { Set(ref color, value); } }
        public PlotPenStyle Style { get { return style; } set { Set(ref style, value); } }
        public double Thickness { get { return thickness; } set { Set(ref thickness, value); } }
    }

    public class PlotAxisTitle : PlotObject
    {
        bool visible = true;
        public bool Visible { get { return visible; } set { Set(ref visible, value); } }
        public double MarginOuter { get; set; }
        public double MarginSpacing { get; set; }
    }

    public class PlotAxisTracking
    {
        public bool Enabled { get; set; }
        public PlotTrackingStyle Style { get; set; }
        public bool RestoreValuesOnResume { get; set; }
    }

    public class PlotTextFormatting { public PrecisionStyle PrecisionStyle { get; set; } }
    public class PlotScaleDisplay { public PlotTextFormatting TextFormatting { get; } = new PlotTextFormatting(); }

    /// <summary>An X or Y axis showing Min..Min+Span, linear or log10.</summary>
    public class PlotAxis : PlotObject
    {
        double min, span = 100; ScaleType scaleType; bool visible = true; string titleText = ""; Color color = Color.Black;
        public double Min { get { return min; } set { Set(ref min, value); } }
        public double Span { get { return span; } set { Set(ref span, value); } }
        public double Max { get { return min + span; } }
        public ScaleType ScaleType { get { return scaleType; } set { Set(ref scaleType, value); } }
        public bool Visible { get { return visible; } set { Set(ref visible, value); } }
        public string TitleText { get { return titleText; } set { Set(ref titleText, value); } }
        public Color Color { get { return color; } set { Set(ref color, value); } }
        public bool UserCanEdit { get; set; }
        public PlotAxisTitle Title { get; } = new PlotAxisTitle();
        public PlotAxisTracking Tracking { get; } = new PlotAxisTracking();
        public PlotScaleDisplay ScaleDisplay { get; } = new PlotScaleDisplay();

        internal bool IsLog { get { return scaleType == ScaleType.Log10; } }

        /// <summary>Drawn range in scale units (log10 of the values on a log axis); a log axis with Min &lt;= 0 shows three decades below Max.</summary>
        internal void Range(out double lo, out double hi)
        {
            lo = min; hi = Max;
            if (IsLog)
            {
                hi = hi > 0 ? Math.Log10(hi) : 1;
                lo = min > 0 ? Math.Log10(min) : hi - 3;
            }
            if (hi == lo) { hi = lo + 1; }
        }

        /// <summary>A value in scale units: its log10 on a log axis (NaN if not positive).</summary>
        internal double Scale(double v) { return !IsLog ? v : v > 0 ? Math.Log10(v) : double.NaN; }

        /// <summary>Position of a value on the axis, 0 at Min and 1 at Max.</summary>
        internal double Fraction(double v)
        {
            Range(out double lo, out double hi);
            return (Scale(v) - lo) / (hi - lo);
        }

        internal double Value(double fraction)
        {
            Range(out double lo, out double hi);
            double v = lo + fraction * (hi - lo);
            return IsLog ? Math.Pow(10, v) : v;
        }
    }

    public class PlotBrush : PlotObject
    {
        Color solidColor = Color.White;
        public Color SolidColor { get { return solidColor; } set { Set(ref solidColor, value); } }
    }
    public class PlotFill { public PlotBrush Brush { get; } = new PlotBrush(); }
    public class PlotDataView { public PlotFill FillInside { get; } = new PlotFill(); }

    /// <summary>Title text shown above the data area.</summary>
    public class PlotLabel : PlotObject
    {
        string text = ""; Color foreColor = Color.Black; bool visible = true;
        public string Text { get { return text; } set { Set(ref text, value); } }
        public Color ForeColor { get { return foreColor; } set { Set(ref foreColor, value); } }
        public bool Visible { get { return visible; } set { Set(ref visible, value); } }
    }

    public class PlotMarkers : PlotObject
    {
        bool visible; PlotMarkerStyle style; int size = 3;
        public bool Visible { get { return visible; } set { Set(ref visible, value); } }
        public PlotMarkerStyle Style { get { return style; } set { Set(ref style, value); } }
        public int Size { get { return size; } set { Set(ref size, value); } }
    }

    public class PlotTrace : PlotObject
    {
        bool visible = true;
        public bool Visible { get { return visible; } set { Set(ref visible, value); } }
    }

    /// <summary>A channel of (x, y) points drawn against the first X and Y axis.</summary>
    public class PlotChannelBase : PlotObject
    {
        internal readonly List<double> X = new List<double>(), Y = new List<double>();
        Color color = Color.Blue; bool visible = true;
        public Color Color { get { return color; } set { Set(ref color, value); } }
        public bool Visible { get { return visible; } set { Set(ref visible, value); } }
        public string TitleText { get; set; }
        public int Count { get { return X.Count; } }
        /// <summary>Extremes of the points; an empty channel gives double.MaxValue as minimum and double.MinValue as maximum.</summary>
        public double XMin { get; private set; } = double.MaxValue;
        public double XMax { get; private set; } = double.MinValue;
        public double YMin { get; private set; } = double.MaxValue;
        public double YMax { get; private set; } = double.MinValue;

        public int AddXY(double x, double y)
        {
            lock (X)
            {
                X.Add(x); Y.Add(y);
                if (x < XMin) { XMin = x; }
                if (x > XMax) { XMax = x; }
                if (y < YMin) { YMin = y; }
                if (y > YMax) { YMax = y; }
            }
            Changed();
            return X.Count - 1;
        }

        public void Clear()
        {
            lock (X)
            {
                X.Clear(); Y.Clear();
                XMin = YMin = double.MaxValue;
                XMax = YMax = double.MinValue;
            }
            Changed();
        }
    }

    public class PlotChannelTraceXY : PlotChannelBase
    {
        public PlotMarkers Markers { get; } = new PlotMarkers();
        public PlotTrace Trace { get; } = new PlotTrace();
    }

    /// <summary>A straight line between two points in data coordinates of the first X and Y axis.</summary>
    public class PlotAnnotationLine : PlotObject
    {
        double x1, y1, x2, y2; bool visible = true;
        public double Point1X { get { return x1; } set { Set(ref x1, value); } }
        public double Point1Y { get { return y1; } set { Set(ref y1, value); } }
        public double Point2X { get { return x2; } set { Set(ref x2, value); } }
        public double Point2Y { get { return y2; } set { Set(ref y2, value); } }
        public bool Visible { get { return visible; } set { Set(ref visible, value); } }
        public PlotPen Pen { get; } = new PlotPen();
    }
}
