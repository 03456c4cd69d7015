/*
 * Holds dose response data as X and Y lists with optional reference points and a fit, each keyed
 * by an ID made of well, series, current mode and a list of recording IDs. The collection wraps a
 * dictionary whose key matching comes from a comparer. By default this is the recording-aware
 * comparer, so two IDs match only when well, series, mode and their recording sets all agree. Add
 * refuses an ID that is already present, while the indexer setter overwrites it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Robo2Analyzer;
namespace R2PlusResultProperties
{
    /// <summary>
    /// Dose response curve used to store dose responses events
    /// </summary>
    public class DoseResponseCurve
    {
        public DoseResponseCurveID ID { get; private set; }

        public List<double> X { get; private set; }

        public List<double> Y { get; private set; }

        public List<Tuple<double, double>> ReferencePoints { get; private set; }

        /// <summary>
        /// Each read builds a new list from ReferencePoints, so changes made to the returned list
        /// do not reach the stored points.
        /// </summary>
        public List<double> ReferenceX { get { return ReferencePoints.Select(n => n.Item1).ToList(); } }
        public List<double> ReferenceY { get { return ReferencePoints.Select(n => n.Item2).ToList(); } }

        public DataFit Fit { get; set; }

        public bool HasReferencePoints { get { return ReferencePoints != null && ReferencePoints.Count > 0; } }

        /// <summary>
        /// Passes an empty reference point list, so HasReferencePoints is false for curves built
        /// this way.
        /// </summary>
        public DoseResponseCurve(DoseResponseCurveID id, List<double> x, List<double> y)
            : this(id, x, y, new List<Tuple<double, double>>())
        {
            
        }
        public DoseResponseCurve(DoseResponseCurveID id, List<double> x, List<double> y, List<Tuple<double, double>> referencePoints)
        {
            this.ID = id;
            // The lists are stored by reference, not copied, so later changes the caller makes to
            // them show up in the curve.
            this.X = x;
            this.Y = y;
            this.ReferencePoints = referencePoints;
            Fit = null;
        }

        public override string ToString()
        {
            return this.ID.ToString();
        }

    }

    /// <summary>
    /// Dose response curve collection used to store all dose responses curves of features
    /// </summary>
    public class DoseResponseCurveCollection : IEnumerable<DoseResponseCurve>
    {
        private Dictionary<DoseResponseCurveID, DoseResponseCurve> drCurves;

        public int Count { get { return drCurves.Count; } }
        public Dictionary<DoseResponseCurveID, DoseResponseCurve>.KeyCollection Keys { get { return drCurves.Keys; } }

        public DoseResponseCurveCollection()
        {
            // With this comparer, two IDs for the same well, series and mode but different
            // recordings are kept as separate entries.
            drCurves = new Dictionary<DoseResponseCurveID, DoseResponseCurve>(new DRCurveRecordingEqualityComparer());
        }

        /// <summary>
        /// Passing a DRCurveEqualityComparer here makes IDs that differ only in their recordings
        /// map to one entry.
        /// </summary>
        public DoseResponseCurveCollection(IEqualityComparer<DoseResponseCurveID> drcComparer)
        {
            drCurves = new Dictionary<DoseResponseCurveID, DoseResponseCurve>(drcComparer);
        }

        public DoseResponseCurve this[DoseResponseCurveID drCurveID]
        {
            get
            {
                // Dictionary lookup throws KeyNotFoundException for an ID with no match under the
                // comparer, so callers can check ContainsKey first.
                return drCurves[drCurveID];
            }
            set
            {
                drCurves[drCurveID] = value;
            }
        }

        public IEnumerator<DoseResponseCurve> GetEnumerator()
        {
            foreach (var entry in drCurves.Values)
            {
                yield return entry;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Clear()
        {
            drCurves.Clear();
        }

        public bool ContainsKey(DoseResponseCurveID drCurveID)
        {
            return drCurves.ContainsKey(drCurveID);
        }

        public bool Add(DoseResponseCurve drCurve)
        {
            // A duplicate, judged by the collection's comparer, returns false and leaves the
            // existing curve in place.
            if (drCurves.ContainsKey(drCurve.ID))
            {
                return false;
            }
            drCurves[drCurve.ID] = drCurve;
            return true;
        }

        public void Remove(DoseResponseCurveID drcID)
        {
            // Removing an ID that is not present does nothing.
            drCurves.Remove(drcID);
        }

    }

    public class DoseResponseCurveID
    {
        protected List<int> recordingIDs;

        public string Well { get; private set; }

        public int Series { get; private set; }

        public CurrentMode CurrentMode { get; private set; }

        public int RecordingCount { get { return recordingIDs.Count; } }

        public System.Collections.ObjectModel.ReadOnlyCollection<int> RecordingIDs { get { return recordingIDs.AsReadOnly(); } }

        public DoseResponseCurveID(string well, int series, CurrentMode currentMode, IList<int> recordingIDs)
        {
            this.Well = well;
            this.Series = series;
            this.CurrentMode = currentMode;
            // The recording list is copied, so the caller changing its own list later cannot alter
            // a key already stored in a dictionary.
            this.recordingIDs = new List<int>(recordingIDs);
        }

        public override string ToString()
        {
            return this.Well + "-" + Series.ToString() + "-" + CurrentMode;
        }

    }

    public class DRCurveEqualityComparer : EqualityComparer<DoseResponseCurveID>
    {
        public override bool Equals(DoseResponseCurveID x, DoseResponseCurveID y)
        {
            if (x.Well == y.Well && x.Series == y.Series && x.CurrentMode == y.CurrentMode)
            {
                return true;
            }
            return false;
        }
        public override int GetHashCode(DoseResponseCurveID drcID)
        {
            // Built only from the fields that Equals compares, so IDs that are equal under this
            // comparer get equal hashes.
            int hCode = drcID.Well.GetHashCode() ^ drcID.Series ^ drcID.CurrentMode.GetHashCode();
            return hCode;
        }
    }
    public class DRCurveRecordingEqualityComparer : DRCurveEqualityComparer
    {
        public override bool Equals(DoseResponseCurveID x, DoseResponseCurveID y)
        {
            // Recording counts must match before any set check. For example, recordings {1,2} and
            // {2,1} pass both tests and compare equal.
            if (base.Equals(x, y) && (x.RecordingCount == y.RecordingCount))
            {
                if (x.RecordingCount == 0)
                {
                    // When both counts are zero, the IDs are matched on well, series and mode
                    // alone.
                    return true; //All recordings taken
                }
                IList<int> yRecordingIDs = y.RecordingIDs;
                foreach (int recordingID in x.RecordingIDs)
                {
                    if (!yRecordingIDs.Contains(recordingID))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        public override int GetHashCode(DoseResponseCurveID drcID)
        {
            int hCode = base.GetHashCode(drcID);
            // With no recordings, the hash is just the base hash, which agrees with the zero-count
            // case in Equals.
            if (drcID.RecordingCount > 0)
            {
                int recHash = 0;
                foreach (int recordingID in drcID.RecordingIDs)
                {
                    // XOR does not depend on order, so {1,2} and {2,1} both give 1^2 = 3, matching
                    // Equals, which ignores order.
                    recHash = recordingID ^ recHash;
                }
                hCode = recHash ^ hCode;
            }
            return hCode;
        }
    }

    /// <summary>
    /// Current modes specify the type of current used to generate the dose response curve
    /// </summary>
    public enum CurrentMode
    {
        Max,
        Min,
        AUC,
        Average,
        Extremum,
    }
}
