using Iocomp.Classes;

using Iocomp.Instrumentation.Plotting;
using Iocomp.Types;
using System;
using System.Windows.Forms;
using Robo2DataDisplay;
using System.Drawing;           // for color
using System.Collections.Generic;
using Robo2Analyzer;
using System.Linq;
using R2PlusResultProperties;
using System.Diagnostics;

namespace Robo2PlusGUI
{
    /// <summary>
    /// Plot + controls to display a collection of Dose Response Curves
    /// - plot supports dynamically generated Y-axis span
    ///  
    /// </summary>    
    public class DoseResponsePlot : CurvePlot
    {
        // Number of intervals into which the fitted curve is broken
        // higher number => more intervals => fitted curve more closely appproximates the regression curve
        // usually 50 or 100 is sufficiently close (unless magnifying at a previously unseen scale)
        private const int countOfFitSamples = 50;

        // Data members
        // ------------------------
        /// <summary>
        /// Response Recording -> Corresponding DoseResponseCurve
        /// The Recording is one of the Data Points in the DoseResponseCurve
        /// </summary>
        DoseResponseCurveCollection drcBackingStore;
        /// <summary>
        /// Plot-side view of the curves, holding their channel ids. It is shared with the fitting
        /// dialog.
        /// </summary>
        DoseResponseCurvePlotCollection doseResponseCurveCollection;
        

        DoseResponseFittingDialog fittingDialog;

        /// <summary>
        /// Never assigned in Initialize, so it starts as OnlyDataPoints.
        /// </summary>
        DisplayMode displayMode;

        ToolStripButton buttonSwitchDisplayMode;
        ToolStripButton buttonFitModelToData;

        public DoseResponseCurveCollection DRCurvesBackingStore
        {
            get { return this.drcBackingStore; }
        }

        public DoseResponsePlot(PropertyGUIMode propGUI, DoseResponseCurveCollection drBackingStore)
            :base(propGUI)
        {
            doseResponseCurveCollection = new DoseResponseCurvePlotCollection();
            this.drcBackingStore = drBackingStore;
            
            Initialize();
        }

        private void Initialize()
        {
            this.fittingDialog = null;

            int toolStripID = this.toolStripID;
            // ++++++++
            int iToolStripItemIndex = toolStrip[toolStripID].Items.IndexOf(toolStripSeparator1) + 1;
            //---------------------------

            buttonSwitchDisplayMode = new ToolStripButton();
            buttonSwitchDisplayMode.ToolTipText = this.displayMode.GetDescription();
            buttonSwitchDisplayMode.Image = (Image)this.displayMode.GetIcon();
            buttonSwitchDisplayMode.Click += new EventHandler(OnButtonSwitchDisplayModeOnClick);

            // ++++++++
            this.toolStrip[toolStripID].Items.Insert(iToolStripItemIndex, this.buttonSwitchDisplayMode);
            // ++++++++

            // ++++++++
            this.toolStripSeparator1 = new ToolStripSeparator();
            // The field is replaced by a new separator. The old one stays where it is, and the fit
            // button goes after the new one at the end of the strip.
            AddToolStripItem(toolStripID, this.toolStripSeparator1);
           
            this.buttonFitModelToData = new ToolStripButton();
            this.buttonFitModelToData.ToolTipText = "Try to fit a Logistic Curve to the Data Points";
            this.buttonFitModelToData.Image = Robo2PlusGUI.Properties.Resources.DRPlot_FitSettings;
            this.buttonFitModelToData.Click += new EventHandler(OnButtonFitModelToData);
            AddToolStripItem(toolStripID, this.buttonFitModelToData);
            // +++++++++

            List<Control> removedControls = new List<Control>();
            // The controls are copied out first because the collection is cleared and rebuilt
            // below.
            foreach (Control c in base.Controls)
            {
                removedControls.Add(c);
            }

            this.fittingDialog = new DoseResponseFittingDialog(doseResponseCurveCollection, this.drcBackingStore);
            this.fittingDialog.Visible = false;
            this.fittingDialog.DRCFitConverged += new EventHandler<DRCModelFitConvergedEventArgs>(OnFittingDialogDRCFitConverged);
            this.fittingDialog.EvtClearTrace += new Action<DRCModelFitConvergedEventArgs>(this.FittingDialogEvtClearTrace);
            this.fittingDialog.Dock = DockStyle.Right;

            base.Controls.Clear();
           
            foreach (var c in removedControls)
            {
                // The control order decides docking. The dialog is inserted just ahead of the
                // plot, and all other controls keep their relative order.
                if (c is Plot)        // just add the fittingDialog the before plot
                {
                    base.Controls.Add(fittingDialog);
                    base.Controls.Add(c);
                }
                else
                {
                    base.Controls.Add(c);
                }
            }

            UpdateUI();        
        }

