/*
 * Keeps the analysis of each enabled selected recording that is not an IV curve header in step
 * with cursor moves on the recording display. The two handlers take a moved drift-correction line
 * cursor or a resized baseline or analysis ROI, push the new sample positions into the shared
 * Analyzer, rerun AnalyzeRecording for each recording and redraw its trace. They copy the
 * positions and results into four places: the recording's SelectedRecInfo, the tag of its node in
 * every tree list view, the roboocyte2DataSet rows and the visible list columns. The results and
 * settings lists stay suspended for the whole pass. At the end, the table adapters write
 * CorrectionROIs and AnalysisROIs back to the database unless isDBUpdateSuspended is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;


using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;

using PropRobo2Analyzer;
using Robo2DataDisplay;

using RoboPropDll;
using Robo2Analyzer;
using Robo2DB;

namespace Roboocyte2Plus
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Handles a moved drift-correction line cursor by reading the other drift cursor's
        /// position from displayRecording, so the pair can be stored as an ordered left/right
        /// range. The analysis, trace redraw and result write-back run for any cursor ID, not only
        /// the two drift IDs, because they sit after the ID branches.
        /// </summary>
        void UpdateAnalysisFromLineCursorChange(PanelIOC.LineCursorEventArgs e)
        {
            // Both lists stay suspended until the final ResumeUpdate calls, so per-recording edits
            // do not redraw them one by one; each SuspendUpdate must be matched by a ResumeUpdate.
            tlvResults.SuspendUpdate();
            tlvSettings.SuspendUpdate();

            AnalyzerResult result;
            Analyzer.GetDriftCursorRight();
            Analyzer.GetDriftCursorLeft();

            // The event carries one position, but it is applied to every selected recording, so
            // all of them share the same drift range after the move.
            foreach (SelectedRecInfo recInfo in selRecInfos.selRecInfoList)
            {
                // IV curve header entries and disabled recordings are skipped entirely: their
                // tags, rows and results keep their old values.
                if (!recInfo.IsIVCurveHeader && recInfo.RecordingInfoFields.Enabled)
                {

                    if (e.ID == AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID)
                    {

                        // The display position is a double, while the stored positions are long
                        // sample indices.
                        double xRight = displayRecording.GetLineCursorPos(AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID);
                        // The cast truncates toward zero, so a cursor at 499.8 is stored as 499,
                        // while the comparison below still uses the unrounded 499.8.
                        long ixRight = (long)xRight;

                        // Dragging the left cursor onto or past the right one swaps their roles,
                        // so left never exceeds right. With the right cursor at 500 and the left
                        // dragged to 700, left becomes 500 and right becomes 700.
                        if (e.X >= xRight)
                        {
                            Analyzer.SetDriftCursorLeft(ixRight);
                            Analyzer.SetDriftCursorRight(e.X);

                            WriteItemTagsCorrectionRoiDriftCorrectionCursorLeftFields(recInfo, ixRight);
                            WriteItemTagsCorrectionRoiDriftCorrectionCursorRightFields(recInfo, e.X);

                            // Each position goes to both the DataSet rows and the list columns
                            // under its own cursor ID, so the stored IDs always name the lower and
                            // upper bound, not the cursor that was dragged.
                            WriteDBCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, ixRight);
                            WriteTlvCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, ixRight);
                            WriteDBCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, e.X);
                            WriteTlvCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, e.X);
                        }
                        else
                        {
                            // Normal case: the dragged cursor stays left of the right cursor, so
                            // the positions keep their roles.
                            Analyzer.SetDriftCursorLeft(e.X);
                            Analyzer.SetDriftCursorRight(ixRight);

                            WriteItemTagsCorrectionRoiDriftCorrectionCursorLeftFields(recInfo, e.X);
                            WriteItemTagsCorrectionRoiDriftCorrectionCursorRightFields(recInfo, ixRight);

                            WriteDBCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, e.X);
                            WriteTlvCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, e.X);
                            WriteDBCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, ixRight);
                            WriteTlvCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, ixRight);
                        }
                    }
                    else if (e.ID == AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID)
                    {
                        // Mirror of the left-cursor branch: the dragged right cursor is compared
                        // with the current left cursor position.
                        double xLeft = displayRecording.GetLineCursorPos(AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID);
                        long ixLeft = (long)xLeft;

                        // If the right cursor is dragged onto or past the left one, the values
                        // swap. With the left cursor at 300 and the right dragged to 200, left
                        // becomes 200 and right becomes 300.
                        if (e.X >= xLeft)
                        {
                            Analyzer.SetDriftCursorLeft(ixLeft);
                            Analyzer.SetDriftCursorRight(e.X);

                            WriteItemTagsCorrectionRoiDriftCorrectionCursorLeftFields(recInfo, ixLeft);
                            WriteItemTagsCorrectionRoiDriftCorrectionCursorRightFields(recInfo, e.X);

                            WriteDBCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, ixLeft);
                            WriteTlvCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, ixLeft);
                            WriteDBCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, e.X);
                            WriteTlvCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, e.X);
                        }
                        else
                        {
                            Analyzer.SetDriftCursorLeft(e.X);
                            Analyzer.SetDriftCursorRight(ixLeft);

                            WriteItemTagsCorrectionRoiDriftCorrectionCursorLeftFields(recInfo, e.X);
                            WriteItemTagsCorrectionRoiDriftCorrectionCursorRightFields(recInfo, ixLeft);

                            WriteDBCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, e.X);
                            WriteTlvCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, e.X);
                            WriteDBCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, ixLeft);
                            WriteTlvCorrectionROIsDriftCorrectionFields(recInfo, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, ixLeft);
                        }
                    }

                    // For each recording, ApplyROIs runs after every Analyzer setter and before
                    // AnalyzeRecording; keep that order when adding new ROI setters.
                    Analyzer.ApplyROIs();
                    result = AnalyzeRecording(recInfo);
                    // The result is stored on the recording entry as well as returned, so later
                    // code reading recInfo.Result sees the analysis for the current cursor
                    // positions.
                    recInfo.Result = result;

                    // Update recording trace
                    UpdateDisplayRecordingTrace(recInfo, result);

                    // Update DB
                    if (recInfo.RecordingInfoFields.DriftCorrectionOn)
                    {
                        // The filter picks the AnalysisROIs rows of this plate, well and
                        // recording. The query is lazy and is evaluated only when
                        // WriteDBAnalysisROIsResultFields enumerates it, so it sees the table as
                        // it is at that moment.
                        EnumerableRowCollection<DataRow> rowsAnalysisROIs =
                            roboocyte2DataSet.Tables["AnalysisROIs"]
                                .AsEnumerable()
                                .Where(rois =>
                                    rois.Field<string>("PlateID") == plateSettings.PlateInfo.PlateID &&
                                    rois.Field<int>("WellID") == recInfo.RecordingInfoFields.WellID &&
                                    rois.Field<int>("RecordingID") == recInfo.RecordingInfoFields.RecordingID
                            );

                        // Analysis ROI results are written back only when drift correction is on
                        // for the recording; otherwise the trace is redrawn but the stored results
                        // are left unchanged.
                        WriteDBAnalysisROIsResultFields(recInfo, rowsAnalysisROIs, result);

                        // Update item tags
                        WriteTlvAnalysisROIsResultFields(recInfo, result);
                    }
                }
            }

            // When updates are suspended, edits stay as pending changes in the DataSet and are not
            // sent to the database here.
            if (!isDBUpdateSuspended)
            {
                // TableAdapter.Update sends only the rows added, changed or deleted since the last
                // accept, so an unchanged table costs no database writes.
                tableAdapterManager.CorrectionROIsTableAdapter.Update(roboocyte2DataSet.CorrectionROIs);
                tableAdapterManager.AnalysisROIsTableAdapter.Update(roboocyte2DataSet.AnalysisROIs);
            }

            tlvResults.ResumeUpdate();
            tlvSettings.ResumeUpdate();
        }

        /// <summary>
        /// Handles a resized ROI on the display. A baseline ROI updates the correction ROI settings
        /// and results, and an analysis ROI updates the default analysis ROI. Any other ROI ID
        /// changes nothing per recording, but the final database update still runs.
        /// </summary>
        void UpdateAnalysisFromROIChange(PanelIOC.ROICursorEventArgs e)
        {
            tlvResults.SuspendUpdate();
            tlvSettings.SuspendUpdate();

            AnalyzerResult result;
            foreach (SelectedRecInfo recInfo in selRecInfos.selRecInfoList)
            {
                if (!recInfo.IsIVCurveHeader && recInfo.RecordingInfoFields.Enabled)
                {
                    // Every ROI setting is written to the item tags, the CorrectionROIs rows and
                    // the list columns before the Analyzer is told about the new range.
                    if (e.ID == AnalysisROIs.BASELINE_ROI_DISPLAY_ID)
                    {
                        WriteItemTagsCorrectionRoiBaselineCursorFields(recInfo, e.Left, e.Right);
                        WriteDBCorrectionROIsBaselineCursorFields(recInfo, e.Left, e.Right);
                        WriteTlvCorrectionROIsBaselineCursorFields(recInfo, e.Left, e.Right);

                        // The Analyzer receives the raw event bounds; unlike the drift cursors, no
                        // left/right ordering is enforced here.
                        Analyzer.SetBaselineROI(e.Left, e.Right);

                        Analyzer.ApplyROIs();
                        result = AnalyzeRecording(recInfo);
                        recInfo.Result = result;

                        // Update recording trace
                        UpdateDisplayRecordingTrace(recInfo, result);

                        // Update DB
                        EnumerableRowCollection<DataRow> rowsCorrectionROIs =
                            roboocyte2DataSet.Tables["CorrectionROIs"]
                                .AsEnumerable()
                                .Where(rois =>
                                    rois.Field<string>("PlateID") == plateSettings.PlateInfo.PlateID &&
                                    rois.Field<int>("WellID") == recInfo.RecordingInfoFields.WellID &&
                                    rois.Field<int>("RecordingID") == recInfo.RecordingInfoFields.RecordingID
                            );

                        // Single requires exactly one CorrectionROIs row for this plate, well and
                        // recording; zero or several matching rows make it throw
                        // InvalidOperationException and stop the whole pass.
                        DataRow recROI = rowsCorrectionROIs.Single();

                        WriteDBCorrectionROIsResultFields(recInfo, recROI, result);

                        // Update item tags
                        WriteTlvCorrectionROIsResultFields(recInfo, result);

                        // The analysis ROIs' results are taken less the new baseline average.
                        if (recInfo.RecordingInfoFields.BaselineCorrectionOn)
                        {
                            // These analysis ROI rows come from dbQueryHelper rather than from the
                            // in-memory AnalysisROIs query used in the other branches.
                            WriteDBAnalysisROIsResultFields(recInfo, dbQueryHelper.GetAnalysisRoisFromDB(plateSettings.PlateInfo.PlateID,
                                recInfo.RecordingInfoFields.WellID, recInfo.RecordingInfoFields.RecordingID), result);
                            WriteTlvAnalysisROIsResultFields(recInfo, result);
                        }
                    }
                    else if (e.ID == AnalysisROIs.ANALYSIS_ROI_DISPLAY_ID)
                    {
                        // A default analysis ROI move updates only the analysis ROI side;
                        // correction ROI rows and the baseline are not touched.
                        WriteItemTagsDefaultAnalysisRoiCursorFields(recInfo, e.Left, e.Right);
                        WriteDBAnalysisROIsDefaultAnalysisCursorFields(recInfo, e.Left, e.Right);
                        WriteTlvAnalysisROIsDefaultAnalysisCursorFields(recInfo, e.Left, e.Right);

                        Analyzer.SetAnalysisROI(e.Left, e.Right);

                        Analyzer.ApplyROIs();
                        result = AnalyzeRecording(recInfo);
                        recInfo.Result = result;

                        // Update recording trace
                        UpdateDisplayRecordingTrace(recInfo, result);

                        // Lazy row query for this plate, well and recording, used only by the
                        // write below; unlike the drift handler, it is written unconditionally.
                        EnumerableRowCollection<DataRow> rowsAnalysisROIs =
                            roboocyte2DataSet.Tables["AnalysisROIs"]
                                .AsEnumerable()
                                .Where(rois =>
                                    rois.Field<string>("PlateID") == plateSettings.PlateInfo.PlateID &&
                                    rois.Field<int>("WellID") == recInfo.RecordingInfoFields.WellID &&
                                    rois.Field<int>("RecordingID") == recInfo.RecordingInfoFields.RecordingID
                            );

                        WriteDBAnalysisROIsResultFields(recInfo, rowsAnalysisROIs, result);

                        // Update item tags
                        WriteTlvAnalysisROIsResultFields(recInfo, result);
                    }
                }
            }

            // Both tables are written even when only one branch ran, because Update skips tables
            // with no pending changes.
            if (!isDBUpdateSuspended)
            {
                tableAdapterManager.CorrectionROIsTableAdapter.Update(roboocyte2DataSet.CorrectionROIs);
                tableAdapterManager.AnalysisROIsTableAdapter.Update(roboocyte2DataSet.AnalysisROIs);
            }

            tlvResults.ResumeUpdate();
            tlvSettings.ResumeUpdate();
        }

        /// <summary>
        /// Stores a new baseline range on the recording entry and on its node tag in each of the
        /// five tree list views, so every view's tag carries the same bounds. The constant 1000 and
        /// the recording's sample rate are passed through unchanged to the AllRoiFields setters.
        /// </summary>
        void WriteItemTagsCorrectionRoiBaselineCursorFields(SelectedRecInfo recInfo, long left, long right)
        {
            recInfo.AllRoiFields.SetBaselineLeftSamples(left, 1000, recInfo.RecordingInfoFields.SampleRate);
            recInfo.AllRoiFields.SetBaselineRightSamples(right, 1000, recInfo.RecordingInfoFields.SampleRate);

            // Nodes are looked up by recording ID under the view's Name. First throws
            // InvalidOperationException if a view has no node for the recording, so the settings,
            // results, info and liquids views must each contain one.
            List<TreeListViewNode> nodesSettingsRecTL = listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeSettingsRec = nodesSettingsRecTL.First();
            SetNodeBaselineRoiSamples(nodeSettingsRec, recInfo.RecordingInfoFields.SampleRate, left, right);

            List<TreeListViewNode> nodesResultsRecTL = listItemMaps.GetNodesFromRecID(tlvResults.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeResultsRec = nodesResultsRecTL.First();
            SetNodeBaselineRoiSamples(nodeResultsRec, recInfo.RecordingInfoFields.SampleRate, left, right);

            List<TreeListViewNode> nodesInfoRecTL = listItemMaps.GetNodesFromRecID(tlvInfo.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeInfoRec = nodesInfoRecTL.First();
            SetNodeBaselineRoiSamples(nodeInfoRec, recInfo.RecordingInfoFields.SampleRate, left, right);

            List<TreeListViewNode> nodesLiquidsRecTL = listItemMaps.GetNodesFromRecID(tlvLiquids.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeLiquidsRec = nodesLiquidsRecTL.First();
            SetNodeBaselineRoiSamples(nodeLiquidsRec, recInfo.RecordingInfoFields.SampleRate, left, right);

            List<TreeListViewNode> nodesInjectionInfosRecTL = listItemMaps.GetNodesFromRecID(tlvInjectionInfos.Name, recInfo.RecordingInfoFields.RecordingID);
            // The injection info view may have no node for a recording, so an empty list is
            // skipped instead of calling First on it.
            if (nodesInjectionInfosRecTL.Count > 0)
            {
                TreeListViewNode nodeInjectionInfoRec = nodesInjectionInfosRecTL.First();
                if (nodeInjectionInfoRec != null)
                    SetNodeBaselineRoiSamples(nodeInjectionInfoRec, recInfo.RecordingInfoFields.SampleRate, left, right);
            }
        }

        /// <summary>
        /// Node tags must be RecListViewItemTag instances; any other tag type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        void SetNodeBaselineRoiSamples(TreeListViewNode node, int sampleRate, long left, long right)
        {
            RecListViewItemTag Tag = (RecListViewItemTag)node.Tag;
            Tag.AllRoiFields.SetBaselineLeftSamples(left, 1000, sampleRate);
            Tag.AllRoiFields.SetBaselineRightSamples(right, 1000, sampleRate);
        }

        /// <summary>
        /// Writes only the lower drift-correction bound to the entry and to all five views' node
        /// tags; the drift handler calls it and the right-bound variant separately, after working
        /// out the ordered pair.
        /// </summary>
        void WriteItemTagsCorrectionRoiDriftCorrectionCursorLeftFields(SelectedRecInfo recInfo, long left)
        {
            recInfo.AllRoiFields.SetDriftCorrectionLeftSamples(left, 1000, recInfo.RecordingInfoFields.SampleRate);

            List<TreeListViewNode> nodesSettingsRecTL = listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeSettingsRec = nodesSettingsRecTL.First();
            SetNodeDriftCorrectionLeftSamples(nodeSettingsRec, recInfo.RecordingInfoFields.SampleRate, left);

            List<TreeListViewNode> nodesResultsRecTL = listItemMaps.GetNodesFromRecID(tlvResults.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeResultsRec = nodesResultsRecTL.First();
            SetNodeDriftCorrectionLeftSamples(nodeResultsRec, recInfo.RecordingInfoFields.SampleRate, left);

            List<TreeListViewNode> nodesInfoRecTL = listItemMaps.GetNodesFromRecID(tlvInfo.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeInfoRec = nodesInfoRecTL.First();
            SetNodeDriftCorrectionLeftSamples(nodeInfoRec, recInfo.RecordingInfoFields.SampleRate, left);

            List<TreeListViewNode> nodesLiquidsRecTL = listItemMaps.GetNodesFromRecID(tlvLiquids.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeLiquidsRec = nodesLiquidsRecTL.First();
            SetNodeDriftCorrectionLeftSamples(nodeLiquidsRec, recInfo.RecordingInfoFields.SampleRate, left);

            List<TreeListViewNode> nodesInjectionInfosRecTL = listItemMaps.GetNodesFromRecID(tlvInjectionInfos.Name, recInfo.RecordingInfoFields.RecordingID);
            if (nodesInjectionInfosRecTL.Count > 0)
            {
                TreeListViewNode nodeInjectionInfoRec = nodesInjectionInfosRecTL.First();
                if (nodeInjectionInfoRec != null)
                    SetNodeDriftCorrectionLeftSamples(nodeInjectionInfoRec, recInfo.RecordingInfoFields.SampleRate, left);
            }
        }

        /// <summary>
        /// Counterpart of the left-bound writer for the upper drift-correction bound, with the same
        /// lookup rules per view.
        /// </summary>
        void WriteItemTagsCorrectionRoiDriftCorrectionCursorRightFields(SelectedRecInfo recInfo, long right)
        {
            recInfo.AllRoiFields.SetDriftCorrectionRightSamples(right, 1000, recInfo.RecordingInfoFields.SampleRate);

            List<TreeListViewNode> nodesSettingsRecTL = listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeSettingsRec = nodesSettingsRecTL.First();
            SetNodeDriftCorrectionRightSamples(nodeSettingsRec, recInfo.RecordingInfoFields.SampleRate, right);

            List<TreeListViewNode> nodesResultsRecTL = listItemMaps.GetNodesFromRecID(tlvResults.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeResultsRec = nodesResultsRecTL.First();
            SetNodeDriftCorrectionRightSamples(nodeResultsRec, recInfo.RecordingInfoFields.SampleRate, right);

            List<TreeListViewNode> nodesInfoRecTL = listItemMaps.GetNodesFromRecID(tlvInfo.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeInfoRec = nodesInfoRecTL.First();
            SetNodeDriftCorrectionRightSamples(nodeInfoRec, recInfo.RecordingInfoFields.SampleRate, right);

            List<TreeListViewNode> nodesLiquidsRecTL = listItemMaps.GetNodesFromRecID(tlvLiquids.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeLiquidsRec = nodesLiquidsRecTL.First();
            SetNodeDriftCorrectionRightSamples(nodeLiquidsRec, recInfo.RecordingInfoFields.SampleRate, right);

            List<TreeListViewNode> nodesInjectionInfosRecTL = listItemMaps.GetNodesFromRecID(tlvInjectionInfos.Name, recInfo.RecordingInfoFields.RecordingID);
            if (nodesInjectionInfosRecTL.Count > 0)
            {
                TreeListViewNode nodeInjectionInfoRec = nodesInjectionInfosRecTL.First();
                if (nodeInjectionInfoRec != null)
                    SetNodeDriftCorrectionRightSamples(nodeInjectionInfoRec, recInfo.RecordingInfoFields.SampleRate, right);
            }
        }

        /// <summary>
        /// Writes both drift bounds in order, left then right. It does not swap them, so callers
        /// must pass left ≤ right if the stored range is to be ordered.
        /// </summary>
        void WriteItemTagsCorrectionRoiDriftCorrectionCursorFields(SelectedRecInfo recInfo, long left, long right)
        {
            WriteItemTagsCorrectionRoiDriftCorrectionCursorLeftFields(recInfo, left);
            WriteItemTagsCorrectionRoiDriftCorrectionCursorRightFields(recInfo, right);
        }

        /// <summary>
        /// Casts the node tag to RecListViewItemTag and sets the lower drift bound, passing the
        /// same 1000 and sample rate as the entry setter.
        /// </summary>
        void SetNodeDriftCorrectionLeftSamples(TreeListViewNode node, int sampleRate, long left)
        {
            RecListViewItemTag Tag = (RecListViewItemTag)node.Tag;
            Tag.AllRoiFields.SetDriftCorrectionLeftSamples(left, 1000, sampleRate);
        }

        /// <summary>
        /// Upper-bound counterpart of SetNodeDriftCorrectionLeftSamples, with the same cast
        /// requirement on the node tag.
        /// </summary>
        void SetNodeDriftCorrectionRightSamples(TreeListViewNode node, int sampleRate, long right)
        {
            RecListViewItemTag Tag = (RecListViewItemTag)node.Tag;
            Tag.AllRoiFields.SetDriftCorrectionRightSamples(right, 1000, sampleRate);
        }

        /// <summary>
        /// Stores the default analysis ROI bounds on the entry and on its node tag in each view,
        /// using the same lookup and injection-info guard as the baseline writer.
        /// </summary>
        void WriteItemTagsDefaultAnalysisRoiCursorFields(SelectedRecInfo recInfo, long left, long right)
        {
            recInfo.AllRoiFields.SetDefaultAnalyisRoiLeftSamples(left, 1000, recInfo.RecordingInfoFields.SampleRate);
            recInfo.AllRoiFields.SetDefaultAnalyisRoiRightSamples(right, 1000, recInfo.RecordingInfoFields.SampleRate);

            List<TreeListViewNode> nodesSettingsRecTL = listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeSettingsRec = nodesSettingsRecTL.First();
            SetNodeDefaultAnalysisRoiSamples(nodeSettingsRec, recInfo.RecordingInfoFields.SampleRate, left, right);

            List<TreeListViewNode> nodesResultsRecTL = listItemMaps.GetNodesFromRecID(tlvResults.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeResultsRec = nodesResultsRecTL.First();
            SetNodeDefaultAnalysisRoiSamples(nodeResultsRec, recInfo.RecordingInfoFields.SampleRate, left, right);

            List<TreeListViewNode> nodesInfoRecTL = listItemMaps.GetNodesFromRecID(tlvInfo.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeInfoRec = nodesInfoRecTL.First();
            SetNodeDefaultAnalysisRoiSamples(nodeInfoRec, recInfo.RecordingInfoFields.SampleRate, left, right);

            List<TreeListViewNode> nodesLiquidsRecTL = listItemMaps.GetNodesFromRecID(tlvLiquids.Name, recInfo.RecordingInfoFields.RecordingID);
            TreeListViewNode nodeLiquidsRec = nodesLiquidsRecTL.First();
            SetNodeDefaultAnalysisRoiSamples(nodeLiquidsRec, recInfo.RecordingInfoFields.SampleRate, left, right);

            List<TreeListViewNode> nodesInjectionInfosRecTL = listItemMaps.GetNodesFromRecID(tlvInjectionInfos.Name, recInfo.RecordingInfoFields.RecordingID);
            if (nodesInjectionInfosRecTL.Count > 0)
            {
                TreeListViewNode nodeInjectionInfoRec = nodesInjectionInfosRecTL.First();
                if (nodeInjectionInfoRec != null)
                    SetNodeDefaultAnalysisRoiSamples(nodeInjectionInfoRec, recInfo.RecordingInfoFields.SampleRate, left, right);
            }
        }

        /// <summary>
        /// Sets both default analysis ROI bounds on one node's tag; the tag must be a
        /// RecListViewItemTag.
        /// </summary>
        void SetNodeDefaultAnalysisRoiSamples(TreeListViewNode node, int sampleRate, long left, long right)
        {
            RecListViewItemTag Tag = (RecListViewItemTag)node.Tag;
            Tag.AllRoiFields.SetDefaultAnalyisRoiLeftSamples(left, 1000, sampleRate);
            Tag.AllRoiFields.SetDefaultAnalyisRoiRightSamples(right, 1000, sampleRate);
        }


        /// <summary>
        /// Only the baseline average from the result goes into the CorrectionROIs row. SetField
        /// marks the row modified, so the next CorrectionROIsTableAdapter.Update writes it.
        /// </summary>
        void WriteDBCorrectionROIsResultFields(SelectedRecInfo recInfo, DataRow recROI, AnalyzerResult result)
        {
            recROI.SetField<int>("BaselineAverage", result.BaselineAverage);
        }
    }
}
