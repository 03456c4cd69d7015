using System.Collections.Generic;
using R2PlusResultProperties;
using System.Drawing;

namespace Robo2PlusGUI
{
    /// <summary>
    /// Pairs a dose-response curve with up to three plot channels: data, reference points and
    /// fitted curve. An id of -1 means that channel has not been created yet.
    /// </summary>
    public class PlotDRCurve
    {
        public DoseResponseCurve DrCurve { get; private set; }  // set on construction
        public int ChannelID { get; set; }                      // set after construction
        public int ReferenceChannelID { get; set; }             // set after construction

        public int FittedChannelID { get; set; }                // set after construction

        public Color Color { get; set; }                        // set/get 

        public PlotDRCurve(DoseResponseCurve drCurve)
        {
            DrCurve = drCurve;
            // Callers test for a value below zero to decide whether to create the channel.
            ChannelID = -1;          // start off as invalid
            ReferenceChannelID = -1;  // start off as invalid
            FittedChannelID = -1;     // start off as invalid
            
            // Black only until the data channel is added and assigns a real color; the reference
            // and fit channels reuse that color.
            Color = Color.Black;
        }

        public override string ToString()
        {
            // Used in channel names: the well, a dash, then the series.
            return DrCurve.ID.Well + "-" + DrCurve.ID.Series.ToString();
        }
    }


    /// <summary>
    /// Since a plotChannel cannot be mapped back to its corresponding DoseResponseCurve,
    /// an extra collection has to be established
    /// </summary>
    public class DoseResponseCurvePlotCollection : IEnumerable<PlotDRCurve>
    {
        /// <summary>
        /// Keyed through DRCurveEqualityComparer, so lookups follow that comparer rather than
        /// reference identity.
        /// </summary>
        private Dictionary<DoseResponseCurveID, PlotDRCurve> drCurves;
        private Dictionary<int, PlotDRCurve> mapPlotChannelIDToDrCurve;
        private Dictionary<int, PlotDRCurve> mapFittedCurvePlotChannelIDToDrCurve;
        
       
        /// <summary>
        /// Counts curves, not channels.
        /// </summary>
        public int Count
        {
            get
            {
                return drCurves.Count;
            }
        }


        public DoseResponseCurvePlotCollection()
        {
            drCurves = new Dictionary<DoseResponseCurveID, PlotDRCurve>(new DRCurveEqualityComparer());
            mapPlotChannelIDToDrCurve = new Dictionary<int,PlotDRCurve>();
            mapFittedCurvePlotChannelIDToDrCurve = new Dictionary<int, PlotDRCurve>();
        }

        public PlotDRCurve this[DoseResponseCurveID drcID]
        {
            get 
            {
                // Throws KeyNotFoundException for an unknown id; check Contains first.
                return this.drCurves[drcID];
            }
            set 
            {
                this.drCurves[drcID] = value;
            }
        }

        public void Clear()
        {
            drCurves.Clear();
            mapPlotChannelIDToDrCurve.Clear();
            mapFittedCurvePlotChannelIDToDrCurve.Clear();
        }

        public IEnumerator<PlotDRCurve> GetEnumerator()
        {
            foreach (PlotDRCurve entry in drCurves.Values)
            {
                yield return entry;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool Contains(PlotDRCurve drCurve)
        {
            return drCurves.ContainsKey(drCurve.DrCurve.ID);
        }
        public bool Contains(DoseResponseCurveID drCurveID)
        {
            return drCurves.ContainsKey(drCurveID);
        }
        /// <summary>
        /// Returns the corresponding DoseResponseCurve(Plot), using the trace channelID of the plot collection
        /// </summary>
        /// <param name="channelID"></param>
        /// <returns></returns>
        public PlotDRCurve GetPlotDRCForChannelID(int channelID)
        {

            // Throws KeyNotFoundException when channelID was not a data channel id at the time of
            // Add.
            return this.mapPlotChannelIDToDrCurve[channelID];
        }

        public void Add(PlotDRCurve drCurve)
        {
            drCurves[drCurve.DrCurve.ID] = drCurve; // will add if not present, or replace if present
            // Channel maps get an entry only for ids set before Add. Ids assigned afterwards are
            // not mapped unless Add is called again.
            if (drCurve.ChannelID > -1)         // trace channel
            {
                this.mapPlotChannelIDToDrCurve[drCurve.ChannelID] = drCurve; // will add if not present, or replace if present
            }
            if (drCurve.FittedChannelID > -1)   // fitted trace channel
            { 
                this.mapFittedCurvePlotChannelIDToDrCurve[drCurve.FittedChannelID] = drCurve; // will add if not present, or replace if present
            }
        }

        public void Remove(PlotDRCurve drc)
        {
            Remove(drc.DrCurve.ID);
        }

        public void Remove(DoseResponseCurveID drcID)
        {
            // The curve's channel ids no longer map to it.
            if (drCurves.ContainsKey(drcID))
            {
                mapPlotChannelIDToDrCurve.Remove(drCurves[drcID].ChannelID);
                mapFittedCurvePlotChannelIDToDrCurve.Remove(drCurves[drcID].FittedChannelID);
            }
            drCurves.Remove(drcID);
        }   
    }
}