        // if attribute not visible (ex. Fit trace), makes the attribute visible
        // if attribute not needed (ex. Trace Markers (data points), Fit markers)
        // sets the attribute to visible = false
        // sizing etc. not handled here
        private void SetAttributesAccordingToCurrentDisplayMode (PlotDRCurve drc)
        {
            // A channel id below zero means the channel was never created, so it is skipped.
            if (drc.ChannelID >= 0)
            {
                PlotChannelTraceXY traceChannel = GetTraceXy(drc.ChannelID);
                // Data markers stay on in every mode; only the connecting line varies.
                traceChannel.Markers.Visible = true;
                if (this.displayMode == DisplayMode.DataPointsWithTrace)
                {
                    traceChannel.Trace.Visible = true;
                }
                else
                {
                    traceChannel.Trace.Visible = false;
                } 
            }
            if (drc.FittedChannelID >= 0)
            {
                PlotChannelTraceXY fittedChannel = GetTraceXy(drc.FittedChannelID);
                // The fit channel is only hidden outside DataPointsWithFit, so switching back
                // needs no refit.
                if (this.displayMode == DisplayMode.DataPointsWithFit)
                {
                    fittedChannel.Trace.Visible = true;
                }
                else
                {
                    fittedChannel.Trace.Visible = false;
                }
            }
        }

        private void SetDisplayModeTo(DisplayMode dispMode)
        {
            this.displayMode = dispMode;
            buttonSwitchDisplayMode.ToolTipText = this.displayMode.GetDescription();
            buttonSwitchDisplayMode.Image = (Image)this.displayMode.GetIcon();
            // The button is updated first, then every curve is restyled to the new mode.
            foreach (PlotDRCurve drc in doseResponseCurveCollection)
            {
                SetAttributesAccordingToCurrentDisplayMode(drc);
            }
        }

        private void OnButtonSwitchDisplayModeOnClick(object sender, EventArgs e)
        {
            SetDisplayModeTo(this.displayMode.GetNextMode());
        }     

        protected override void OnButtonEditPlot(object sender, EventArgs e)
        {
            base.OnButtonEditPlot(sender, e);

            // since the dialog may have changed colors etc. past relevant calculations would be bogus
            OnSizeChanged(new EventArgs());
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // ++++++++
            base.OnSizeChanged(e); // have to let the base resizing take effect first
            // ++++++++
            // resize panel to shrink plot to be left of fittingDialog, if visible
            this.SizePanel();
        }

        private void SizePanel()
        {
            base.SuspendLayout();
            if (this.fittingDialog.Visible)
            {
                // The plot shrinks by the dialog width plus a 10 pixel margin: a display 800 wide
                // with a dialog 250 wide gives 540. Hiding the dialog does not restore the width
                // here.
                this.plot.Width = this.rectDisplay.Width - 10 - this.fittingDialog.Width;
            }
            base.ResumeLayout();
        }

