using System;
using System.Collections.Generic;
using Iocomp.Classes;

namespace Robo2DataDisplay
{
    /// <summary>
    /// Shows recordings as traces over time, one trace per recording: sample i of a recording lies at
    /// i * (µs per sample) from its start. The plot holds times and samples multiplied by the unit factors of
    /// propGUI, so the axes show display units.
    /// </summary>
    public class PanelIOCModeRecording : PanelIOC
    {
        /// <summary>The raw data of one trace, kept to redraw it when a unit factor changes.</summary>
        class Recording
        {
            public int Trace;
            public List<int> Data;
            public long Tick;
        }

        protected PropertyGUIMode propGUI;
        /// <summary>Channel id → trace added by AddChannel that AddRawDataSegment has not filled yet.</summary>
        readonly Dictionary<int, int> newTraces = new Dictionary<int, int>();
        /// <summary>(channel, well, recording) → its trace.</summary>
        readonly Dictionary<Tuple<int, int, int>, Recording> recordings = new Dictionary<Tuple<int, int, int>, Recording>();

        public PanelIOCModeRecording(PropertyGUIMode propGUI)
        {
            this.propGUI = propGUI;
            IocompToolStripVisible = true;
            UpdateUI();
        }

        /// <summary>The panel has no tracking buttons or Y input boxes; the callers only hide them.</summary>
        public void ShowXTrackingButton(bool visible)
        {
        }

        public void ShowYTrackingButtons(bool visible)
        {
        }

        public void ShowYMinMaxInputControls(bool visible)
        {
        }

        /// <summary>Holds back redraws until the matching EndUpdateGlobal; brackets nest (the plot counts them).</summary>
        public void BeginUpdateGlobal()
        {
            plot.BeginUpdate();
        }

        public void EndUpdateGlobal()
        {
            plot.EndUpdate();
        }

        /// <summary>Writes propGUI to the plot; traces are redrawn when a unit factor has changed.</summary>
        public void UpdateUI()
        {
            lock (setting)
            {
                plot.BeginUpdate();
                PaddingControls = propGUI.ViewPadding;
                BackColor = propGUI.ViewBackColor;
                plot.BackColor = propGUI.ViewBackColor;
                plot.DefaultGridLineColor = propGUI.PlotGridLineColor;
                plot.DataViews[viewID].FillInside.Brush.SolidColor = propGUI.PlotBackColor;
                plot.Labels[0].ForeColor = propGUI.PlotLabelColor;
                PlotAxis x = plot.XAxes[xAxisID];
                x.TitleText = propGUI.PlotAxisXLabel;
                x.Color = propGUI.PlotAxisXColor;
                x.Min = propGUI.PlotAxisXMin * propGUI.PlotAxisXUnitFactor;
                x.Span = propGUI.PlotAxisXSpan * propGUI.PlotAxisXUnitFactor;
                x.Title.MarginSpacing = propGUI.PlotAxisXTitleMarginSpacing;
                PlotAxis y = plot.YAxes[yAxisID];
                y.TitleText = propGUI.PlotAxisYLabel;
                y.Color = propGUI.PlotAxisYColor;
                y.Min = propGUI.PlotAxisYMin * propGUI.PlotAxisYUnitFactor;
                y.Span = propGUI.PlotAxisYSpan * propGUI.PlotAxisYUnitFactor;
                if (xAxisUnitFactor != propGUI.PlotAxisXUnitFactor || yAxisUnitFactor != propGUI.PlotAxisYUnitFactor)
                {
                    xAxisUnitFactor = propGUI.PlotAxisXUnitFactor;
                    yAxisUnitFactor = propGUI.PlotAxisYUnitFactor;
                    foreach (Recording r in recordings.Values)
                    {
                        Draw(r);
                    }
                }
                plot.EndUpdate();
            }
        }

        /// <summary>The visible X span divided by propGUI's current X unit factor: the span in µs while the axis shows that factor's unit.</summary>
        public double GetXAxisSpan()
        {
            return plot.XAxes[xAxisID].Span / propGUI.PlotAxisXUnitFactor;
        }

        /// <summary>The visible X span in display units.</summary>
        public double CurrentXAxisSpan
        {
            get { return plot.XAxes[xAxisID].Span; }
        }

        /// <summary>The visible Y minimum in raw units, as PlotAxisYMin holds it.</summary>
        public double GetYAxisMin()
        {
            return plot.YAxes[yAxisID].Min / propGUI.PlotAxisYUnitFactor;
        }

        public double GetYAxisSpan()
        {
            return plot.YAxes[yAxisID].Span / propGUI.PlotAxisYUnitFactor;
        }

        public double YMin
        {
            get { return GetYAxisMin(); }
        }

        public double YSpan
        {
            get { return GetYAxisSpan(); }
        }

        /// <summary>Ends the zoom-box mode, if it is on.</summary>
        public void ResetZoomBox()
        {
            if (plot.ZoomBoxMode)
            {
                plot.ToolBarAdapter.DoButtonClickZoomBox();
            }
            plotZoomBoxButton.Checked = false;
        }

        /// <summary>Adds a trace in the next colour for the next recording of the channel; AddRawDataSegment fills it.</summary>
        public void AddChannel(int channelId)
        {
            newTraces[channelId] = AddTraceXY("Channel " + channelId, propGUI.GetNextUnusedColor());
        }

        /// <summary>
        /// Shows a recording's samples (tick = µs per sample) in the trace the last AddChannel made for the
        /// channel, or in a new one. Times are counted from the recording's start, so the time stamp is not used.
        /// </summary>
        public void AddRawDataSegment(int channelId, int wellId, int recordingId, long timeStamp, List<int> data, long tick)
        {
            if (!newTraces.ContainsKey(channelId))
            {
                AddChannel(channelId);
            }
            Recording r = new Recording { Trace = newTraces[channelId], Data = data, Tick = tick };
            newTraces.Remove(channelId);
            recordings[Tuple.Create(channelId, wellId, recordingId)] = r;
            Draw(r);
        }

        /// <summary>Replaces the samples of a recording's trace; a recording not on the plot gets a new trace.</summary>
        public void ReplaceTrace(int channelId, int wellId, int recordingId, List<int> data, long tick)
        {
            Recording r;
            if (recordings.TryGetValue(Tuple.Create(channelId, wellId, recordingId), out r))
            {
                r.Data = data;
                r.Tick = tick;
                Draw(r);
            }
            else
            {
                AddRawDataSegment(channelId, wellId, recordingId, 0, data, tick);
            }
        }

        /// <summary>Removes all traces and starts the colours again from the first.</summary>
        public void RemoveChannels()
        {
            RemoveTraces();
            newTraces.Clear();
            recordings.Clear();
            propGUI.ResetUsedColor();
        }

        /// <summary>The end of the longest recording in µs (0 with none).</summary>
        protected double DataLength
        {
            get
            {
                double max = 0;
                foreach (Recording r in recordings.Values)
                {
                    max = Math.Max(max, (r.Data.Count - 1) * (double)r.Tick);
                }
                return max;
            }
        }

        void Draw(Recording r)
        {
            PlotChannelBase c = traces[r.Trace];
            c.Clear();
            for (int i = 0; i < r.Data.Count; i++)
            {
                c.AddXY(i * r.Tick * xAxisUnitFactor, r.Data[i] * yAxisUnitFactor);
            }
        }
    }
}
