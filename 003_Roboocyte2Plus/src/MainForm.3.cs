/*
 * Keeps the form's recording tree, its selection-derived state and its analysis plots in step.
 * Tree selections are made consistent by HandleNodeSelection, and MakeRecInfosFromSelectedNodes
 * then rebuilds the shared selRecInfos list from the selected nodes. That list feeds ShowIVPlot,
 * showDoseResponsePlot and GetBaselineCorrectionStateMultiple, so it has to be rebuilt before any
 * of them run. Three helpers set the processing check boxes to tri-state values without firing
 * their own handlers. ShowROIs and ResetStandardROIs load ROI cursors into the Analyzer and the
 * recording display, and the cursor event handlers recompute the analysis and redraw both plots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Robo2FileIO;
using Robo2PlusGUI;
using Robo2Analyzer;
using LidorSystems.IntegralUI;
using RoboPropDll;
using PropRobo2Analyzer;
using RoboTools;
using R2PlusResultProperties;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using LidorSystems.IntegralUI.Lists;

using PlateInfo = RoboPropDll.PlateInfo;

namespace Roboocyte2Plus
{
    public partial class MainForm : Form
    {
        #region MethodsNew

        #region ListTree
        /// <summary>
        /// Makes parent and child selection consistent in one pass over the top-level nodes. A
        /// focused IV-curve or series header pushes its own state down two levels. An unfocused
        /// header lets each sub-node adopt the selection of its own children. Any other node with
        /// children becomes selected, along with all its children, when it or any child is
        /// selected. Leaf nodes that are not headers are left unchanged.
        /// </summary>
        private void HandleNodeSelection(TreeListView tlv)
        {
            // inSelection is true only while this pass is changing Selected states.
            inSelection = true;
            foreach (TreeListViewNode n in tlv.Nodes)
            {
                // Every top-level node must carry a RecListViewItemTag. A null Tag throws
                // NullReferenceException on the next line, and any other type throws
                // InvalidCastException.
                RecListViewItemTag tag = (RecListViewItemTag)n.Tag;
                if (tag.IsIVCurveHeader || tag.IsSeriesHeader)
                {  
                    // The focused header's state wins. Selecting an IV header selects every step
                    // under it and every node under those steps, and deselecting it clears them
                    // all.
                    if (n.Focused)  
                    {
                        foreach (TreeListViewNode s in n.Nodes)
                        {
                            RecListViewItemTag tag2 = (RecListViewItemTag)s.Tag;
                            s.Selected = n.Selected;
                            foreach (TreeListViewNode t in s.Nodes)
                            {
                                t.Selected = n.Selected;
                            }
                        }
                    }
                    else
                    {
                        // When the header is not the focused node, selection flows upward from the
                        // grandchildren instead, one sub-node at a time.
                        foreach (TreeListViewNode s in n.Nodes)
                        {
                            HandleSubNodeSelection(s);
                        }
                    }
                }
                else
                {
                    // Once one member is selected, the whole group is selected. For example, an
                    // unselected parent with three children, one of them selected, ends with all
                    // four selected. Deselecting a single child has no effect while the parent or
                    // a sibling stays selected.
                    if (n.Nodes.Count > 0)
                    {
                        bool selnode = n.Selected;
                        foreach (TreeListViewNode s in n.Nodes)
                        {
                            if (s.Selected)
                            {
                                selnode = true;
                            }
                        }
                        n.Selected = selnode;
                        foreach (TreeListViewNode s in n.Nodes)
                        {
                            s.Selected = selnode;
                        }
                    }
                }

            }
            inSelection = false;
        }
        #endregion // ListTree

        #region IVPlot Extracts
        /// <summary>
        /// Draws the IV tab (index 0) only and does nothing when another tab is shown. Enabled,
        /// non-header recordings that belong to an IV curve are grouped by their header's list
        /// index. Each recording adds one (voltage, current) point, and the plot is rebuilt with
        /// one channel per group.
        /// </summary>
        private void ShowIVPlot() {
            if(tabControlIVDoseResponsePlots.SelectedIndex != 0) {
                return;
            }

            Dictionary<int, List<Tuple<double, double>>> ivc = new Dictionary<int, List<Tuple<double, double>>>();
            foreach (var recInfo in selRecInfos.selRecInfoList) {
                // Header rows, recordings outside any IV curve and disabled recordings are all
                // ignored.
                if(!recInfo.IsIVCurveHeader && recInfo.HasIVCurveHeader && recInfo.RecordingInfoFields.Enabled) {
                    // The group list is created before the voltage check. A group whose recordings
                    // all lack a voltage still yields an empty channel.
                    if (!ivc.ContainsKey(recInfo.IVCurveHeaderListIndex)) {
                        ivc[recInfo.IVCurveHeaderListIndex] = new List<Tuple<double, double>>();
                    }
                    // A voltage of int.MaxValue or int.MinValue excludes the recording from the
                    // points.
                    if (recInfo.IVCurveVoltage != Int32.MaxValue && recInfo.IVCurveVoltage != Int32.MinValue) {
                        double i = 0;
                        // The first plot flag that is set decides the current measure, checked in
                        // the order maximum, minimum, area, average, extremal. If no flag is set,
                        // the value stays 0. Stored values are divided by 10000, so 25000 becomes
                        // 2.5.
                        if(displayIVPlot.ShowMaximumCurrent) {
                            i = (double)recInfo.IVCurveCurrentMaximum / 10000d;
                        } else if(displayIVPlot.ShowMinimumCurrent) {
                            i = (double)recInfo.IVCurveCurrentMinimum / 10000d;
                        } else if(displayIVPlot.ShowAreaUnderTheCurve) {
                            i = (double)recInfo.IVCurveCurrentArea / 10000d;
                        } else if(displayIVPlot.ShowAverageCurrent) {
                            i = (double)recInfo.IVCurveCurrentAverage / 10000d;
                        } else if(displayIVPlot.ShowExtremalCurrent) {
                            // Extremal picks whichever of maximum and minimum lies farther from
                            // the reference. The reference is 0 when the check box's Checked is
                            // true, which includes Indeterminate; otherwise it is
                            // Result.BaselineAverage. Example, unchecked: max 3000, min -5000,
                            // baseline 1000 gives 2000 against 6000, so the minimum wins and the
                            // value is -0.5. Ties also pick the minimum.
                            int maxdist; int mindist;
                            if(checkBoxBaselineSubtraction.Checked) {
                                maxdist = Math.Abs(recInfo.IVCurveCurrentMaximum);
                                mindist = Math.Abs(recInfo.IVCurveCurrentMinimum);
                            } else {
                                maxdist = Math.Abs(recInfo.IVCurveCurrentMaximum - recInfo.Result.BaselineAverage);
                                mindist = Math.Abs(recInfo.IVCurveCurrentMinimum - recInfo.Result.BaselineAverage);
                            }
                            if(maxdist > mindist) {
                                i = (double)recInfo.IVCurveCurrentMaximum / 10000d;
                            } else {
                                i = (double)recInfo.IVCurveCurrentMinimum / 10000d;
                            }
                        }
                        // Points are added in selection order and are not sorted here.
                        ivc[recInfo.IVCurveHeaderListIndex].Add(new Tuple<double, double>((double)recInfo.IVCurveVoltage, i));
                    }
                }
            }

            // Every channel is dropped and recreated on each call, and each group's points go to
            // the index that AddChannel returns.
            displayIVPlot.RemoveChannels();
            
            foreach(var idx in ivc.Keys) {
                var newIdx = displayIVPlot.AddChannel();
                displayIVPlot.AddPointList(newIdx, ivc[idx]);
            }
        }

        /// <summary>
        /// Any change of the chosen current measure redraws the IV plot from the current selection.
        /// </summary>
        private void OnDisplayIVPlotEvtChangeCurrentValue(object sender, EventArgs e) {
            ShowIVPlot();
        }
        #endregion // IVPlot

        #region DoseResponsePlot Extracts
        /// <summary>
        /// Builds dose-response curves for the selected series and hands them to the plot when the
        /// dose-response tab (index 1) is shown and plate settings exist. Both axis labels are
        /// reset first, even on the early return, so a single-unit label from an earlier call does
        /// not persist.
        /// </summary>
        private void showDoseResponsePlot() {
            displayDoseResponsePlot.PlotAxisXLabel = "Concentration [mM]";
            displayDoseResponsePlotProperty.PlotAxisXLabel = "Concentration [mM]";

            if (tabControlIVDoseResponsePlots.SelectedIndex != 1 || plateSettings == null) {
                return;
            }

            // hash map of toplevel index to list of tuples (recording id, peak current)
            Dictionary<int, List<Tuple<int, double>>> idx2recidcurr = new Dictionary<int, List<Tuple<int, double>>>();
            // hash map of toplevel index to hash set of recording ids of the reference compounds
            Dictionary<int, HashSet<int>> idx2recrefcompset = new Dictionary<int, HashSet<int>>();
            // hash map from toplevel index to tuple (wellid, seriesid)
            Dictionary<int, Tuple<int, int>> idx2tplwellseries = new Dictionary<int, Tuple<int, int>>();
            // hash set of all recording ids
            HashSet<int> allRecIDs = new HashSet<int>();

            // Only enabled, non-header recordings that belong to a series count. The y value uses
            // the same IVCurveCurrent* fields and flag order as the IV plot, but here the flags
            // come from the dose-response plot.
            foreach (var recInfo in selRecInfos.selRecInfoList) {
                if (!recInfo.IsSeriesHeader && recInfo.HasSeriesHeader && recInfo.RecordingInfoFields.Enabled) {
                    if (!idx2recidcurr.ContainsKey(recInfo.SeriesHeaderListIndex)) {
                        idx2recidcurr[recInfo.SeriesHeaderListIndex] = new List<Tuple<int, double>>();
                        idx2recrefcompset[recInfo.SeriesHeaderListIndex] = new HashSet<int>();
                        // The first recording seen in a group supplies that group's well and
                        // series identity.
                        idx2tplwellseries[recInfo.SeriesHeaderListIndex] = new Tuple<int, int>(recInfo.RecordingInfoFields.WellID, recInfo.RecordingInfoFields.SeriesID);
                    }
                    double i = 0;
                    if (displayDoseResponsePlot.ShowMaximumCurrent) {
                        i = (double)recInfo.IVCurveCurrentMaximum / 10000d;
                    } else if (displayDoseResponsePlot.ShowMinimumCurrent) {
                        i = (double)recInfo.IVCurveCurrentMinimum / 10000d;
                    } else if (displayDoseResponsePlot.ShowAreaUnderTheCurve) {
                        i = (double)recInfo.IVCurveCurrentArea / 10000d;
                    } else if (displayDoseResponsePlot.ShowAverageCurrent) {
                        i = (double)recInfo.IVCurveCurrentAverage / 10000d;
                    } else if (displayDoseResponsePlot.ShowExtremalCurrent) {
                        int maxdist; int mindist;
                        if (checkBoxBaselineSubtraction.Checked) {
                            maxdist = Math.Abs(recInfo.IVCurveCurrentMaximum);
                            mindist = Math.Abs(recInfo.IVCurveCurrentMinimum);
                        } else {
                            maxdist = Math.Abs(recInfo.IVCurveCurrentMaximum - recInfo.Result.BaselineAverage);
                            mindist = Math.Abs(recInfo.IVCurveCurrentMinimum - recInfo.Result.BaselineAverage);
                        }
                        if (maxdist > mindist) {
                            i = (double)recInfo.IVCurveCurrentMaximum / 10000d;
                        } else {
                            i = (double)recInfo.IVCurveCurrentMinimum / 10000d;
                        }
                    }
                    idx2recidcurr[recInfo.SeriesHeaderListIndex].Add(new Tuple<int, double>(recInfo.RecordingInfoFields.RecordingID, i));
                    // Reference-compound recordings stay in the group's list and in allRecIDs, and
                    // are also marked here so they can be split off later.
                    if(recInfo.RecordingTagString == "RefCompound") {
                        idx2recrefcompset[recInfo.SeriesHeaderListIndex].Add(recInfo.RecordingInfoFields.RecordingID);
                    }
                    // Every collected recording ID goes into one concentration query, which is
                    // limited to the plate's standard analysis ROI and asks for mM.
                    allRecIDs.Add(recInfo.RecordingInfoFields.RecordingID);
                }
            }

            // get concentrations
            Dictionary<int, Tuple<decimal, string>> recid2conc = dbQueryHelper.QueryDoseResponseCurve(
                allRecIDs, plateSettings.PlateInfo.guid, AnalyzerResult.STD_ANALYSIS_ROI, "mM", true);

            // no concentration information
            if (recid2conc.Count < 1) {
                // If no selected recording has a concentration, all curves are removed and no new
                // collection is set.
                displayDoseResponsePlot.RemoveAllDRCs();
                return;
            }

            // set of unit strings
            HashSet<string> unitStrings = new HashSet<string>();
            // dose response curve container
            DoseResponseCurveCollection drccol = new DoseResponseCurveCollection(new DRCurveEqualityComparer());

            // Each group gets a curve ID made from its well name, series ID, the plot's current y
            // mode and its recording IDs in selection order. If doseResponseCurves already holds
            // that key, the stored curve is reused as-is and its points are not recomputed from
            // the current values.
            foreach (var idx in idx2recidcurr.Keys) {
                DoseResponseCurveID drcid = new DoseResponseCurveID(
                    plateSettings.Config.GetWellNameFromIndex(idx2tplwellseries[idx].Item1),
                    idx2tplwellseries[idx].Item2,
                    displayDoseResponsePlot.YValueMode.TranslateToCurrentMode(),
                    idx2recidcurr[idx].Select(n => n.Item1).ToList());
                // first, check if we already have this drc
                if (doseResponseCurves.ContainsKey(drcid)) {
                    drccol.Add(doseResponseCurves[drcid]);
                    continue;
                }
                var points = new List<Tuple<double, double>>();
                var refcomppoints = new List<Tuple<double, double>>();
                // it is a new drc, so we need to do some things
                foreach (var recidcurr in idx2recidcurr[idx]) {
                    // process concentrations information
                    if (recid2conc.ContainsKey(recidcurr.Item1)) {
                        // Recordings with no concentration are dropped from both point lists.
                        // Every concentration that is used adds its unit string to the set.
                        if (!idx2recrefcompset[idx].Contains(recidcurr.Item1)) {
                            points.Add(new Tuple<double, double>((double)recid2conc[recidcurr.Item1].Item1, recidcurr.Item2));
                        } else {
                            refcomppoints.Add(new Tuple<double, double>((double)recid2conc[recidcurr.Item1].Item1, recidcurr.Item2));
                        }
                        // add unit string {might not be in a list, but a set}
                        unitStrings.Add(recid2conc[recidcurr.Item1].Item2);
                    }
                }
                // Tuple ordering sorts by concentration, then by current. For example, (0.3, 1.2)
                // and (0.1, 2.0) become (0.1, 2.0), (0.3, 1.2). The x and y lists are then split
                // off in that same order, so they stay paired.
                points.Sort ();
                refcomppoints.Sort();
                // Test-compound points are passed as separate x and y lists, while reference
                // points are passed as tuples.
                DoseResponseCurve drc = new DoseResponseCurve(
                    drcid,
                    points.Select(n => n.Item1).ToList(),
                    points.Select(n => n.Item2).ToList(),
                    refcomppoints);
                drccol.Add(drc);
            }
            
            // set plot label in case there is exactly one unit string
            if(unitStrings.Count == 1) {
                // With exactly one unit among all curves, both labels become "{unit} [mM]". With
                // none or several, they keep "Concentration [mM]".
                displayDoseResponsePlot.PlotAxisXLabel = string.Format("{0} [mM]", unitStrings.ToList()[0]);
                displayDoseResponsePlotProperty.PlotAxisXLabel = string.Format("{0} [mM]", unitStrings.ToList()[0]);
            }

            // Only the main dose-response plot receives the curves; the property plot only gets
            // its label set here.
            displayDoseResponsePlot.SetDoseResponseCurves(drccol);
        }

        /// <summary>
        /// A change of the current measure redraws the dose-response curves.
        /// </summary>
        private void OnDisplayDoseResponsePlotEvtChangeCurrentValue(object sender, EventArgs e) {
            showDoseResponsePlot();
        }

        /// <summary>
        /// Recomputes the curves whenever the plot asks for a redraw to update the curve fit.
        /// </summary>
        private void OnDisplayDoseResponsePlotEvtRedrawToUpdateCurveFit(object sender, EventArgs e) {
            showDoseResponsePlot();
        }
        #endregion // DoseResponsePlot

        #region Help functions
        /// <summary>
        /// Applies the group rule one level down: the sub-node and all its children become selected
        /// if it or any child is selected. A sub-node with no children is left as it is.
        /// </summary>
        private static void HandleSubNodeSelection(TreeListViewNode subNode)
        {
            if (subNode.Nodes.Count > 0)
            {
                bool selsub = subNode.Selected;
                foreach (TreeListViewNode t in subNode.Nodes)
                {
                    if (t.Selected)
                    {
                        selsub = true;
                    }
                }
                subNode.Selected = selsub;
                foreach (TreeListViewNode t in subNode.Nodes)
                {
                    t.Selected = selsub;
                }
            }
        }

        /// <summary>
        /// Sets the baseline check box from two flags: on and off together, or neither, gives
        /// Indeterminate. Only off gives Unchecked, and only on gives Checked. The handler is
        /// detached first so this programmatic change does not fire it. Because delegate equality
        /// compares target and method, the new delegate instance removes the existing subscription,
        /// and the box ends with the handler attached.
        /// </summary>
        private void UpdateCheckBoxBaselineSubtractionState(bool OneBaselineOn, bool OneBaselineOff)
        {
            checkBoxBaselineSubtraction.CheckStateChanged -= new System.EventHandler(OnCheckBoxBaselineSubtractionCheckedChanged);
            if ((OneBaselineOff && OneBaselineOn) || (!OneBaselineOn && !OneBaselineOff))
            {
                checkBoxBaselineSubtraction.CheckState = CheckState.Indeterminate;
            }
            else
            {
                if (OneBaselineOff)
                {
                    checkBoxBaselineSubtraction.CheckState = CheckState.Unchecked;
                }
                else
                {
                    checkBoxBaselineSubtraction.CheckState = CheckState.Checked;
                }
            }
            checkBoxBaselineSubtraction.CheckStateChanged += new System.EventHandler(OnCheckBoxBaselineSubtractionCheckedChanged);
        }

        /// <summary>
        /// Maps the two drift flags to a state with the same rules and handler detach/reattach
        /// pattern as the baseline check box.
        /// </summary>
        private void UpdateCheckBoxDriftCorrectionState(bool OneDriftOn, bool OneDriftOff)
        {
            checkBoxDriftCorrection.CheckStateChanged -= new System.EventHandler(OnCheckBoxDriftCorrectionCheckedChanged);
            if ((OneDriftOff && OneDriftOn) || (!OneDriftOn && !OneDriftOff))
            {
                checkBoxDriftCorrection.CheckState = CheckState.Indeterminate;
            }
            else
            {
                if (OneDriftOff)
                {
                    checkBoxDriftCorrection.CheckState = CheckState.Unchecked;
                }
                else
                {
                    checkBoxDriftCorrection.CheckState = CheckState.Checked;
                }
            }
            checkBoxDriftCorrection.CheckStateChanged += new System.EventHandler(OnCheckBoxDriftCorrectionCheckedChanged);
        }

        /// <summary>
        /// When no recording has leak enabled, the box is disabled and its CheckState is left
        /// untouched. Otherwise it is enabled and gets a tri-state value from the two flags by the
        /// same rules as the other boxes, again with its handler detached.
        /// </summary>
        private void UpdateCheckBoxLeakSubtractionState(bool OneLeakSubtractionOn, bool OneLeakSubtractionOff, bool atLeastOneLeakEanbled)
        {
            checkBoxLeakSubtraction.CheckStateChanged -= new System.EventHandler(OnCheckBoxLeakSubtractionCheckedChanged);
            if (atLeastOneLeakEanbled)
            {
                checkBoxLeakSubtraction.Enabled = true; //enable the checkbox if at least one leak is enabled; unchecked means no leak subtraction
                if ((OneLeakSubtractionOff && OneLeakSubtractionOn) || (!OneLeakSubtractionOn && !OneLeakSubtractionOff))
                {
                    checkBoxLeakSubtraction.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    if (OneLeakSubtractionOn)
                    {
                        checkBoxLeakSubtraction.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        checkBoxLeakSubtraction.CheckState = CheckState.Unchecked;
                    }
                }
            }
            else
            {
                checkBoxLeakSubtraction.Enabled = false;
            }
            checkBoxLeakSubtraction.CheckStateChanged += new System.EventHandler(OnCheckBoxLeakSubtractionCheckedChanged);
        }

        /// <summary>
        /// Derives the baseline state from the enabled selected recordings only. A mix of on and
        /// off gives Indeterminate, as does an empty selection or one where every recording is
        /// disabled.
        /// </summary>
        private CheckState GetBaselineCorrectionStateMultiple()
        {
            bool CheckStateOn = false;
            bool CheckStateOff = false;
            foreach (var t in selRecInfos.selRecInfoList)
            {
                if (t.RecordingInfoFields.Enabled)
                {
                    if (t.RecordingInfoFields.BaselineCorrectionOn)
                    {
                        CheckStateOn = true;
                    }
                    else
                    {
                        CheckStateOff = true;
                    }
                }
            }
            if ((CheckStateOn && CheckStateOff) || (!CheckStateOn && !CheckStateOff))
            {
                return CheckState.Indeterminate;
            }
            else
            {
                return CheckStateOn ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        #endregion // Help functions

        #region Node selection handling
        /// <summary>
        /// Rebuilds selRecInfos in the order of the tree's SelectedNodes. A node is skipped when
        /// its recording ID is -1 or equals the ID added just before it. Only consecutive
        /// duplicates are caught, so IDs A, B, A give three entries. Nodes without a tag are only
        /// logged.
        /// </summary>
        private void MakeRecInfosFromSelectedNodes(TreeListView tlv) {
            selRecInfos.Clear();
            int previousRecID = -1;
            foreach (TreeListViewNode n in tlv.SelectedNodes) {
                var tag = (RecListViewItemTag)n.Tag;
                // The null test comes first so the ID checks never read a missing tag. Nodes with
                // a null tag fall through to the logging branch.
                if (tag != null && (tag.RecordingInfoFields.RecordingID == previousRecID || tag.RecordingInfoFields.RecordingID == -1)) {
                    continue;
                }
                if (tag == null) {
                    DebugPrintList("Select group: item index: {0}", n.Index);
                } else {
                    // previousRecID changes only when an entry is actually added.
                    previousRecID = tag.RecordingInfoFields.RecordingID;
                    DebugPrintList("list selected: well: {0}, recID: {1}, index: {2}",
                            tag.RecordingInfoFields.WellID,
                            tag.RecordingInfoFields.RecordingID,
                            n.Index
                            );
                    int childNodeCount = n.GetNodeCount(true);
                    var recInfo = CreateSelectedRecInfoFromItemTag(n.Index, n.FlatIndex, childNodeCount, tag);
                    selRecInfos.Add(recInfo);
                }
            }

        }

        /// <summary>
        /// Copies the list tag's IV, series and header data into a new SelectedRecInfo, with the
        /// channel fixed to PropAmplifier.CHID_IC. Every call also runs one ROI-index lookup and
        /// one valve-info query for the recording.
        /// </summary>
        private SelectedRecInfo CreateSelectedRecInfoFromItemTag(int nodeIndex, int flatIndex, int childNodeCount, RecListViewItemTag rlvTag) {
            var recInfo = new SelectedRecInfo();
            recInfo.ChannelID = PropAmplifier.CHID_IC;
            recInfo.ListViewIndex = nodeIndex;
            recInfo.FlatListIndex = flatIndex;
            recInfo.RecordingInfoFields = rlvTag.RecordingInfoFields.Copy();
            recInfo.RoiIDs = GetRoiIndicesFromDB(rlvTag.RecordingInfoFields.RecordingID);
            recInfo.ChildNodeCount = childNodeCount;
            // ValveInfoList is set only after RecordingInfoFields has been assigned to recInfo;
            // assigning the fields afterwards would replace the object holding it.
            recInfo.RecordingInfoFields.ValveInfoList = dbQueryHelper.GetValveInfo(rlvTag.RecordingInfoFields.RecordingID);
            recInfo.IsIVCurveHeader = rlvTag.IsIVCurveHeader;
            recInfo.ProtocolName = rlvTag.ProtocolName;
            recInfo.HasIVCurveHeader = rlvTag.HasIVCurveHeader;
            recInfo.IVCurveHeaderListIndex = rlvTag.IVCurveHeaderListIndex;
            recInfo.IVCurveVoltage = rlvTag.IVCurveVoltage;
            recInfo.IVCurveCurrentMaximum = rlvTag.IVCurveCurrentMaximum;
            recInfo.IVCurveCurrentMinimum = rlvTag.IVCurveCurrentMinimum;
            recInfo.IVCurveCurrentAverage = rlvTag.IVCurveCurrentAverage;
            recInfo.IVCurveCurrentArea = rlvTag.IVCurveCurrentArea;
            recInfo.IsSeriesHeader = rlvTag.IsSeriesHeader;
            recInfo.HasSeriesHeader = rlvTag.HasSeriesHeader;
            recInfo.SeriesHeaderListIndex = rlvTag.SeriesHeaderListIndex;
            recInfo.AllRoiFields = rlvTag.AllRoiFields.Copy();
            recInfo.RecordingTagString = rlvTag.RecordingTagString;

            return recInfo;
        }

        /// <summary>
        /// Reads RoiIndex values from the in-memory AnalysisROIs table for this plate and
        /// recording, in table row order, without sorting. plateSettings must be set, and a DBNull
        /// in RecordingID or RoiIndex makes Field&lt;int&gt; throw.
        /// </summary>
        private List<int> GetRoiIndicesFromDB(int recID) {
            EnumerableRowCollection<int> roiQuery = roboocyte2DataSet.Tables["AnalysisROIs"].AsEnumerable()
                    .Where(roiID => roiID.Field<string>("PlateID") == plateSettings.PlateInfo.PlateID && roiID.Field<int>("RecordingID") == recID)
                    .Select(roiID => roiID.Field<int>("RoiIndex"));
            return roiQuery.ToList();
        }

        #endregion // Node selection handling

        #region REC_PLOT
         /// <summary>
         /// Acts only on the first enabled recording that is not an IV-curve header and stops after
         /// it. Display cursors come from that recording's own AllRoiFields. Analyzer baseline,
         /// analysis and drift cursors come from the ROI fields read through dbQueryHelper. Extra
         /// analysis ROIs come from the dataset table, and ApplyROIs runs once after all of them
         /// are set.
         /// </summary>
         private void ShowROIs(List<SelectedRecInfo> selRecInfo) {
            
            foreach (var recInfo in selRecInfo) {
                if (!recInfo.IsIVCurveHeader && recInfo.RecordingInfoFields.Enabled) {
                    // Delete ROI Cursors
                    ResetStandardROIs(recInfo);

                    AllRoiFields roiFields = dbQueryHelper.GetDBAllRoiFields(plateSettings.PlateInfo.PlateID, recInfo.RecordingInfoFields.WellID, recInfo.RecordingInfoFields.RecordingID);
                    Analyzer.SetBaselineROI(roiFields.GetBaselineLeftTime(recInfo.RecordingInfoFields.SampleRate), roiFields.GetBaselineRightTime(recInfo.RecordingInfoFields.SampleRate));
                    Analyzer.SetAnalysisROI(roiFields.GetDefaultAnalysisRoiLeftTime(recInfo.RecordingInfoFields.SampleRate), roiFields.GetDefaultAnalysisRoiRightTime(recInfo.RecordingInfoFields.SampleRate));
                    Analyzer.SetDriftCursors(roiFields.GetDriftCorrectionLeftTime(recInfo.RecordingInfoFields.SampleRate), roiFields.GetDriftCorrectionRightTime(recInfo.RecordingInfoFields.SampleRate));

                    var analysisRoisTable = roboocyte2DataSet.Tables["AnalysisROIs"];
                    var roiQuery = from rois in analysisRoisTable.AsEnumerable()
                                  where rois.Field<string>("PlateID") == plateSettings.PlateInfo.PlateID &&
                                  rois.Field<int>("WellID") == recInfo.RecordingInfoFields.WellID &&
                                  rois.Field<int>("RecordingID") == recInfo.RecordingInfoFields.RecordingID
                                  orderby rois.Field<int>("RoiIndex")
                                  select new {cL = rois.Field<int>("AnalysisCursorLeft"), cR = rois.Field<int>("AnalysisCursorRight")};
                    
                    // skip first roi
                    var skip = 0;
                    // Rows come ordered by RoiIndex. The lowest one is skipped, and every later
                    // row is converted from samples to time and added as an extra analysis ROI.
                    // Rows with indices 0, 1 and 2 therefore add two extra ROIs.
                    foreach (var roi in roiQuery) {
                        if(skip != 0) {
                             Analyzer.AddAdditionalAnalysisROI(Conv.SamplesToTime(roi.cL, recInfo.RecordingInfoFields.SampleRate), Conv.SamplesToTime(roi.cR, recInfo.RecordingInfoFields.SampleRate)); 
                        }
                        skip++;
                    }
                    Analyzer.ApplyROIs();
                    break;
                }
            }
        }
        #endregion // REC_PLOT

         /// <summary>
         /// Removes the four standard cursors by their display IDs, then adds them again at the
         /// recording's ROI times. Baseline is blue, the analysis ROI is red, and the two
         /// drift-correction lines are green-yellow. All times are converted from samples with the
         /// recording's sample rate.
         /// </summary>
         private void ResetStandardROIs(SelectedRecInfo recInfo) {
            displayRecording.RemoveROICursor(AnalysisROIs.BASELINE_ROI_DISPLAY_ID);
            displayRecording.RemoveROICursor(AnalysisROIs.ANALYSIS_ROI_DISPLAY_ID);
            displayRecording.RemoveLineCursor(AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID);
            displayRecording.RemoveLineCursor(AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID);

            displayRecording.AddROICursor(AnalysisROIs.BASELINE_ROI_DISPLAY_ID, Color.Blue,
                                recInfo.AllRoiFields.GetBaselineLeftTime(recInfo.RecordingInfoFields.SampleRate),
                                recInfo.AllRoiFields.GetBaselineRightTime(recInfo.RecordingInfoFields.SampleRate), true);
            displayRecording.AddROICursor(AnalysisROIs.ANALYSIS_ROI_DISPLAY_ID, Color.Red,
                                recInfo.AllRoiFields.GetDefaultAnalysisRoiLeftTime(recInfo.RecordingInfoFields.SampleRate),
                                recInfo.AllRoiFields.GetDefaultAnalysisRoiRightTime(recInfo.RecordingInfoFields.SampleRate), true);
            displayRecording.AddLineCursor(Color.GreenYellow, recInfo.AllRoiFields.GetDriftCorrectionLeftTime(recInfo.RecordingInfoFields.SampleRate), true);
            displayRecording.AddLineCursor(Color.GreenYellow, recInfo.AllRoiFields.GetDriftCorrectionRightTime(recInfo.RecordingInfoFields.SampleRate), true);
           
        }

        /// <summary>
        /// After an ROI cursor moves, the analysis is updated first so both plots read the new
        /// values. The dose-response curves are cleared before being rebuilt. If that tab is not
        /// shown, showDoseResponsePlot returns early and the plot stays empty. The finally block
        /// restores the mouse cursor even when one of the steps throws.
        /// </summary>
        private void OnDisplayRecordingEvtROICursor(object sender, Robo2DataDisplay.PanelIOC.ROICursorEventArgs e) {
             try {
                 this.Cursor = Cursors.WaitCursor;
                 UpdateAnalysisFromROIChange(e);
                 ShowIVPlot();        
                 displayDoseResponsePlot.RemoveAllDRCs();
                 showDoseResponsePlot();
             } finally {
                 this.Cursor = Cursors.Default;
             }
         }

        /// <summary>
        /// Uses the same update order and wait-cursor handling as the ROI handler, but the analysis
        /// update comes from a moved line cursor.
        /// </summary>
        private void OnDisplayRecordingEvtLineCursor(object sender, Robo2DataDisplay.PanelIOC.LineCursorEventArgs e) {
            try {
                this.Cursor = Cursors.WaitCursor;
                UpdateAnalysisFromLineCursorChange(e);
                ShowIVPlot();
                displayDoseResponsePlot.RemoveAllDRCs();
                showDoseResponsePlot();
            } finally {
                this.Cursor = Cursors.Default;
            }
        }

        #endregion
    }
}