        public override void ZoomToFitX()
        {
            // Starts at the opposite extremes so the first channel replaces both values.
            double xMin = Double.MaxValue;
            double xMax = Double.MinValue;
            bool containsX = true;

            foreach (KeyValuePair<int, PlotChannelBase> c in traces)
            {
                // Empty channels, such as a cleared fit trace, add no range.
                if (c.Value.Count == 0)
                {
                    continue;
                }
                containsX = false;
                double yMin = c.Value.XMin;
                if (yMin < xMin)
                {
                    xMin = yMin;
                }
                double yMax = c.Value.XMax;
                if (yMax > xMax)
                {
                    xMax = yMax;
                }
            }

            if (!containsX)
            {
                ScaleType scaleType = plot.XAxes[this.xAxisID].ScaleType;   // x-axis type: log/lin
                if (scaleType == ScaleType.Log10)
                {
                    if (xMin == xMax)
                    {
                        // A single x value on a log axis widens by half a decade each side, rounded
                        // out to whole decades. For 50, log10 is 1.699, so lower = floor(1.199) = 1
                        // and upper = ceiling(2.199) = 3, giving 10 to 1000.
                        int lower = (int)Math.Floor(Math.Log10(xMin) - 0.5);
                        int upper = (int)Math.Ceiling(Math.Log10(xMax) + 0.5);

                        xMin = Math.Pow(10, lower);
                        xMax = Math.Pow(10, upper);
                    }
                }
                else
                {
                    if (xMin == xMax)   
                    {
                        // Equal values widen by 1% each side: 200 gives 198 to 202. Zero keeps a
                        // zero width.
                        xMin -= 0.01 * Math.Abs(xMin);
                        xMax += 0.01 * Math.Abs(xMax);
                    }
                    // The lower bound drops by 1% of the span, but never below half of xMin. For
                    // 10..110 it gives 9, then xMax grows by 1% of 110 - 9 to 111.01.
                    xMin = (xMin - 0.01 * Math.Abs(xMax - xMin) < xMin / 2) ? xMin / 2 : xMin - 0.01 * Math.Abs(xMax - xMin);
                    xMax += 0.01 * Math.Abs(xMax - xMin);
                }

                plot.XAxes[this.xAxisID].Min = xMin;
                plot.XAxes[this.xAxisID].Span = xMax - xMin;
            }
        }

        public override void ZoomToFitY()
        {
            double yMin = Double.MaxValue;
            double yMax = Double.MinValue;
            bool containsY = true;

            
            foreach (KeyValuePair<int, PlotChannelBase> c in traces)
            {
                if (c.Value.Count == 0)
                {
                    continue;
                }
                containsY = false;
                double yTraceMin = c.Value.YMin;
                if (yTraceMin < yMin)
                {
                    yMin = yTraceMin;
                }
                double yTraceMax = c.Value.YMax;
                if (yTraceMax > yMax)
                {
                    yMax = yTraceMax;
                }
            }
            if (!containsY)
            {
                // Equal values widen by 1% each side. Zero keeps a zero width.
                if (yMin == yMax)
                {
                    yMin -= 0.01 * Math.Abs(yMin);
                    yMax += 0.01 * Math.Abs(yMax);
                }

                // The upper margin uses the already lowered yMin: 0..100 gives -1 and 101.01.
                yMin -= 0.01 * Math.Abs(yMax - yMin);
                yMax += 0.01 * Math.Abs(yMax - yMin);
                
                plot.YAxes[this.yAxisID].Min = yMin;
                plot.YAxes[this.yAxisID].Span = yMax - yMin;
            }
        }

        private void OnButtonFitModelToData(object sender, EventArgs e)
        {
            // The check state is toggled here by hand on each click.
            if (this.buttonFitModelToData.CheckState == CheckState.Unchecked)
            {
                this.buttonFitModelToData.CheckState = CheckState.Checked;
                this.fittingDialog.Visible = true;
                // With no curves the dialog is shown but disabled.
                if (this.doseResponseCurveCollection.Count == 0)
                {
                    this.fittingDialog.Enabled = false;
                }
                else
                {
                    this.fittingDialog.Enabled = true;
                }
            }
            else
            {
                this.buttonFitModelToData.CheckState = CheckState.Unchecked;
                this.fittingDialog.Visible = false;
            }

            // Resizes so the plot makes room for or reclaims the dialog space, then notifies
            // listeners to redraw.
            OnSizeChanged(new EventArgs());
            if (EvtRedrawToUpdateCurveFit != null)
            {
                EvtRedrawToUpdateCurveFit(this, new EventArgs());
            }

        }

