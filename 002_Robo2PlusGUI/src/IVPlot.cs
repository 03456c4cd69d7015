/*
 * Extends CurvePlot with a toolbar button that toggles point markers, and with methods that add
 * channels, single points and whole point lists. The showMarkers flag is the shared state. The
 * button flips it and applies it to every channel. Loading a point list applies it again to the
 * channel being filled, so newly loaded traces match the current toggle. AddPointList wraps the
 * load in BeginUpdate/EndUpdate and rescales both axes, while AddXY adds one point without
 * rescaling.
 */
using System;
using System.Collections.Generic;
using Iocomp.Instrumentation.Plotting;
using Iocomp.Classes;
using Robo2DataDisplay;
using System.Windows.Forms;

using System.Drawing;

namespace Robo2PlusGUI
{
    public class IVPlot : CurvePlot
    {
        // Data members
        // ---------------------------------------
        private ToolStripButton buttonMarkerOn;
        private bool showMarkers = true;
              
        // Methods
        // -------------------------------------------
        public IVPlot(PropertyGUIMode propGUI)
            :base(propGUI)
        {
            Initialize();
        }
        
        private void Initialize()
        {
            // The button goes right after toolStripSeparator1 in the base toolbar. If the
            // separator is not found, IndexOf gives -1, so the insert index becomes 0.
            int toolStripID = this.toolStripID;
            // ++++++++
            int iToolStripItemIndex = toolStrip[toolStripID].Items.IndexOf(toolStripSeparator1) + 1;
            // Marker On/off
            buttonMarkerOn = new ToolStripButton();
            buttonMarkerOn.ToolTipText = "Toggle Marker On/Off";
            buttonMarkerOn.Image = global::Robo2DataDisplay.Properties.Resources.PlotMarkerOn_16x16;
            
            showMarkers = true;
            buttonMarkerOn.Click += new EventHandler(OnButtonMarkerOnClick);
            // +++++++++
            toolStrip[toolStripID].Items.Insert(iToolStripItemIndex, buttonMarkerOn);
            // ++++++++

            UpdateUI();
        }

        private void OnButtonMarkerOnClick(object sender, EventArgs e)
        {
            // The flag is flipped before the loop, so the icon and every channel end up in the
            // same state. The foreach cast requires every channel to be a PlotChannelTraceXY, or
            // an InvalidCastException is thrown.
            showMarkers = !showMarkers;
            foreach (PlotChannelTraceXY c in plot.Channels)
            {
                c.Markers.Visible = showMarkers;
            }
            buttonMarkerOn.Image = (showMarkers) ? Robo2DataDisplay.Properties.Resources.PlotMarkerOn_16x16 :
                global::Robo2DataDisplay.Properties.Resources.PlotMarkerOff_16x16;
        }

        /// <summary>
        /// Each new channel takes the next unused color. RemoveChannels resets that color tracking,
        /// so colors start over after clearing.
        /// </summary>
        public int AddChannel()
        {
            // returns TraceXY id
            int iID = AddTraceXY("", ((PropertyGUI)propGUI).GetNextUnusedColor());
            return iID;
        }

        public void RemoveChannels()
        {
            RemoveTraces();
            RemoveChAnnotations();
            ((PropertyGUI)propGUI).ResetUsedColor();
        }

        /// <summary>
        /// Adds a single point with no axis rescaling and no update bracket, unlike AddPointList.
        /// </summary>
        public void AddXY(int channel, double x, double y)
        {
            plot.Channels[channel].AddXY(x, y);
        }
        public void AddPointList(int channelID, List<Tuple<double, double>> points)
        {
            plot.BeginUpdate();
            addOnlyPointList(channelID, points);
            // Rescaling runs after every point is added, so the axes cover the new data. It sits
            // inside the update bracket, so the changes are applied together at EndUpdate.
            ZoomToFitX();
            ZoomToFitY();

            // if cross is visible, update the position
            if (lineCross != null)
            {
                lineCross.Update();
            }
      
            plot.EndUpdate();
        }
        /// <summary>
        /// Each tuple is (x, y). Markers follow the current toggle, so a channel filled while
        /// markers are switched off stays without markers.
        /// </summary>
        private void addOnlyPointList(int channelID, List<Tuple<double, double>> points)
        {
           foreach (var v in points)
            {
                plot.Channels[channelID].AddXY(v.Item1, v.Item2);
            }
            PlotChannelTraceXY traceChannel = (PlotChannelTraceXY)plot.Channels[channelID];
            traceChannel.Markers.Visible = showMarkers;
        }
        private void addPointListAndAssociatedFit(int channelID, List<Tuple<double, double>> points)
        {
            double minX = Double.MaxValue;
            double maxX = Double.MinValue;
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            foreach (var v in points)
            {
                plot.Channels[channelID].AddXY(v.Item1, v.Item2);
                xs.Add(v.Item1);
                ys.Add(v.Item2);
                if (v.Item1 < minX)
                {
                    minX = v.Item1;
                }
                if (v.Item1 > maxX)
                {
                    maxX = v.Item1;
                }
            }

            PlotChannelTraceXY traceChannel = (PlotChannelTraceXY)plot.Channels[channelID];
            traceChannel.Markers.Visible = showMarkers;
        }



    }
}
