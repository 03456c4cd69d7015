/*
 * Wraps a plot panel with a bottom toolbar for zooming, undoing a zoom, choosing which current
 * value is plotted, toggling zero guide lines and showing the plotting library's own edit toolbar.
 * Axis ranges live in a PropertyGUIMode object in user units. They are copied onto the plot
 * multiplied by a unit factor, either one value at a time through the XMin/XSpan/YMin/YSpan
 * setters or all at once by UpdateUI and XRange under the shared setting lock. The selected value
 * mode drives icons, tooltips and the Y axis label, and each change made through YValueMode
 * notifies listeners via EvtChangeCurrentValue. The constructor stores propGUI before Initialize
 * runs, because Initialize reads colours, unit factors and the scale type from it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Iocomp.Instrumentation.Plotting;
using R2PlusResultProperties;
using Robo2DataDisplay;

namespace Robo2PlusGUI
{
    /// <summary>
    /// Uses plot, xAxisID, yAxisID, viewID, setting, the unit factor fields and the toolstrip
    /// helpers, none of which are declared in this class, so they come from PanelIOC.
    /// </summary>
    public class CurvePlot : PanelIOC
    {
        /// <summary>
        /// Holds the persisted axis ranges, colours and labels in user units; every axis setter
        /// writes here first and then derives the plot value from it.
        /// </summary>
        protected PropertyGUIMode propGUI;

        #region For Value Mode
        /// <summary>
        /// Starts as Minimum in the constructor; change it through YValueMode so the toolbar, label
        /// and listeners follow.
        /// </summary>
        private ValueMode yValueMode;

        #region Zoom Undo
        /// <summary>
        /// Null while the zero guide lines are hidden; OnButtonHelpingCrossClick creates it or
        /// removes it.
        /// </summary>
        protected CurvePlot.HelpLineCross lineCross;

        /// <summary>
        /// Axis Min/Span captured in plot units, already multiplied by the unit factor, when a zoom
        /// box starts; OnButtonZoomUndoClick writes them straight back to the axes without touching
        /// propGUI.
        /// </summary>
        private double zoomBoxUndoXMin;
        private double zoomBoxUndoXSpan;
        private double zoomBoxUndoYMin;
        private double zoomBoxUndoYSpan;
        #endregion

        #region Tools in the Toolbar
        protected System.Windows.Forms.ToolStripButton buttonZoomBox;
        protected System.Windows.Forms.ToolStripButton buttonZoomUndo;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        protected System.Windows.Forms.ToolStripButton buttonChangeValueMode;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        protected System.Windows.Forms.ToolStripButton buttonHelpingCross;
        protected System.Windows.Forms.ToolStripButton buttonEditPlot;
        protected System.Windows.Forms.ToolStripButton buttonZoomToFitX;
        protected System.Windows.Forms.ToolStripButton buttonZoomToFitY;

        /// <summary>
        /// The drop-down and its five mode buttons are built by
        /// InitializeDropDownButtonsForValueMode, and every button click goes to one handler that
        /// tells them apart by reference.
        /// </summary>
        internal System.Windows.Forms.ToolStripDropDownButton dropDownButtonYValue;
        internal System.Windows.Forms.ToolStripDropDown dropDownYValue;
        internal System.Windows.Forms.ToolStripButton buttonImin;
        internal System.Windows.Forms.ToolStripButton buttonImax;
        internal System.Windows.Forms.ToolStripButton buttonAUC;
        internal System.Windows.Forms.ToolStripButton buttonIaverage;
        internal System.Windows.Forms.ToolStripButton buttonIextrem;
        #endregion

        /// <summary>
        /// propGUI must be assigned before Initialize, which reads its colours, unit factors and
        /// scale type.
        /// </summary>
        public CurvePlot(PropertyGUIMode propGUI)
        {
            this.propGUI = propGUI;

            yValueMode = ValueMode.Minimum;
            Initialize();
        }
        
        /// <summary>
        /// Assigning the same mode again still refreshes the toolbar and raises the event.
        /// </summary>
        public ValueMode YValueMode
        {
            get
            {
                return yValueMode;
            }
            set
            {
                // Raises EvtChangeCurrentValue when a handler is attached.
                yValueMode = value;

                // Update ToolBar entry
                dropDownButtonYValue.Image = yValueMode.GetIcon();
                dropDownButtonYValue.ToolTipText = yValueMode.GetDescription();
                buttonHelpingCross.ToolTipText = "Toggle lines for " + yValueMode.GetShortDescription() + " = 0 and U = 0";
                PlotAxisYLabel = yValueMode.GetLabelYAxis();
                if (EvtChangeCurrentValue != null)
                {
                    EvtChangeCurrentValue(this, new EventArgs());
                }
            }
        }

        public delegate void ChangeCurrentValueEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised by the YValueMode setter and by OnButtonChangeValueModeClick only after the field
        /// and toolbar are updated, so handlers can already read the new mode.
        /// </summary>
        public event ChangeCurrentValueEventHandler EvtChangeCurrentValue;

        #endregion

        #region Axis Properties

        #region X Axis
        /// <summary>
        /// X Axis minimum value
        /// </summary>
        public long XMin
        {
            get
            {
                // Returns the stored value in user units, not the scaled axis minimum.
                return propGUI.PlotAxisXMin;
            }
            set
            {
                propGUI.PlotAxisXMin = value;
                // The axis gets the value times the unit factor, e.g. XMin = 5 with
                // PlotAxisXUnitFactor 0.001 sets Min to 0.005. Unlike XRange, this does not
                // refresh xAxisUnitFactor.
                plot.XAxes[xAxisID].Min = propGUI.PlotAxisXMin * propGUI.PlotAxisXUnitFactor;
            }
        }
        /// <summary>
        /// X Axis span
        /// </summary>
        public long XSpan
        {
            get
            {
                return propGUI.PlotAxisXSpan;
            } 
            set
            {
                propGUI.PlotAxisXSpan = value;
                // Same rule as XMin: stored unscaled in propGUI, applied to the axis times the X
                // unit factor.
                plot.XAxes[xAxisID].Span = propGUI.PlotAxisXSpan * propGUI.PlotAxisXUnitFactor;
            }
        }
        /// <summary>
        /// Applies X Axis Min and Span from the GUI properties to the plot; the assigned value is not used.
        /// </summary>
        public string XRange
        {
            set
            {
                // Takes the same setting lock as UpdateUI, so the two never write the axes at the
                // same time.
                lock (setting)
                {
                    // min/span:
                    plot.XAxes[xAxisID].Min = propGUI.PlotAxisXMin * propGUI.PlotAxisXUnitFactor;
                    plot.XAxes[xAxisID].Span = propGUI.PlotAxisXSpan * propGUI.PlotAxisXUnitFactor;
                    // Records the factor this range was scaled with.
                    xAxisUnitFactor = propGUI.PlotAxisXUnitFactor;
                }
            }
        }
        #endregion

        #region Y Axis
        /// <summary>
        /// Y Axis minimum value
        /// </summary>
        public Double YMin
        {
            get
            {
                return propGUI.PlotAxisYMin;
            }
            set
            {
                propGUI.PlotAxisYMin = value;
                // Same scaling as the X setters, but the values are doubles, so fractional Y
                // limits keep their value.
                plot.YAxes[yAxisID].Min = propGUI.PlotAxisYMin * propGUI.PlotAxisYUnitFactor;
            }
        }
        /// <summary>
        /// Y Axis span
        /// </summary>
        public Double YSpan
        {
            get
            {
                return propGUI.PlotAxisYSpan;
            } 
            set
            {
                propGUI.PlotAxisYSpan = value;
                plot.YAxes[yAxisID].Span = propGUI.PlotAxisYSpan * propGUI.PlotAxisYUnitFactor;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// The five Show properties each compare yValueMode with one mode, so at most one of them
        /// is true at a time.
        /// </summary>
        public bool ShowMaximumCurrent
        {
            get
            {
                return yValueMode == ValueMode.Maximum;
            }
        }

        public bool ShowMinimumCurrent
        {
            get
            {
                return yValueMode == ValueMode.Minimum;
            }
        }

        public bool ShowAreaUnderTheCurve
        {
            get
            {
                return yValueMode == ValueMode.AreaUnderTheCurve;
            }
        }
        public bool ShowAverageCurrent
        {
            get
            {
                return yValueMode == ValueMode.Average;
            }
        }
        public bool ShowExtremalCurrent
        {
            get
            {
                return yValueMode == ValueMode.Extremum;
            }
        }

        /// <summary>
        /// Stays -1 until Initialize stores the ID returned by AddToolStrip; every toolbar item is
        /// added to that strip.
        /// </summary>
        protected int toolStripID = -1;

        #region Initialization of Plot Control
        void Initialize()
        {
            // The strip is docked at the bottom, which is why the value-mode drop-down opens
            // AboveRight.
            this.toolStripID = AddToolStrip(DockStyle.Bottom, false);

            // Zoom Box
            buttonZoomBox = new ToolStripButton();
            buttonZoomBox.ToolTipText = "Zoom Box";
            buttonZoomBox.Image = Robo2DataDisplay.Properties.Resources.IOToolBarZoomBox;
            buttonZoomBox.Click += OnButtonZoomBoxClick;
            this.AddToolStripItem(toolStripID, buttonZoomBox);

            // Undo Zoom
            buttonZoomUndo = new ToolStripButton();
            buttonZoomUndo.ToolTipText = "Undo Zoom";
            buttonZoomUndo.Image = Robo2DataDisplay.Properties.Resources.ToolbarResetAxis;
            buttonZoomUndo.Click += OnButtonZoomUndoClick;
            this.AddToolStripItem(toolStripID, buttonZoomUndo);

            // Separator for currents
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.AddToolStripItem(toolStripID, toolStripSeparator1);

            this.AddToolStripItem(toolStripID, InitializeDropDownButtonsForValueMode());
            // The setter is not run during construction, so the Y label for the starting mode is
            // set here directly.
            PlotAxisYLabel = yValueMode.GetLabelYAxis();

            // Separator for Helping Lines
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.AddToolStripItem(toolStripID, toolStripSeparator2);

            // Helping Cross
            buttonHelpingCross = new ToolStripButton();
            // Built from the mode's short description, the same text the YValueMode setter
            // rebuilds on every change.
            buttonHelpingCross.ToolTipText = "Toggle lines for " + yValueMode.GetShortDescription() + " = 0 and U = 0";
            buttonHelpingCross.Image = Robo2DataDisplay.Properties.Resources.IVPlot_ZeroGuidelines;
            buttonHelpingCross.Click += OnButtonHelpingCrossClick;
            this.AddToolStripItem(toolStripID, buttonHelpingCross);

            // Edit Plot
            buttonEditPlot = new ToolStripButton();
            buttonEditPlot.ToolTipText = "Edit Plot";
            buttonEditPlot.Image = Robo2DataDisplay.Properties.Resources.ToolbarShowHide;
            buttonEditPlot.Click += OnButtonEditPlot;
            this.AddToolStripItem(toolStripID, buttonEditPlot);

            // Zoom To Fit X
            buttonZoomToFitX = new ToolStripButton();
            buttonZoomToFitX.ToolTipText = "Zoom to Fit X Axis";
            buttonZoomToFitX.Image = Robo2DataDisplay.Properties.Resources.IOToolBarXAxisZoom;
            buttonZoomToFitX.Click += OnButtonZoomToFitXClick;
            // Placed by position instead of appended like the other buttons, so the fit buttons
            // sit near the start of the strip rather than after Edit Plot; Y follows at position
            // 3.
            this.InsertToolStripItem(toolStripID, buttonZoomToFitX, 2);

            // Zoom To Fit Y
            buttonZoomToFitY = new ToolStripButton();
            buttonZoomToFitY.ToolTipText = "Zoom to Fit Y Axis";
            buttonZoomToFitY.Image = Robo2DataDisplay.Properties.Resources.IOToolBarYAxisZoom;
            buttonZoomToFitY.Click += OnButtonZoomToFitYClick;
            this.InsertToolStripItem(toolStripID, buttonZoomToFitY, 3);

            // initialize control:
            BackColor = propGUI.ViewBackColor;
            // The cached factors are taken from propGUI now; UpdateUI and XRange refresh them
            // later.
            xAxisUnitFactor = propGUI.PlotAxisXUnitFactor;
            yAxisUnitFactor = propGUI.PlotAxisYUnitFactor;
            plot.BackColor = this.BackColor;
            plot.UpdateFrameRate = 5;

            // X Axis:
            plot.XAxes[xAxisID].Visible = true;
            // The X axis is locked against user editing, while the Y axis below allows it.
            plot.XAxes[xAxisID].UserCanEdit = false;
            plot.XAxes[xAxisID].ScaleDisplay.TextFormatting.PrecisionStyle = Iocomp.Types.PrecisionStyle.Decimals;
            plot.XAxes[xAxisID].Title.Visible = true;
            plot.XAxes[xAxisID].Tracking.Enabled = false;
            plot.XAxes[xAxisID].Tracking.Style = Iocomp.Types.PlotTrackingStyle.Vertical;
            plot.XAxes[xAxisID].Title.MarginOuter = 0;
            // Only the X axis takes its scale type from propGUI; the Y axis keeps the plot's
            // default.
            plot.XAxes[xAxisID].ScaleType = TranslateScaleTypeSelectors(propGUI.PlotAxisXScaleType);

            // Y Axis:
            plot.YAxes[yAxisID].Visible = true;
            plot.YAxes[yAxisID].UserCanEdit = true;
            plot.YAxes[yAxisID].ScaleDisplay.TextFormatting.PrecisionStyle = Iocomp.Types.PrecisionStyle.Decimals;
            plot.YAxes[yAxisID].Title.Visible = true;
            plot.YAxes[yAxisID].Tracking.Enabled = false;
            plot.YAxes[yAxisID].Title.MarginOuter = 0;
            plot.YAxes[yAxisID].Title.MarginSpacing = 0;
        }

        // Helper Methodes

        #region public
        public void SetToolBarButtonHelpingCrossVisible(bool visible)
        {
            buttonHelpingCross.Visible = visible;
        }
        #endregion

        #region protected
        /// <summary>
        /// Builds the mode drop-down once, in the order Minimum, Maximum, AreaUnderTheCurve,
        /// Average, Extremum, with all five buttons sharing one click handler.
        /// </summary>
        private ToolStripDropDownButton InitializeDropDownButtonsForValueMode()
        {
            dropDownButtonYValue = new ToolStripDropDownButton();
            dropDownYValue = new ToolStripDropDown();

            dropDownButtonYValue.Image = yValueMode.GetIcon();
            dropDownButtonYValue.ToolTipText = yValueMode.GetShortDescription();
            dropDownButtonYValue.DropDown = dropDownYValue;
            dropDownButtonYValue.DropDownDirection = ToolStripDropDownDirection.AboveRight;
            dropDownButtonYValue.ShowDropDownArrow = true;

            buttonImin = new ToolStripButton();
            buttonImin.Image = ValueMode.Minimum.GetIcon();
            buttonImin.Text = ValueMode.Minimum.GetDescription();
            buttonImin.Click += new System.EventHandler(this.OnDropDownButtonValueChangedModeClick);

            buttonImax = new ToolStripButton();
            buttonImax.Image = ValueMode.Maximum.GetIcon();
            buttonImax.Text = ValueMode.Maximum.GetDescription();
            buttonImax.Click += new System.EventHandler(this.OnDropDownButtonValueChangedModeClick);

            buttonAUC = new ToolStripButton();
            buttonAUC.Image = ValueMode.AreaUnderTheCurve.GetIcon();
            buttonAUC.Text = ValueMode.AreaUnderTheCurve.GetDescription();
            buttonAUC.Click += new System.EventHandler(this.OnDropDownButtonValueChangedModeClick);

            buttonIaverage = new ToolStripButton();
            buttonIaverage.Image = ValueMode.Average.GetIcon();
            buttonIaverage.Text = ValueMode.Average.GetDescription();
            buttonIaverage.Click += new System.EventHandler(this.OnDropDownButtonValueChangedModeClick);

            buttonIextrem = new ToolStripButton();
            buttonIextrem.Image = ValueMode.Extremum.GetIcon();
            buttonIextrem.Text = ValueMode.Extremum.GetDescription();
            buttonIextrem.Click += new System.EventHandler(this.OnDropDownButtonValueChangedModeClick);
            dropDownYValue.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { buttonImin, buttonImax, buttonAUC, buttonIaverage, buttonIextrem });

            return dropDownButtonYValue;
        }

        /// <summary>
        /// Maps the clicked item to its mode and assigns it through YValueMode, so icon, tooltips,
        /// label and event all update. A sender that matches none of the five buttons changes
        /// nothing, and one that is not a ToolStripButton makes the cast throw.
        /// </summary>
        protected void OnDropDownButtonValueChangedModeClick(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            if (button == buttonImin)
            {
                YValueMode = ValueMode.Minimum;
            }
            else if (button == buttonImax)
            {
                YValueMode = ValueMode.Maximum;
            }
            else if (button == buttonAUC)
            {
                YValueMode = ValueMode.AreaUnderTheCurve;
            }
            else if (button == buttonIaverage)
            {
                YValueMode = ValueMode.Average;
            }
            else if (button == buttonIextrem)
            {
                YValueMode = ValueMode.Extremum;
            }
        }

        /// <summary>
        /// Only ScaleTypeLog becomes Log10; every other value falls back to Linear.
        /// </summary>
        protected Iocomp.Types.ScaleType TranslateScaleTypeSelectors(Robo2DataDisplay.PropertyGUI.ScaleType scaleType)
        {
            switch (scaleType)
            {
                case PropertyGUI.ScaleType.ScaleTypeLog:
                    return Iocomp.Types.ScaleType.Log10;
                default:
                    return Iocomp.Types.ScaleType.Linear;
            }
        }

        /// <summary>
        /// Does nothing while the zoom box is already checked, so a second click cannot overwrite
        /// the saved range with an already zoomed one.
        /// </summary>
        protected void OnButtonZoomBoxClick(object sender, EventArgs e)
        {
            if (!buttonZoomBox.Checked)
            {
                buttonZoomBox.Checked = true;

                zoomBoxUndoXMin = plot.XAxes[xAxisID].Min;
                zoomBoxUndoXSpan = plot.XAxes[xAxisID].Span;
                zoomBoxUndoYMin = plot.YAxes[yAxisID].Min;
                zoomBoxUndoYSpan = plot.YAxes[yAxisID].Span;
                // Hands over to the plotting library's zoom box action only after the range has
                // been saved.
                plot.ToolBarAdapter.DoButtonClickZoomBox();
            }
        }

        /// <summary>
        /// Acts only while the zoom box is checked: it restores the saved range and then calls the
        /// same library zoom box action as when zooming began. The check also keeps the undo
        /// fields, still zero before any zoom, from being applied.
        /// </summary>
        protected void OnButtonZoomUndoClick(object sender, EventArgs e)
        {
            if (buttonZoomBox.Checked)
            {
                buttonZoomBox.Checked = false;
                plot.XAxes[xAxisID].Min = zoomBoxUndoXMin;
                plot.XAxes[xAxisID].Span = zoomBoxUndoXSpan;
                plot.YAxes[yAxisID].Min = zoomBoxUndoYMin;
                plot.YAxes[yAxisID].Span = zoomBoxUndoYSpan;
                plot.ToolBarAdapter.DoButtonClickZoomBox();
            }
        }

        /// <summary>
        /// Cycles Maximum → Minimum → AreaUnderTheCurve → Maximum through GetNextMode, and only
        /// when a listener is attached; Average or Extremum move to Maximum.
        /// </summary>
        protected void OnButtonChangeValueModeClick(object sender, EventArgs e)
        {
            if (EvtChangeCurrentValue != null)
            {
                yValueMode = yValueMode.GetNextMode();

                buttonChangeValueMode.Image = yValueMode.GetIcon();
                buttonChangeValueMode.ToolTipText = yValueMode.GetDescription();
                buttonHelpingCross.ToolTipText = "Toggle lines for " + yValueMode.GetShortDescription() + " = 0 and U = 0";
                PlotAxisYLabel = yValueMode.GetLabelYAxis();
                EvtChangeCurrentValue(this, new EventArgs());
            }
        }

        /// <summary>
        /// Toggles the guide lines: the first click creates a HelpLineCross, and the next one
        /// removes its lines from the plot and clears the field.
        /// </summary>
        protected void OnButtonHelpingCrossClick(object sender, EventArgs e)
        {
            if (lineCross == null)
            {
                lineCross = new HelpLineCross(plot);
            }
            else
            {
                lineCross.RemoveFromPlot();
                lineCross = null;
            }
        }

        private void OnButtonZoomToFitXClick(object sender, EventArgs e)
        {
            ZoomToFitX();
        }

        private void OnButtonZoomToFitYClick(object sender, EventArgs e)
        {
            ZoomToFitY();
        }

        /// <summary>
        /// Toggle if plot can be edited or not. (Make Iocomp Tooolstrip visible or invisible)
        /// </summary>
        /// <param name="sender">The control that send the message</param>
        /// <param name="e">Arguments</param>
        protected virtual void OnButtonEditPlot(object sender, EventArgs e)
        {
            // The edit button's check state mirrors whether the library's own toolstrip is shown.
            if (buttonEditPlot.CheckState == CheckState.Unchecked)
            {
                buttonEditPlot.CheckState = System.Windows.Forms.CheckState.Checked;
                IocompToolStripVisible = true;
            }
            else
            {
                buttonEditPlot.CheckState = System.Windows.Forms.CheckState.Unchecked;
                IocompToolStripVisible = false;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// UpdateUI from propGUI to plot control
        /// </summary>
        public void UpdateUI()
        {
            // Holds the setting lock so XRange cannot write the axes in the middle of this
            // refresh.
            lock (setting)
            {
                PaddingControls = propGUI.ViewPadding;
                plot.BeginUpdate();

                plot.BackColor = propGUI.ViewBackColor;
                plot.DefaultGridLineColor = propGUI.PlotGridLineColor;
                plot.DataViews[viewID].FillInside.Brush.SolidColor = propGUI.PlotBackColor;

                // X Axis
                plot.XAxes[xAxisID].Tracking.RestoreValuesOnResume = false;
                plot.XAxes[xAxisID].TitleText = propGUI.PlotAxisXLabel;                             // TitleText
                plot.XAxes[xAxisID].Color = propGUI.PlotAxisXColor;
                // Range
                plot.XAxes[xAxisID].Min = propGUI.PlotAxisXMin * propGUI.PlotAxisXUnitFactor;
                plot.XAxes[xAxisID].Span = propGUI.PlotAxisXSpan * propGUI.PlotAxisXUnitFactor;
                plot.XAxes[xAxisID].Title.MarginSpacing = propGUI.PlotAxisXTitleMarginSpacing;      // Distance between Title and Border

                // Y Axis
                plot.YAxes[yAxisID].Tracking.RestoreValuesOnResume = false;
                plot.YAxes[yAxisID].TitleText = propGUI.PlotAxisYLabel;                             // TitleText
                plot.YAxes[yAxisID].Color = propGUI.PlotAxisYColor;
                // Range
                plot.YAxes[yAxisID].Min = propGUI.PlotAxisYMin * propGUI.PlotAxisYUnitFactor;
                plot.YAxes[yAxisID].Span = propGUI.PlotAxisYSpan * propGUI.PlotAxisYUnitFactor;

                plot.Labels[0].ForeColor = propGUI.PlotLabelColor;

                plot.EndUpdate();
                // The cached factors are refreshed after EndUpdate but still inside the lock.
                xAxisUnitFactor = propGUI.PlotAxisXUnitFactor;
                yAxisUnitFactor = propGUI.PlotAxisYUnitFactor;
            }
        }

        #region Embedded  Class HelpLines
        /// <summary>
        /// Draws two dashed black annotation lines through zero: one along y = 0 across the X range
        /// and one along x = 0 across the Y range.
        /// </summary>
        protected class HelpLineCross
        {
            Iocomp.Instrumentation.Plotting.Plot plot;
            Iocomp.Classes.PlotAnnotationLine xLine;
            Iocomp.Classes.PlotAnnotationLine yLine;

            /// <summary>
            /// Reads from xLine only; the setters keep both lines in step, so the value holds for
            /// each.
            /// </summary>
            private System.Drawing.Color LineColor
            {
                get
                {
                    return xLine.Pen.Color;
                }
                set
                {
                    xLine.Pen.Color = value;
                    yLine.Pen.Color = value;
                }
            }

            private Iocomp.Types.PlotPenStyle LineStyle
            {
                get
                {
                    return xLine.Pen.Style;
                }
                set
                {
                    xLine.Pen.Style = value;
                    yLine.Pen.Style = value;
                }
            }

            private double LineThickness
            {
                get
                {
                    return xLine.Pen.Thickness;
                }
                set
                {
                    xLine.Pen.Thickness = value;
                    yLine.Pen.Thickness = value;
                }
            }

            /// <summary>
            /// The lines are created and added before styling, because the style setters
            /// dereference xLine and yLine.
            /// </summary>
            public HelpLineCross(Iocomp.Instrumentation.Plotting.Plot plot)
            {
                this.plot = plot;

                // create and add:
                CreateAndAdd();

                LineColor = Color.Black;
                LineStyle = Iocomp.Types.PlotPenStyle.Dash;
                LineThickness = 1.5;
            }

            // is a one shot nothing fancy
            private void CreateAndAdd()
            {
                xLine = new Iocomp.Classes.PlotAnnotationLine();

                xLine.Point1X = plot.XAxes[0].Min;                    // axis minimum
                xLine.Point1Y = 0;
                xLine.Point2X = plot.XAxes[0].Max;                    // axis maximum
                xLine.Point2Y = 0;
                xLine.Visible = true;

                yLine = new Iocomp.Classes.PlotAnnotationLine();

                yLine.Point1X = 0;
                yLine.Point1Y = plot.YAxes[0].Min;
                yLine.Point2X = 0;
                yLine.Point2Y = plot.YAxes[0].Max;
                yLine.Visible = true;

                plot.Annotations.Add(xLine);
                plot.Annotations.Add(yLine);
            }

            // make lines follow the axes if they are shifted
            public void Update()
            {
                xLine.Point1X = plot.XAxes[0].Min;                    // visible minimum
                xLine.Point2X = plot.XAxes[0].Max;                    // visible maximum

                yLine.Point1Y = plot.YAxes[0].Min;
                yLine.Point2Y = plot.YAxes[0].Max;
            }

            /// <summary>
            /// Removes only the annotations; the owner then drops its reference, so a new
            /// HelpLineCross is needed to show the lines again.
            /// </summary>
            public void RemoveFromPlot()
            {
                plot.Annotations.Remove(xLine);
                plot.Annotations.Remove(yLine);
            }
        }
        #endregion
    }
}
