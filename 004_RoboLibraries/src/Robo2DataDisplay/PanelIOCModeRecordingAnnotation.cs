/*
 * Keeps ROI and line cursors in two dictionaries keyed by ID, changes them through the public
 * methods or by mouse drags on the plot, and draws them in PaintOverlay on top of the base
 * overlay. A drag runs through the three plot mouse handlers in order. MouseDown picks the cursor
 * under the pointer with Hit and stores it in dragged and draggingRight. MouseMove turns the
 * pointer's pixel into a raw time, clamps it and moves that edge. MouseUp clears dragged, puts an
 * ROI's edges in order and raises the event. Every change calls plot.Invalidate so that the
 * overlay is painted again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PropRobo2Analyzer;

namespace Robo2DataDisplay
{
    /// <summary>
    /// The recording panel with cursors the user drags with the mouse: ROI cursors (two vertical lines with a
    /// shaded band between them) and line cursors. Positions are raw times in µs. When a drag ends the panel
    /// raises EvtROICursor or EvtLineCursor with the cursor's ID and new position. It also shows valve marks and
    /// the plot title.
    /// </summary>
    public class PanelIOCModeRecordingAnnotation : PanelIOCModeRecording
    {
        /// <summary>
        /// One cursor of either kind. A line cursor keeps Left and Right equal, so drawing and
        /// hit-testing treat it as an ROI of zero width.
        /// </summary>
        class CursorLines
        {
            public int ID;
            public bool IsROI;
            public Color Color;
            /// <summary>
            /// Raw times in µs. ToPixel multiplies them by xAxisUnitFactor before mapping them to
            /// pixels.
            /// </summary>
            public double Left;
            public double Right;
            public bool Visible;
        }

        /// <summary>Pixels from a line within which the mouse grabs it.</summary>
        const int GrabDistance = 4;

        readonly Dictionary<int, CursorLines> roiCursors = new Dictionary<int, CursorLines>();
        readonly Dictionary<int, CursorLines> lineCursors = new Dictionary<int, CursorLines>();
        /// <summary>
        /// The cursor being dragged. It is set on mouse down, cleared on mouse up and null when no
        /// drag is running; draggingRight says whether its Right edge is the one that moves.
        /// </summary>
        CursorLines dragged;
        bool draggingRight;

        /// <summary>
        /// The four bounds act only while dragging. They clamp the new position to 0, or to
        /// DataLength when DataLength is positive. Positions set through the public methods are not
        /// clamped.
        /// </summary>
        public bool RoiCursorsLeftBoundedToZero { get; set; }
        public bool RoiCursorsRightBoundedToMax { get; set; }
        public bool LineCursorsLeftBoundedToZero { get; set; }
        public bool LineCursorsRightBoundedToMax { get; set; }

        public event EventHandler<ROICursorEventArgs> EvtROICursor;
        public event EventHandler<LineCursorEventArgs> EvtLineCursor;

        public PanelIOCModeRecordingAnnotation(PropertyGUIMode propGUI)
            : base(propGUI)
        {
            plot.MouseDown += OnPlotMouseDown;
            plot.MouseMove += OnPlotMouseMove;
            plot.MouseUp += OnPlotMouseUp;
        }

        public void SetLabelTitle(string title)
        {
            plot.Labels[0].Text = title;
        }

        /// <summary>Marks a valve switch at a time in display units with "V" and the valve number.</summary>
        public void AddValveAnnotation(int time, int valveNumber)
        {
            // The valve number is used as given, so valve 3 is labelled "V3".
            chAnnotations.Add(new KeyValuePair<double, string>(time, "V" + valveNumber));
            plot.Invalidate();
        }

        public void RemoveValveAnnotations()
        {
            RemoveChAnnotations();
        }

        public void AddROICursor(int id, Color color, long left, long right, bool visible)
        {
            // The indexer assignment replaces any cursor with the same ID instead of throwing, so
            // adding an ID again resets its position, colour and visibility.
            roiCursors[id] = new CursorLines { ID = id, IsROI = true, Color = color, Left = left, Right = right, Visible = visible };
            plot.Invalidate();
        }

        public void RemoveROICursor(int id)
        {
            roiCursors.Remove(id);
            plot.Invalidate();
        }

        public void SetROICursor(int id, double left, double right)
        {
            CursorLines c;
            // An unknown ID is ignored without error; the line-cursor setter and Show do the same.
            if (roiCursors.TryGetValue(id, out c))
            {
                c.Left = left;
                c.Right = right;
                plot.Invalidate();
            }
        }

        public void ShowROICursor(int id, bool visible)
        {
            Show(roiCursors, id, visible);
        }

        /// <summary>
        /// Adds a line cursor and returns its ID: the first free one of the drift cursors' IDs
        /// (AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, then _RIGHT_ID), after them the next unused number.
        /// </summary>
        public int AddLineCursor(Color color, long x, bool visible)
        {
            // Example: with no cursors, the first call gets LEFT_ID and the second RIGHT_ID. A
            // third call finds RIGHT_ID taken and counts up from it to the first free number.
            int id = AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID;
            if (lineCursors.ContainsKey(id))
            {
                id = AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID;
            }
            while (lineCursors.ContainsKey(id))
            {
                id++;
            }
            lineCursors[id] = new CursorLines { ID = id, Color = color, Left = x, Right = x, Visible = visible };
            plot.Invalidate();
            return id;
        }

        public void RemoveLineCursor(int id)
        {
            lineCursors.Remove(id);
            plot.Invalidate();
        }

        public void SetLineCursor(int id, double x)
        {
            CursorLines c;
            if (lineCursors.TryGetValue(id, out c))
            {
                // Both edges move together so that the cursor stays a single line.
                c.Left = c.Right = x;
                plot.Invalidate();
            }
        }

        public void ShowLineCursor(int id, bool visible)
        {
            Show(lineCursors, id, visible);
        }

        public double GetLineCursorPos(int id)
        {
            // Throws KeyNotFoundException for an unknown ID, unlike the setters, which ignore it.
            return lineCursors[id].Left;
        }

        void Show(Dictionary<int, CursorLines> cursors, int id, bool visible)
        {
            CursorLines c;
            if (cursors.TryGetValue(id, out c))
            {
                c.Visible = visible;
                plot.Invalidate();
            }
        }

        float ToPixel(double time)
        {
            // Multiplying raw µs by xAxisUnitFactor gives the axis value. Example: with a factor
            // of 0.001, 2500 µs is drawn at axis value 2.5.
            return plot.XToPixel(time * xAxisUnitFactor);
        }

        /// <summary>The visible cursor with a line near the pixel column, and whether that line is its right one.</summary>
        CursorLines Hit(int px, out bool right)
        {
            right = false;
            // Line cursors are tested before ROI cursors, so where both lie within GrabDistance
            // the line cursor is grabbed. Within one cursor, the Left edge wins over the Right.
            foreach (Dictionary<int, CursorLines> cursors in new[] { lineCursors, roiCursors })
            {
                foreach (CursorLines c in cursors.Values)
                {
                    // A line cursor has Left equal to Right, so it is always found here, with
                    // right false.
                    if (c.Visible && Math.Abs(ToPixel(c.Left) - px) <= GrabDistance)
                    {
                        return c;
                    }
                    if (c.Visible && Math.Abs(ToPixel(c.Right) - px) <= GrabDistance)
                    {
                        right = true;
                        return c;
                    }
                }
            }
            return null;
        }

        void OnPlotMouseDown(object sender, MouseEventArgs e)
        {
            // A press with another button, in zoom box mode or outside the data area starts no
            // drag.
            if (e.Button == MouseButtons.Left && !plot.ZoomBoxMode && plot.DataArea.Contains(e.Location))
            {
                dragged = Hit(e.X, out draggingRight);
            }
        }

        void OnPlotMouseMove(object sender, MouseEventArgs e)
        {
            bool right;
            if (dragged == null)
            {
                if (!plot.ZoomBoxMode)
                {
                    // Without a drag, the pointer shows a split cursor only over a line that can
                    // be grabbed. In zoom box mode the pointer is left alone.
                    plot.Cursor = Hit(e.X, out right) != null ? Cursors.VSplit : Cursors.Default;
                }
                return;
            }
            // The pixel becomes an axis value, is divided back to raw µs and is rounded to a whole
            // µs. Example: a factor of 0.001 and an axis value of 2.5004 give 2500.
            double x = Math.Round(plot.PixelToX(e.X) / xAxisUnitFactor);
            if (dragged.IsROI ? RoiCursorsLeftBoundedToZero : LineCursorsLeftBoundedToZero)
            {
                x = Math.Max(0, x);
            }
            // A DataLength of 0 or less turns the right bound off.
            if ((dragged.IsROI ? RoiCursorsRightBoundedToMax : LineCursorsRightBoundedToMax) && DataLength > 0)
            {
                x = Math.Min(DataLength, x);
            }
            // An ROI's edges may cross during a drag; OnPlotMouseUp puts them back in order.
            if (draggingRight)
            {
                dragged.Right = x;
            }
            else
            {
                dragged.Left = x;
                if (!dragged.IsROI)
                {
                    dragged.Right = x;
                }
            }
            plot.Invalidate();
        }

        /// <summary>Ends a drag: an ROI's edges are put in order, then the cursor's event is raised.</summary>
        void OnPlotMouseUp(object sender, MouseEventArgs e)
        {
            CursorLines c = dragged;
            if (c == null)
            {
                return;
            }
            // Cleared before the events are raised, so a handler that calls back into the panel
            // sees no drag running.
            dragged = null;
            if (c.IsROI)
            {
                // Example: Left 900 and Right 300 become Left 300 and Right 900.
                double left = Math.Min(c.Left, c.Right);
                c.Right = Math.Max(c.Left, c.Right);
                c.Left = left;
                if (EvtROICursor != null)
                {
                    // The cast to long truncates any fraction. Only an edge that was set through
                    // SetROICursor and not dragged can have one.
                    EvtROICursor(this, new ROICursorEventArgs(c.ID, (long)c.Left, (long)c.Right));
                }
            }
            else
            {
                if (EvtLineCursor != null)
                {
                    EvtLineCursor(this, new LineCursorEventArgs(c.ID, (long)c.Left));
                }
            }
        }

        protected override void PaintOverlay(Graphics g)
        {
            base.PaintOverlay(g);
            Rectangle r = plot.DataArea;
            // ROI cursors are painted first, so line cursors lie on top of them.
            foreach (Dictionary<int, CursorLines> cursors in new[] { roiCursors, lineCursors })
            {
                foreach (CursorLines c in cursors.Values)
                {
                    if (!c.Visible)
                    {
                        continue;
                    }
                    float left = ToPixel(c.Left);
                    float right = ToPixel(c.Right);
                    // An alpha of 40 out of 255 makes the band a light tint of the cursor colour.
                    // For a line cursor the band has zero width, so only the line shows.
                    using (Brush band = new SolidBrush(Color.FromArgb(40, c.Color)))
                    using (Pen pen = new Pen(c.Color, 2))
                    {
                        // Min and Abs keep the band drawable while an ROI's edges are crossed
                        // during a drag.
                        g.FillRectangle(band, Math.Min(left, right), r.Top, Math.Abs(right - left), r.Height);
                        g.DrawLine(pen, left, r.Top, left, r.Bottom);
                        g.DrawLine(pen, right, r.Top, right, r.Bottom);
                    }
                }
            }
        }
    }
}