        public void RemoveAllDRCs()
        {
            base.RemoveAll();   // remove channels + annotations

            ((PropertyGUI)propGUI).ResetUsedColor();

            // Clears the plot-side collection after the channels are gone, so no entry keeps a
            // stale channel id.
            doseResponseCurveCollection.Clear();
            this.fittingDialog.ResetAll();
            this.fittingDialog.Enabled = false;
        }

        // adds one plot: either a list of non-reference points or a list of reference points
        // returns the plot channel that was added
        private PlotChannelTraceXY addChannelDataAsXYLists(int channelID, List<double> x, List<double> y)
        {
            // x drives the loop, so y must hold at least as many items.
            for (int i = 0; i < x.Count; i++)
            {
                plot.Channels[channelID].AddXY(x[i], y[i]);
            }
            PlotChannelTraceXY traceChannl = (PlotChannelTraceXY)plot.Channels[channelID];

            return traceChannl;
        }


        // shows its drCurve as one plot + (fit - if present) as another 
        private void showDRCurve(PlotDRCurve drc)
        {
            this.plot.BeginUpdate();
            // trace for the response?
            if (drc.ChannelID < 0)
            {
                // The color is taken once per curve; the reference and fit channels reuse it.
                Color c = ((PropertyGUI)propGUI).GetNextUnusedColor();
                drc.ChannelID = AddTraceXY("Data-" + drc.ToString(), c);
                drc.Color = c;
                
                addChannelDataAsXYLists(drc.ChannelID, drc.DrCurve.X, drc.DrCurve.Y);
            }

            // trace for the reference ? 
            if (drc.DrCurve.HasReferencePoints && drc.ReferenceChannelID < 0)
            {
                drc.ReferenceChannelID = AddTraceXY("Reference-" + drc.ToString(), drc.Color);

                PlotChannelTraceXY referenceChannel = addChannelDataAsXYLists(drc.ReferenceChannelID, drc.DrCurve.ReferenceX, drc.DrCurve.ReferenceY);
               
                // set up the marker styles for the reference, match the corresponding trace
                referenceChannel.Trace.Visible = false;  // turn off lines between

                referenceChannel.Markers.Style = Iocomp.Types.PlotMarkerStyle.Diamond;  // square, diamond, triangle...
                referenceChannel.Markers.Size = 4;
                referenceChannel.Markers.Visible = true;
            }

            // trace for the fit ONLY IF VALID
            if (drc.DrCurve.Fit != null && drc.DrCurve.Fit.Valid && drc.FittedChannelID < 0)
            {
                showGraphForFit(drc);   
            }

            // Styling is applied after all channels exist, so new channels follow the current
            // mode.
            this.SetAttributesAccordingToCurrentDisplayMode(drc);
            this.plot.EndUpdate();
        }

        private void showGraphForFit(PlotDRCurve drc)
        {          
            // determine appropriate log-space x-values for the fitted curve
            List<double> xFitCurveSamples = DataFit.GetIntervalPointsOfLog10Range(drc.DrCurve.X.Min(), drc.DrCurve.X.Max(), countOfFitSamples);
      
            // determine the Y-values for the fit curve
            List<double> fittedYs = drc.DrCurve.Fit.GetSamplesOfFittedCurve(xFitCurveSamples);

            // An existing fit channel is reused and cleared, so the new samples replace the old
            // points rather than adding to them.
            if (drc.FittedChannelID < 0)
            {
                drc.FittedChannelID = AddTraceXY("Fit-" + drc.ToString(), drc.Color);
            }
            else
            {
                PlotChannelTraceXY fitTraceChannel = GetTraceXy(drc.FittedChannelID);
                fitTraceChannel.Clear();
            }
            addChannelDataAsXYLists(drc.FittedChannelID, xFitCurveSamples, fittedYs);        
        }

