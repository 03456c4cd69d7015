/*
 * Handles the main form's checkbox and tree-list events and keeps the five tree-list views, the
 * dataset tables and the plots in step. The baseline and leak checkboxes write their state into
 * columns of the settings list for every selected recording, then redraw the IV and dose-response
 * plots. Helper methods push correction flags into the CorrectionROIs or PlateRecordings tables
 * and into the node tags of the other lists, found by recording ID. A selection in any list
 * rebuilds the selected recording infos, reloads and re-analyzes them, redraws the traces, and
 * then mirrors the checked and selected states into the other lists by node index. The flags
 * inSelection, isDBUpdateSuspended and isPlotUpdateSuspended decide whether nested handlers run
 * and whether the database and plots are written.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using LidorSystems.IntegralUI;

using System.Linq;
using System.Data;

using LidorSystems.IntegralUI.Lists;
using PropRobo2Analyzer;
using Robo2FileIO;
using Robo2PlusGUI;
using RoboPropDll;
using RoboTools;


namespace Roboocyte2Plus
{
    public partial class MainForm
        : Form
    {
        #region checkbox events

        /// <summary>
        /// Applies the baseline checkbox to column 4 of every settings node of each selected
        /// recording, skipping IV curve headers, and then redraws both plots. The wait cursor is
        /// restored in finally, so it is reset even if the loop or a plot call throws.
        /// </summary>
        private void OnCheckBoxBaselineSubtractionCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                fromControlCheckBox = true;

                this.tlvSettings.SuspendUpdate();
                this.tlvResults.SuspendUpdate();

                // Only recordings in the current selection are touched; with an empty selection
                // nothing changes in the lists, but both plots are still redrawn.
                foreach (SelectedRecInfo recInfo in this.selRecInfos.selRecInfoList)
                {
                    // IV curve headers group sweeps and are skipped here, so only the sweep or
                    // recording rows get the new value.
                    if (!recInfo.IsIVCurveHeader)
                    {
                        List<TreeListViewNode> nodes = this.listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
                        foreach (TreeListViewNode node in nodes)
                        {
                            // A recording can map to several settings nodes (GetNodesFromRecID
                            // returns a list), and each one gets the same checkbox value.
                            node.SubItems[4].Value = this.checkBoxBaselineSubtraction.Checked;
                        }

                        bool baselineOff = recInfo.RecordingInfoFields.BaselineCorrectionOn;
                    }
                }

                // Updates resume in the reverse order of the suspends, so the last list suspended
                // is the first resumed.
                this.tlvResults.ResumeUpdate();
                this.tlvSettings.ResumeUpdate();

                // The IV plot is redrawn once after all nodes have changed, not once per node.
                ShowIVPlot();
                // Existing dose-response curves are removed first, so the redraw starts from an
                // empty plot rather than adding to old curves.
                displayDoseResponsePlot.RemoveAllDRCs();
                showDoseResponsePlot();

                fromControlCheckBox = false;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same flow as the baseline handler, but it writes the leak-subtraction checkbox into
        /// column 9 of the settings nodes.
        /// </summary>
        private void OnCheckBoxLeakSubtractionCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                fromControlCheckBox = true;

                this.tlvSettings.SuspendUpdate();
                this.tlvResults.SuspendUpdate();

                foreach (SelectedRecInfo recInfo in this.selRecInfos.selRecInfoList)
                {
                    if (!recInfo.IsIVCurveHeader)
                    {
                        List<TreeListViewNode> nodes = this.listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
                        foreach (TreeListViewNode node in nodes)
                        {
                            // Column 9 holds the leak-subtraction value in the settings list;
                            // changing the column layout means changing this index.
                            node.SubItems[9].Value = this.checkBoxLeakSubtraction.Checked;
                        }

                        bool leakSubtractionOff = recInfo.RecordingInfoFields.LeakSubtractionOn;
                    }
                }

                this.tlvResults.ResumeUpdate();
                this.tlvSettings.ResumeUpdate();

                ShowIVPlot();
                displayDoseResponsePlot.RemoveAllDRCs();
                showDoseResponsePlot();

                fromControlCheckBox = false;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// Sets BaselineCorrectionOn on every CorrectionROIs row that matches the current plate,
        /// well and recording. Zero matches is allowed and only changes nothing. The table is saved
        /// only when database updates are not suspended.
        /// </summary>
        private void UpdateDBBaselineCorrectionState(bool isChecked, RecListViewItemTag rlvTag)
        {
            // The query is lazy, so the rows are filtered when the foreach runs, using the plate
            // ID current at that moment.
            var rois = from rois1 in roboocyte2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                       where rois1.Field<string>("PlateID") == this.plateSettings.PlateInfo.PlateID
                       && rois1.Field<Int32>("WellID") == rlvTag.RecordingInfoFields.WellID
                       && rois1.Field<Int32>("RecordingID") == rlvTag.RecordingInfoFields.RecordingID
                       select rois1;

            // Unlike the leak and drift versions, this one uses foreach rather than Single, so
            // several ROI rows for one recording are all updated.
            foreach (var row in rois)
            {
                row.SetField<bool>("BaselineCorrectionOn", isChecked);
            }

            // While updates are suspended the change stays only in the in-memory dataset until a
            // later Update call saves it.
            if (!isDBUpdateSuspended)
            {
                this.tableAdapterManager.CorrectionROIsTableAdapter.Update(this.roboocyte2DataSet.CorrectionROIs);
            }
        }

        /// <summary>
        /// Writes the leak-subtraction flag into the PlateRecordings row of one recording, matched
        /// by plate, well and recording ID, and saves the table unless database updates are
        /// suspended.
        /// </summary>
        private void UpdateDBLeakSubtractionState(bool isChecked, RecListViewItemTag rlvTag)
        {
            var rows = from rois1 in roboocyte2DataSet.Tables["PlateRecordings"].AsEnumerable()
                       where rois1.Field<string>("PlateID") == this.plateSettings.PlateInfo.PlateID
                       && rois1.Field<Int32>("WellID") == rlvTag.RecordingInfoFields.WellID
                       && rois1.Field<Int32>("RecordingID") == rlvTag.RecordingInfoFields.RecordingID
                       select rois1;

            // Single throws InvalidOperationException if no row or more than one row matches, so
            // each plate, well and recording must have exactly one PlateRecordings row.
            DataRow row = rows.Single();
            row.SetField<bool>("LeakSubtractionOn", isChecked);

            if (!isDBUpdateSuspended)
            {
                this.tableAdapterManager.PlateRecordingsTableAdapter.Update(this.roboocyte2DataSet.PlateRecordings);
            }
        }

        /// <summary>
        /// Copies the baseline flag into the tags of the results, info, liquids and injection-info
        /// lists for one recording ID. The settings list is not touched, so those four lists stay
        /// in step with it.
        /// </summary>
        private void UpdateOtherTlvBaselineCorrectionState(bool isChecked, int recID)
        {
            List<TreeListViewNode> resultNodes = this.listItemMaps.GetNodesFromRecID(tlvResults.Name, recID);
            foreach (TreeListViewNode node in resultNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.BaselineCorrectionOn = isChecked;
            }

            List<TreeListViewNode> infoNodes = this.listItemMaps.GetNodesFromRecID(tlvInfo.Name, recID);
            foreach (TreeListViewNode node in infoNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.BaselineCorrectionOn = isChecked;
            }

            List<TreeListViewNode> liquidNodes = this.listItemMaps.GetNodesFromRecID(tlvLiquids.Name, recID);
            foreach (TreeListViewNode node in liquidNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.BaselineCorrectionOn = isChecked;
            }

            List<TreeListViewNode> injectionInfoNodes = this.listItemMaps.GetNodesFromRecID(tlvInjectionInfos.Name, recID);
            foreach (TreeListViewNode node in injectionInfoNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.BaselineCorrectionOn = isChecked;
            }
        }

        /// <summary>
        /// Same as the baseline version for the leak-subtraction flag. It only updates the tag
        /// data, not the displayed subitems.
        /// </summary>
        private void UpdateOtherTlvLeakSubtractionState(bool isChecked, int recID)
        {
            List<TreeListViewNode> resultNodes = this.listItemMaps.GetNodesFromRecID(tlvResults.Name, recID);
            foreach (TreeListViewNode node in resultNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.LeakSubtractionOn = isChecked;
            }

            List<TreeListViewNode> infoNodes = this.listItemMaps.GetNodesFromRecID(tlvInfo.Name, recID);
            foreach (TreeListViewNode node in infoNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.LeakSubtractionOn = isChecked;
            }

            List<TreeListViewNode> liquidNodes = this.listItemMaps.GetNodesFromRecID(tlvLiquids.Name, recID);
            foreach (TreeListViewNode node in liquidNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.LeakSubtractionOn = isChecked;
            }

            List<TreeListViewNode> injectionInfoNodes = this.listItemMaps.GetNodesFromRecID(tlvInjectionInfos.Name, recID);
            foreach (TreeListViewNode node in injectionInfoNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.LeakSubtractionOn = isChecked;
            }
        }

        /// <summary>
        /// Sets DriftCorrectionOn on the single CorrectionROIs row of the recording and saves the
        /// table unless updates are suspended.
        /// </summary>
        private void UpdateDBDriftCorrectionState(bool isChecked, RecListViewItemTag rlvTag)
        {
            var rois = from rois1 in roboocyte2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                       where rois1.Field<string>("PlateID") == this.plateSettings.PlateInfo.PlateID
                       && rois1.Field<Int32>("WellID") == rlvTag.RecordingInfoFields.WellID
                       && rois1.Field<Int32>("RecordingID") == rlvTag.RecordingInfoFields.RecordingID
                       select rois1;

            // Unlike the baseline update, Single makes a missing or duplicate correction row throw
            // instead of being skipped.
            DataRow row = rois.Single();
            row.SetField<bool>("DriftCorrectionOn", isChecked);

            if (!isDBUpdateSuspended)
            {
                this.tableAdapterManager.CorrectionROIsTableAdapter.Update(this.roboocyte2DataSet.CorrectionROIs);
            }
        }

        /// <summary>
        /// Copies the drift flag into the tags of the same four lists as the baseline and leak
        /// versions, by recording ID.
        /// </summary>
        private void UpdateOtherTlvDriftCorrectionState(bool isChecked, int recID)
        {
            List<TreeListViewNode> resultNodes = this.listItemMaps.GetNodesFromRecID(tlvResults.Name, recID);
            foreach (TreeListViewNode node in resultNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.DriftCorrectionOn = isChecked;
            }

            List<TreeListViewNode> infoNodes = this.listItemMaps.GetNodesFromRecID(tlvInfo.Name, recID);
            foreach (TreeListViewNode node in infoNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.DriftCorrectionOn = isChecked;
            }

            List<TreeListViewNode> liquidNodes = this.listItemMaps.GetNodesFromRecID(tlvLiquids.Name, recID);
            foreach (TreeListViewNode node in liquidNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.DriftCorrectionOn = isChecked;
            }

            List<TreeListViewNode> injectionInfoNodes = this.listItemMaps.GetNodesFromRecID(tlvInjectionInfos.Name, recID);
            foreach (TreeListViewNode node in injectionInfoNodes)
            {
                ((RecListViewItemTag)node.Tag).RecordingInfoFields.DriftCorrectionOn = isChecked;
            }
        }

        /// <summary>
        /// Sets the drift flag on the selected recording infos whose recording ID matches the tag.
        /// When enabled is true it also re-analyzes them and writes the results to the trace, the
        /// AnalysisROIs rows and the lists. withResume lets a caller that already suspended
        /// tlvResults leave the suspend and resume to itself.
        /// </summary>
        private void UpdateDriftCorrectionAnalysis(bool correctionOn, RecListViewItemTag rlvTag, bool enabled, bool withResume)
        {
            // When withResume is false the caller owns suspending and resuming tlvResults, so
            // batched calls cause only one repaint.
            if (withResume)
            {
                this.tlvResults.SuspendUpdate();
            }

            foreach (SelectedRecInfo recInfo in this.selRecInfos.selRecInfoList)
            {
                // More than one selected info can share a recording ID, and each of them is
                // updated.
                if (recInfo.RecordingInfoFields.RecordingID == rlvTag.RecordingInfoFields.RecordingID)
                {
                    recInfo.RecordingInfoFields.DriftCorrectionOn = correctionOn;

                    // With enabled false only the flag changes, and the old result and trace stay
                    // as they are until the next analysis.
                    if (enabled)
                    {
                        AnalyzerResult analyzerResult = AnalyzeRecording(recInfo);
                        recInfo.Result = analyzerResult;

                        this.UpdateDisplayRecordingTrace(recInfo, analyzerResult);

                        // The result is written to the dataset rows first and then to the list, so
                        // both hold the same analyzer result.
                        var rows = dbQueryHelper.GetAnalysisRoisFromDB(this.plateSettings.PlateInfo.PlateID, recInfo.RecordingInfoFields.WellID, recInfo.RecordingInfoFields.RecordingID);
                        this.WriteDBAnalysisROIsResultFields(recInfo, rows, analyzerResult);

                        this.WriteTlvAnalysisROIsResultFields(recInfo, analyzerResult);
                    }
                }
            }

            // Both tables are saved together here, the correction flags and the analysis ROI
            // results, unless database updates are suspended.
            if (!isDBUpdateSuspended)
            {
                this.tableAdapterManager.CorrectionROIsTableAdapter.Update(this.roboocyte2DataSet.CorrectionROIs);
                this.tableAdapterManager.AnalysisROIsTableAdapter.Update(this.roboocyte2DataSet.AnalysisROIs);
            }

            if (withResume)
            {
                this.tlvResults.ResumeUpdate();
            }
        }

        #endregion

        #region view events


        /// <summary>
        /// All five AfterSelect handlers pass their own list to the shared handler, so selecting in
        /// any list behaves the same way.
        /// </summary>
        private void tlvResults_AfterSelect(object sender, ObjectEventArgs e)
        {
            HandleTlvAfterSelect(tlvResults);
        }

        private void tlvSettings_AfterSelect(object sender, ObjectEventArgs e)
        {
            HandleTlvAfterSelect(tlvSettings);
        }

        private void tlvInfo_AfterSelect(object sender, ObjectEventArgs e)
        {
            HandleTlvAfterSelect(tlvInfo);
        }

        private void tlvLiquids_AfterSelect(object sender, ObjectEventArgs e)
        {
            HandleTlvAfterSelect(tlvLiquids);
        }

        private void tlvInjectionInfos_AfterSelect(object sender, ObjectEventArgs e)
        {
            HandleTlvAfterSelect(tlvInjectionInfos);
        }

        private void menuFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region tlvAfterSelect

        /// <summary>
        /// Runs the full selection update for the list the user clicked, then copies that list's
        /// selection into the other lists. Does nothing while inSelection is set or when nothing is
        /// selected. The two caught exception types are shown as messages about data that does not
        /// match the database, so the form keeps running.
        /// </summary>
        private void HandleTlvAfterSelect(TreeListView tlv)
        {
            // Setting selection on the other lists below can raise their AfterSelect events, and
            // this guard makes those nested calls return at once.
            if (inSelection)
            {
                return;
            }

            // An empty selection leaves the plots and the other lists as they were.
            if (tlv.SelectedNodes.Count > 0)
            {
                try
                {
                    // inSelection is still false here, so the guard at the top of
                    // HandleTreeListSelection lets this call run.
                    HandleTreeListSelection(tlv, true);
                    // The flag is cleared in finally, so an exception thrown inside
                    // UpdateOtherTlvSelectedStates does not leave every later selection ignored.
                    inSelection = true;
                    UpdateOtherTlvSelectedStates(tlv);
                }
                catch (ArgumentOutOfRangeException aEx)
                {
                    DisplayStandardErrorMessage("Error updating values: " + aEx.Message + "\nProbably the data file is inconsistent with the database");
                }
                catch (KeyNotFoundException kEx)
                {
                    DisplayStandardErrorMessage("Error calculating values: " + kEx.Message + "\nProbably the raw data file is inconsistent with the database");
                }
                finally
                {
                    inSelection = false;
                }
            }
        }

        /// <summary>
        /// Mirrors checked and selected states from currentTlv into every other list by matching
        /// node indices. This assumes all lists have the same top-level order, and the same child
        /// order under IV curve and series headers.
        /// </summary>
        private void UpdateOtherTlvSelectedStates(TreeListView currentTlv)
        {
            // Each other list is suspended on its own and resumed in finally, so one list failing
            // does not leave it frozen.
            List<TreeListView> otherTlvs = listViewHelper.GetOtherTlvs(currentTlv);

            foreach (TreeListView tlv in otherTlvs)
            {
                tlv.SuspendUpdate();
                try
                {
                    // Only top-level nodes of the current list are walked; their children are
                    // reached through the branches below.
                    foreach (TreeListViewNode node in currentTlv.Nodes)
                    {
                        RecListViewItemTag rlvTag1 = (RecListViewItemTag)node.Tag;

                        if (tlv.Nodes.Count > node.Index)    // needed for the examples in which there are no anlysis ROIs
                        {
                            // Checked and Selected are copied to the node at the same index. For
                            // example, if node 2 is selected here, node 2 in each other list
                            // becomes selected.
                            tlv.Nodes[node.Index].Checked = node.Checked;
                            tlv.Nodes[node.Index].Selected = node.Selected;

                            // For a plain recording node, its children in the other list take on
                            // the parent's selection.
                            if (!rlvTag1.IsIVCurveHeader && !rlvTag1.IsSeriesHeader)
                            {

                                // A node with no children has nothing to mirror below it.
                                if (tlv.Nodes[node.Index].Nodes.Count > 0)
                                {
                                    foreach (TreeListViewNode node1 in tlv.Nodes[node.Index].Nodes)
                                    {
                                        node1.Selected = node.Selected;
                                    }
                                }
                            }
                            else
                            {
                                // An IV curve or series header that has focus was clicked itself, so its
                                // selection spreads to every sweep below it. If it lacks focus,
                                // each sweep keeps its own selection instead. Both branches assume
                                // the other list has the same child structure under the header,
                                // indexed by node1.Index.
                                if (node.Focused)
                                {
                                    foreach (TreeListViewNode node1 in node.Nodes)
                                    {
                                        RecListViewItemTag rlvTag2 = (RecListViewItemTag)node1.Tag;

                                        tlv.Nodes[node.Index].Nodes[node1.Index].Selected = node.Selected;

                                        foreach (TreeListViewNode node2 in tlv.Nodes[node.Index].Nodes[node1.Index].Nodes)
                                        {
                                            node2.Selected = node1.Selected;
                                        }

                                    }
                                }
                                else
                                {
                                    foreach (TreeListViewNode node1 in node.Nodes)
                                    {
                                        RecListViewItemTag rlvTag2 = (RecListViewItemTag)node1.Tag;
                                        tlv.Nodes[node.Index].Nodes[node1.Index].Selected = node1.Selected;

                                        foreach (TreeListViewNode node2 in tlv.Nodes[node.Index].Nodes[node1.Index].Nodes)
                                        {
                                            node2.Selected = node1.Selected;
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                catch (NullReferenceException)
                {
                }
                finally
                {
                    tlv.ResumeUpdate();
                }
            }
        }

        /// <summary>
        /// Rebuilds the analysis from the list's current selection. It resets the analyzer's ROIs
        /// and data, makes the selected recording infos, loads them into the analyzer, draws and
        /// re-analyzes the traces, shows ROIs and annotations, updates the aggregate checkboxes,
        /// saves CorrectionROIs, and redraws the IV and dose-response plots.
        /// </summary>
        private void HandleTreeListSelection(TreeListView tlv, bool withNodeSelection)
        {
            // Returns while selection is being mirrored into other lists, so the analyzer is not
            // reloaded for each mirrored node.
            if (inSelection)
            {
                return;
            }

            if (withNodeSelection)
            {
                this.HandleNodeSelection(tlv);
            }
            // The analyzer is emptied before the new recordings are added, so recordings from an
            // earlier selection do not stay loaded.
            Analyzer.ResetToStandardROIs();
            Analyzer.ClearRecordingData();

            // selRecInfos is rebuilt here, and every later step in this method and the checkbox
            // handlers read from it.
            this.MakeRecInfosFromSelectedNodes(tlv);
            this.AddRecordingsToAnalyzer(this.selRecInfos.selRecInfoList);

            // BeginUpdateGlobal here is paired with EndUpdateGlobal after the analysis loop, and
            // both sit under the same flag so the pair stays balanced.
            if (!isPlotUpdateSuspended)
            {
                this.displayRecording.BeginUpdateGlobal();
                this.displayVoltage.BeginUpdateGlobal();

                this.DisplayRecordings(this.selRecInfos.selRecInfoList);
            }

            this.DisplayPlotTitle();
            this.DisplayValveAnnotations();
            this.ShowROIs(this.selRecInfos.selRecInfoList);

            this.UpdateAggregateStates();

            if (!isPlotUpdateSuspended)
            {
                foreach (SelectedRecInfo recInfo in this.selRecInfos.selRecInfoList)
                {
                    DebugPrintAnalysis("Analyzing index: {0}, recID: {1}", recInfo.ListViewIndex, recInfo.RecordingInfoFields.RecordingID);

                    // Disabled recordings are not analyzed and keep whatever Result they had, and
                    // their traces are not corrected.
                    if (recInfo.RecordingInfoFields.Enabled)
                    {
                        AnalyzerResult analyzerResult = AnalyzeRecording(recInfo);
                        recInfo.Result = analyzerResult;
                        this.UpdateDisplayRecordingTrace(recInfo, analyzerResult);
                    }
                }
                // Ending the global update after the analysis lets the raw and corrected trace
                // changes show in one redraw.
                this.displayRecording.EndUpdateGlobal();
                this.displayVoltage.EndUpdateGlobal();
            }

            // Saves any CorrectionROIs changes, such as the local baseline correction, unless
            // database updates are suspended.
            if (!isDBUpdateSuspended)
            {
                this.tableAdapterManager.CorrectionROIsTableAdapter.Update(this.roboocyte2DataSet.CorrectionROIs);  // local baseline correction
            }

            // The IV and dose-response plots are redrawn even when plot updates are suspended.
            ShowIVPlot();
            showDoseResponsePlot();
        }

        /// <summary>
        /// Sets the baseline, drift and leak checkboxes from the mix of states in the current
        /// selection.
        /// </summary>
        private void UpdateAggregateStates()
        {
            bool anyBaselineOn, anyBaselineOff, anyDriftOn, anyDriftOff, anyLeakSubtractionOn, anyLeakSubtractionOff, atLeastOneLeakSubtractionEnabled;
            CalculateAggregateStates(out anyBaselineOn, out anyBaselineOff, out anyDriftOn, out anyDriftOff, out anyLeakSubtractionOn, out anyLeakSubtractionOff, out atLeastOneLeakSubtractionEnabled);
            
            UpdateCheckBoxBaselineSubtractionState(anyBaselineOn, anyBaselineOff);
            UpdateCheckBoxDriftCorrectionState(anyDriftOn, anyDriftOff);
            UpdateCheckBoxLeakSubtractionState(anyLeakSubtractionOn, anyLeakSubtractionOff, atLeastOneLeakSubtractionEnabled);
        }

        /// <summary>
        /// Scans the enabled recordings in the selection and reports, for each correction, whether
        /// any has it on and whether any has it off. For example, two enabled recordings with
        /// baseline on and off give OneBaselineOn and OneBaselineOff both true. With no enabled
        /// recordings, every output stays false.
        /// </summary>
        private void CalculateAggregateStates(out bool OneBaselineOn, out bool OneBaselineOff, out bool OneDriftOn, out bool OneDriftOff,
            out bool OneLeakSubtractionOn, out bool OneLeakSubtractionOff, out bool AtLeastOneLeakSubtractionEnabled)
        {
            OneBaselineOn = false;
            OneBaselineOff = false;
            OneDriftOn = false;
            OneDriftOff = false;
            OneLeakSubtractionOn = false;
            OneLeakSubtractionOff = false;
            AtLeastOneLeakSubtractionEnabled = false;

            // Disabled recordings are skipped, so they never affect the checkbox states.
            foreach (SelectedRecInfo recInfo in this.selRecInfos.selRecInfoList)
            {
                if (recInfo.RecordingInfoFields.Enabled)
                {
                    if (recInfo.RecordingInfoFields.BaselineCorrectionOn)
                    {
                        OneBaselineOn = true;
                    }
                    else
                    {
                        OneBaselineOff = true;
                    }

                    if (recInfo.RecordingInfoFields.DriftCorrectionOn)
                    {
                        OneDriftOn = true;
                    }
                    else
                    {
                        OneDriftOff = true;
                    }

                    if (recInfo.RecordingInfoFields.LeakSubtractionOn)
                    {
                        OneLeakSubtractionOn = true;
                    }
                    else
                    {
                        OneLeakSubtractionOff = true;
                    }

                    if (recInfo.RecordingInfoFields.LeakSubtractionEnabled)
                    {
                        AtLeastOneLeakSubtractionEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the displayed trace for one recording. It takes the leak-subtracted data or a
        /// copy of the raw data, corrects each sample for baseline and drift, and replaces the
        /// trace in the recording display. Both callers store result in recInfo.Result first, so
        /// the baseline average and the drift come from the same analysis.
        /// </summary>
        private void UpdateDisplayRecordingTrace(SelectedRecInfo recInfo, AnalyzerResult result)
        {
            List<int> data;
            int msPerTick = RoboTools.Conv.GetTick(recInfo.RecordingInfoFields.SampleRate);

            // Leak subtraction decides the source data before the per-sample corrections are
            // applied on top of it.
            if (recInfo.RecordingInfoFields.LeakSubtractionOn)
            {
                data = Analyzer.GetLeakSubtractionData(recInfo.RecordingInfoFields.RecordingID);
            }
            else
            {
                data = Analyzer.GetACopyOfData(recInfo.RecordingInfoFields.RecordingID);
            }

            // Samples are overwritten in place, and the index i is passed so the drift correction
            // can depend on the sample's position.
            for (int i = 0; i < data.Count; i++)
            {
                data[i] = this.Analyzer.CorrectDataValue(recInfo.RecordingInfoFields.BaselineCorrectionOn, recInfo.Result.BaselineAverage, recInfo.RecordingInfoFields.DriftCorrectionOn, result.Drift, data[i], i);
            }

            // An empty data list leaves the existing trace on the display unchanged.
            if (data.Count > 0)
            {
                this.displayRecording.ReplaceTrace(recInfo.ChannelID, recInfo.RecordingInfoFields.WellID, recInfo.RecordingInfoFields.RecordingID, data, (long)msPerTick);
            }
        }

        /// <summary>
        /// Replaces the voltage trace of one recording on the CHID_UV channel, using the same tick
        /// conversion from the sample rate as the current trace.
        /// </summary>
        private void UpdateDisplayVoltageTrace(SelectedRecInfo recInfo, AnalyzerResult result)
        {
            this.displayVoltage.ReplaceTrace(PropAmplifier.CHID_UV, recInfo.RecordingInfoFields.WellID, recInfo.RecordingInfoFields.RecordingID,
                Analyzer.GetVoltageData(recInfo.RecordingInfoFields.RecordingID), RoboTools.Conv.GetTick(recInfo.RecordingInfoFields.SampleRate));
        }

        /// <summary>
        /// Builds a list-node tag from a database helper entry. It copies the recording IDs,
        /// correction and leak settings, IV curve values and analysis ROI fields, and stores the
        /// node's list positions.
        /// </summary>
        private RecListViewItemTag CreateItemTag(DBHelperListEntry hlEntry, bool defaultROI, int roiIndex, int parentListIndex, int flatListIndex,
            bool isLeakMain, bool hasIVCurveHeader, bool hasSeriesHeader, int headerListIndex)
        {
            RecListViewItemTag rlvTag = new RecListViewItemTag();

            rlvTag.RecordingInfoFields.RecordingID = hlEntry.RecordingID;
            rlvTag.RecordingInfoFields.WellID = hlEntry.WellID;
            rlvTag.RecordingInfoFields.WellRecordingID = hlEntry.WellRecordingID;
            rlvTag.RecordingInfoFields.SeriesID = hlEntry.Series;
            rlvTag.RecordingInfoFields.SampleRate = hlEntry.SampleRate;
            rlvTag.RecordingInfoFields.DefaultROI = defaultROI;
            rlvTag.RecordingInfoFields.Enabled = hlEntry.Enabled;
            rlvTag.RecordingInfoFields.BaselineCorrectionOn = hlEntry.BaselineCorrectionOn;
            rlvTag.RecordingInfoFields.DriftCorrectionOn = hlEntry.DriftCorrectionOn;
            rlvTag.RecordingInfoFields.LeakSubtractionOn = hlEntry.LeakSubtractionOn;
            rlvTag.RecordingInfoFields.LeakSubtractionEnabled = hlEntry.LeakSubtractionEnabled;

            rlvTag.RecordingInfoFields.IsLeakMain = isLeakMain;
            rlvTag.RecordingInfoFields.FirstLeakRecordingID = hlEntry.FirstLeakRecordingID;
            rlvTag.RecordingInfoFields.LeakSweeps = hlEntry.LeakSweeps;
            rlvTag.RecordingInfoFields.LeakHoldingVoltage = hlEntry.LeakHoldingVoltage;
            rlvTag.RecordingInfoFields.LeakType = hlEntry.LeakType;
            rlvTag.RecordingInfoFields.Timestamp = hlEntry.RecordingTimestampStart;

            rlvTag.RoiIndex = roiIndex;
            rlvTag.ParentListIndex = parentListIndex;
            rlvTag.FlatListIndex = flatListIndex;
            rlvTag.RecordingTagString = hlEntry.RecordingTag;

            rlvTag.HasIVCurveHeader = hasIVCurveHeader;
            rlvTag.HasSeriesHeader = hasSeriesHeader;

            // headerListIndex is stored as the IV curve header index or the series header index,
            // and the other index is set to -1. If both flags are true, the IV curve header wins.
            // For example, an IV curve flag with index 3 gives IVCurveHeaderListIndex 3 and
            // SeriesHeaderListIndex -1.
            if (hasIVCurveHeader)
            {
                rlvTag.IVCurveHeaderListIndex = headerListIndex;
                rlvTag.SeriesHeaderListIndex = -1;
            }
            else if (hasSeriesHeader)
            {
                rlvTag.IVCurveHeaderListIndex = -1;
                rlvTag.SeriesHeaderListIndex = headerListIndex;
            }
            else
            {
                rlvTag.IVCurveHeaderListIndex = -1;
                rlvTag.SeriesHeaderListIndex = -1;
            }

            #region IVCurveData

            rlvTag.IVCurveVoltage = hlEntry.Voltage;
            rlvTag.IVCurveCurrentMaximum = hlEntry.Maximum;
            rlvTag.IVCurveCurrentMinimum = hlEntry.Minimum;
            rlvTag.IVCurveCurrentAverage = hlEntry.Average;
            rlvTag.IVCurveCurrentArea = hlEntry.Area;

            #endregion IVCurveData


            rlvTag.AllRoiFields = hlEntry.AnalysisRoiFields.Copy();

            return rlvTag;
        }

        #endregion

    }
}
