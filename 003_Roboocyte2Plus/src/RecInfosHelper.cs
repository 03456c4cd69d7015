/*
 * Collects the recordings the GUI has selected as SelectedRecInfo entries and answers which kind
 * of analysis that selection allows. Callers Clear and Add entries, then run the checks, each of
 * which scans the whole list. The first two checks write a display label through their ref
 * parameter, either an IV protocol name or a recording ID. A recording counts as normal when it is
 * enabled and is not an IV-curve header, so a header selected together with one recording still
 * passes as a single recording.
 */
using PropRobo2Analyzer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Roboocyte2Plus
{
    /// <summary>
    /// Contains information needed by the GUI about recordings selected by the user. Used to
    /// determine whether the selected recordings are analyzeable, and for building the list
    /// of results and headers (for IV curves) to send to the graph window
    /// </summary>
    class SelectedRecInfo
    {
        public RecordingInfoFields RecordingInfoFields { get; set; }
        public int ChannelID { get; set; }
        public int ListViewIndex { get; set; }
        public int FlatListIndex { get; set; }
        public AnalyzerResult Result { get; set; }
        public List<int> RoiIDs { get; set; }
        public int ChildNodeCount { get; set; }

        public bool IsIVCurveHeader { get; set; }
        public string ProtocolName { get; set; }
        public bool HasIVCurveHeader { get; set; }
        public int IVCurveHeaderListIndex { get; set; }
        public int IVCurveVoltage { get; set; }
        public int IVCurveCurrentMinimum { get; set; }
        public int IVCurveCurrentMaximum { get; set; }
        public int IVCurveCurrentAverage { get; set; }
        public double IVCurveCurrentArea { get; set; }

        public string RecordingTagString { get; set; }

        public bool IsSeriesHeader { get; set; }
        public bool HasSeriesHeader { get; set; }
        public int SeriesHeaderListIndex { get; set; }

        public AllRoiFields AllRoiFields { get; set; }

        public SelectedRecInfo()
        {
            // These are created here because the selection checks read RecordingInfoFields.Enabled
            // and RecordingID directly on every entry.
            RecordingInfoFields = new RecordingInfoFields();

            RoiIDs = new List<int>();

            AllRoiFields = new AllRoiFields();
        }
    }

    class SelectedRecInfos
    {
        /// <summary>
        /// The list is public, so entries can be added without going through Add, and Count
        /// reflects the list either way.
        /// </summary>
        public List<SelectedRecInfo> selRecInfoList; 
        public int Count => selRecInfoList.Count;

        public SelectedRecInfos()
        {
            selRecInfoList = new List<SelectedRecInfo>();
        }

        public void Clear()
        {
            selRecInfoList.Clear();
        }

        public void Add(SelectedRecInfo selRecInfo)
        {
            selRecInfoList.Add(selRecInfo);
        }

        /// <summary>
        /// Returns true only when exactly one entry is an IV-curve header, whatever else is
        /// selected. In that case label gets the header's ProtocolName; on false, label is left
        /// unchanged.
        /// </summary>
        public bool IsOneCompleteIVCurveSelected(ref string label)
        {
            var query = selRecInfoList.Where(item => item.IsIVCurveHeader);
            if (query.Count() == 1)
            {
                List<SelectedRecInfo> list = query.ToList();
                label = list[0].ProtocolName;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// With one entry, label is set to its RecordingID even when the result is false. With two
        /// entries, the result is true only when exactly one of them is enabled and normal: an IV
        /// header plus an enabled recording with ID 42 gives "42" and true, while two enabled
        /// recordings give false. An empty list, or three or more entries, gives false.
        /// </summary>
        public bool IsOneRecordingSelected(ref string label)
        {
            if (selRecInfoList.Count == 1)
            {
                label = selRecInfoList[0].RecordingInfoFields.RecordingID.ToString();
                return IsEnabledNormalRecording(selRecInfoList[0]);
            }
            else if (selRecInfoList.Count == 2)
            {
                if (IsEnabledNormalRecording(selRecInfoList[0]) && !IsEnabledNormalRecording(selRecInfoList[1]))
                {
                    label = selRecInfoList[0].RecordingInfoFields.RecordingID.ToString();
                    return true;
                }
                else if (!IsEnabledNormalRecording(selRecInfoList[0]) && IsEnabledNormalRecording(selRecInfoList[1]))
                {
                    label = selRecInfoList[1].RecordingInfoFields.RecordingID.ToString();
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        public bool AreMultipleRecordingsSelected(ref string label)
        {
            // Counts enabled entries, IV-curve headers included, so two enabled headers on their
            // own also give true.
            var query = selRecInfoList.Where(item => item.RecordingInfoFields.Enabled);
            return query.Count() > 1;
        }

        /// <summary>
        /// An entry is normal when it is enabled and is not an IV-curve header; IsSeriesHeader is
        /// not checked here.
        /// </summary>
        private bool IsEnabledNormalRecording(SelectedRecInfo recInfo)
        {
            if (recInfo.RecordingInfoFields.Enabled && !recInfo.IsIVCurveHeader)
                return true;
            else
                return false;
        }
    }
}
