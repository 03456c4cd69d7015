/*
 * Exports current-voltage curves to a ".dat" file through the Roboocyte2PlusExporter base class.
 * collectExportData groups enabled recordings that belong to an IV curve header by
 * IVCurveHeaderListIndex. For each group it records the smallest RecordingID and one (voltage,
 * current) point per recording, with the current chosen by SelectedValueMode. It then adds two
 * header columns per group and raises the row count to the longest curve. constructRow, which
 * depends on the collected curves, appends one voltage/current pair per group for a given row
 * index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Robo2PlusGUI;
namespace Roboocyte2Plus.ExportingTools
{
    class Roboocyte2PlusIVCurveExporter : Roboocyte2PlusExporter
    {
        SelectedRecInfos selRecInfos;
        public ValueMode SelectedValueMode { get; set; }
        /// <summary>
        /// Each flag is true for exactly one ValueMode, so at most one branch in collectExportData
        /// applies.
        /// </summary>
        public Boolean MaximumCurrent { get { return SelectedValueMode == ValueMode.Maximum; } }
        public Boolean MinimumCurrent { get { return SelectedValueMode == ValueMode.Minimum; } }
        public Boolean AreaUnderTheCurve { get { return SelectedValueMode == ValueMode.AreaUnderTheCurve; } }
        public Boolean ShowAverageCurrent { get { return SelectedValueMode == ValueMode.Average; } }
        public Boolean ShowExtremalCurrent { get { return SelectedValueMode == ValueMode.Extremum; } }

        /// <summary>
        /// Keyed by IVCurveHeaderListIndex. The sorted order keeps header columns and row cells in
        /// the same ascending key order.
        /// </summary>
        private SortedDictionary<int, List<Tuple<decimal, decimal>>> ivCurves;
        /// <summary>
        /// Holds the smallest RecordingID seen in each group, which is used only to label that
        /// group's header columns.
        /// </summary>
        private Dictionary<int,int> ivCurveFirstRecordingID;

        /// <summary>
        /// The base receives false for overwriting. The constructor argument is applied afterwards
        /// through OverwriteExistingFile.
        /// </summary>
        public Roboocyte2PlusIVCurveExporter(SelectedRecInfos selRecInfo, ValueMode valueMode, bool overweriteExistingFile=false)
            : base("Roboocyte2Plus_Export","_IVCurves", ".dat",false)
        {
            selRecInfos = selRecInfo;
            SelectedValueMode = valueMode;
            ivCurves = new SortedDictionary<int, List<Tuple<decimal, decimal>>>();
            ivCurveFirstRecordingID = new Dictionary<int, int>();
            this.OverwriteExistingFile = overweriteExistingFile;
        }
        /// <summary>
        /// instantiates the header for the exported data so that it can be written to the resulting data file. Also records the types of the elements. This has to contain the same number of elements as the row template!
        /// </summary>
        private void addExportHeaderAndTypesForIVCurve(int firstRecordingID)
        {
            // For example, first recording 17 gives "U(mV)_FirstRecordingID-17" plus the
            // value-mode column with the same suffix. There are two columns per curve, matching
            // the two cells added per curve in addSamplePointForRecording.
            string firstRecIDAppendix = "_FirstRecordingID-" + firstRecordingID;
            exportHeader.Add("U(mV)" + firstRecIDAppendix); exportTypes.Add(TypeCode.Decimal);
            exportHeader.Add(SelectedValueMode.GetShortDescription() + firstRecIDAppendix); exportTypes.Add(TypeCode.Decimal);
        }
        protected override void collectExportData()
        {
            decimal current;
            // Clearing lets a repeated collection start from empty curve data.
            ivCurves.Clear();
            ivCurveFirstRecordingID.Clear();
            foreach (SelectedRecInfo sri in selRecInfos.selRecInfoList)
            {
                // Only enabled recordings that are not headers themselves but belong to one are
                // used.
                if (!sri.IsIVCurveHeader && sri.HasIVCurveHeader && sri.RecordingInfoFields.Enabled)
                {
                    if (!ivCurves.ContainsKey(sri.IVCurveHeaderListIndex))
                    {
                        ivCurves[sri.IVCurveHeaderListIndex] = new List<Tuple<decimal,decimal>>();
                        ivCurveFirstRecordingID[sri.IVCurveHeaderListIndex] = sri.RecordingInfoFields.RecordingID;
                    }
                    else
                    {
                        // Keeps the minimum RecordingID regardless of list order.
                        if (sri.RecordingInfoFields.RecordingID < ivCurveFirstRecordingID[sri.IVCurveHeaderListIndex])
                        {
                            ivCurveFirstRecordingID[sri.IVCurveHeaderListIndex] = sri.RecordingInfoFields.RecordingID;
                        }
                    }
                    // Recordings whose voltage is int.MaxValue or int.MinValue get no point, but
                    // still count toward the first RecordingID.
                    if (sri.IVCurveVoltage != int.MaxValue && sri.IVCurveVoltage != int.MinValue)
                    {
                        // current stays 0 if SelectedValueMode matches none of the branches.
                        current = 0;
                        if (MaximumCurrent)
                        {
                            // Raw values are divided by 10000; for example, 25000 becomes 2.5.
                            current = (decimal)sri.IVCurveCurrentMaximum / 10000.0m;
                        }
                        else if (MinimumCurrent)
                        {
                            current = (decimal)sri.IVCurveCurrentMinimum / 10000.0m;
                        }
                        else if (AreaUnderTheCurve)
                        {
                            current = (decimal)(double)sri.Result.GetArea(0) / 10000.0m;
                        }
                        else if (ShowAverageCurrent)
                        {
                            current = (decimal)sri.IVCurveCurrentAverage / 10000.0m;
                        }
                        else if (ShowExtremalCurrent)
                        {
                            // Picks whichever extreme lies farther from the baseline average. With
                            // baseline 100, maximum 300 and minimum -500, the distances are 200
                            // and 600, so the minimum is used. Ties also choose the minimum.
                            int extremalMax = Math.Abs(sri.IVCurveCurrentMaximum - sri.Result.BaselineAverage);
                            int extremaleMin = Math.Abs(sri.IVCurveCurrentMinimum - sri.Result.BaselineAverage);
                            if (extremalMax > extremaleMin)
                            {
                                current = (decimal)sri.IVCurveCurrentMaximum / 10000.0m;
                            }
                            else
                            {
                                current = (decimal)sri.IVCurveCurrentMinimum / 10000.0m;
                            }
                        }
                        // Points are added in selRecInfoList order, not sorted by voltage.
                        ivCurves[sri.IVCurveHeaderListIndex].Add(new Tuple<decimal, decimal>(sri.IVCurveVoltage, current));
                    }
                }
            }

            foreach (int ivCurveFirstRecID in ivCurves.Keys)
            {
                // The table gets as many rows as the longest curve.
                setMaximalRowCountIfLarger(ivCurves[ivCurveFirstRecID].Count);

                addExportHeaderAndTypesForIVCurve(ivCurveFirstRecordingID[ivCurveFirstRecID]);
            }
        }

        private void addSamplePointForRecording(List<Tuple<decimal, decimal>> ivCurve, int t)
        {
            // A curve shorter than the current row index gets two null cells, which keeps the
            // column count fixed.
            if (t < ivCurve.Count)
            {
                templateRow.Add(ivCurve[t].Item1);
                templateRow.Add(ivCurve[t].Item2);
            }
            else
            {
                templateRow.Add(null);
                templateRow.Add(null);
            }
        }

        protected override void constructRow(long row)
        {
            foreach (int ivCurveFirstRecID in ivCurves.Keys)
            {
                // The row index is narrowed to int for list indexing.
                addSamplePointForRecording(ivCurves[ivCurveFirstRecID], (int)row);
            }
        }
    }
}