        #region public accessible
        public void SetDoseResponseCurves(DoseResponseCurveCollection drCurveCollectionForPlot)
        {
            // Empty input leaves the current curves on the plot and only disables the dialog.
            if (drCurveCollectionForPlot.Count == 0)
            {
                this.fittingDialog.Enabled = false;
                return;
            }
            this.plot.BeginUpdate();

            if (doseResponseCurveCollection.Count > 0)  // must be an update -> remove old + fitting info if any
            {
                DRCurveRecordingEqualityComparer drcEqComparer =
                    new DRCurveRecordingEqualityComparer();

                // Fit didnt involve channel colors, recordings etc. (fittingDialog always updated)
                // According to channel colors, either retain fit data directly or copy fit to invalid fit

                foreach (PlotDRCurve drcInPlot in doseResponseCurveCollection)
                {
                    // Fits are carried over by id before the old curves are removed. When the
                    // recording comparer says the recordings differ, the copied fit is invalidated
                    // so it is not drawn.
                    if (drCurveCollectionForPlot.ContainsKey(drcInPlot.DrCurve.ID))
                    {
                        // FIT ALWAYS TRANSFERED IRRESPECTIVE OF VALIDITY
                        // if displaye bad fit, will display; if display good fit... you get the picture
                        drCurveCollectionForPlot[drcInPlot.DrCurve.ID].Fit = doseResponseCurveCollection[drcInPlot.DrCurve.ID].DrCurve.Fit;
                        // if recordings and thus points in recording have changed -> IT'S TYPE DIFFERENT
                        if (!drcEqComparer.Equals(drcInPlot.DrCurve.ID, drCurveCollectionForPlot[drcInPlot.DrCurve.ID].ID)
                            && drCurveCollectionForPlot[drcInPlot.DrCurve.ID].Fit != null)
                        {
                            drCurveCollectionForPlot[drcInPlot.DrCurve.ID].Fit.InvalidateFit();
                        }
                    }
                }
                //+++++++++
                RemoveAllDRCs();
            }

            // add as many new DRC as needed for the plot
            PlotDRCurve plotDRC;
            foreach (var drCurve in drCurveCollectionForPlot)
            {
                plotDRC = new PlotDRCurve(drCurve);
                showDRCurve(plotDRC);
                // Added after showDRCurve so the channel ids are already set and get mapped.
                doseResponseCurveCollection.Add(plotDRC);
            }
            // YOU MUST OBVIOUSLY Resize the plot when changing the input...
            ZoomToFitX();
            ZoomToFitY();
            

            this.plot.EndUpdate();

            
            this.fittingDialog.Enabled = true;
            // The combo box is refreshed only while the dialog is visible.
            if (fittingDialog.Visible)
            {
                this.fittingDialog.InitializeDRCuvesComboBox();
            }
        }

        // builds the collection of Dose-Response from the one held by the Plot
        public DoseResponseCurveCollection GetDoseResponseCurves()
        {
            DoseResponseCurveCollection result = new DoseResponseCurveCollection();

            if (doseResponseCurveCollection.Count > 0)
            {
                foreach (PlotDRCurve drc in this.doseResponseCurveCollection)
                {
                    result.Add(drc.DrCurve);
                }
            }
            return result;
        }
        #endregion

        #region event handlers

        /// <summary>
        /// Event Handler for the fittingDialog
        /// Changes the fittedcurve/ redraws plot according to (still running) fitting dialog results
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFittingDialogDRCFitConverged(object sender, DRCModelFitConvergedEventArgs e)
        {
            this.plot.BeginUpdate();
            showGraphForFit(e.DRCurve);
            // A converged fit switches to fit mode so the new curve is visible.
            if (this.displayMode != DisplayMode.DataPointsWithFit)
            {
                SetDisplayModeTo(DisplayMode.DataPointsWithFit);
            }
            this.plot.EndUpdate();
        }

        private void FittingDialogEvtClearTrace (DRCModelFitConvergedEventArgs args)
        {
            // Clears the points but keeps the channel id, so a later fit reuses the channel.
            if (args.DRCurve.FittedChannelID >= 0)
            {
                PlotChannelTraceXY fitTraceChannel = GetTraceXy(args.DRCurve.FittedChannelID);
                fitTraceChannel.Clear();
            }
        }

       
        #endregion

        // need a delegate to inform associated parent through a plot redraw 
        public delegate void RedrawToUpdateCurveFitEventHandler(object sender, EventArgs e);

        public event RedrawToUpdateCurveFitEventHandler EvtRedrawToUpdateCurveFit;

       
    
  }
}
