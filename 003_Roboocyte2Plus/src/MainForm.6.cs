/*
 * Handles the main form's user actions for ROI cursors, check states, export, time units, list
 * selection and database choice. The ROI handlers write new positions into propAnalyzer.AllROIs
 * first and then copy them to every enabled recording's item tags, database rows and tree list
 * views, and to the recording display. Checkbox changes go to the PlateRecordings table first and
 * are then mirrored to matching nodes in the other tree list views. The shared inSelection flag is
 * set during programmatic node changes so that HandleTlvAfterCheck ignores the events they raise.
 * Export runs up to six exporters in a row, passing an overwrite flag from one to the next, and
 * then saves the chosen directory to the user INI file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;

using Robo2PlusGUI;
using R2PlusResultProperties;

using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;


using RoboTools;
using RoboPropDll;

using RoboGUI;

using PropRobo2Analyzer;

using Robo2Analyzer;


using Robo2DB;

using Roboocyte2Plus.ExportingTools;

using Nini.Config;

namespace Roboocyte2Plus
{
    public partial class MainForm : Form
    {



        #region Message display

        /// <summary>
        /// Shows a modal OK box with an error icon, titled with Application.ProductName. The export
        /// and database-selection code report failures through it.
        /// </summary>
        void DisplayStandardErrorMessage(String msg)
        {
            MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Same as DisplayStandardErrorMessage, but with a warning icon.
        /// </summary>
        void DisplayStandardWarningMessage(String msg)
        {
            MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion

        /// <summary>
        /// Opens the cursor dialog with the current analyzer and time unit. The ROIs change only if
        /// the user confirms with OK; a cancelled dialog leaves the analyzer, database, lists and
        /// display untouched.
        /// </summary>
        private void buttonSetROICursors_Click(object sender, EventArgs e)
        {
            DlgEditROICursors dlgEditROICursors = new DlgEditROICursors(propAnalyzer, timeUnit);
            if(dlgEditROICursors.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Both lists are suspended so that the many per-recording field writes below
                // repaint them only once. Each Suspend must be matched by the ResumeUpdate calls
                // further down.
                tlvResults.SuspendUpdate();
                tlvSettings.SuspendUpdate();

                // The dialog values are applied to the analyzer first. Every later write reads its
                // positions back from propAnalyzer.AllROIs, not from the dialog, so whatever
                // SetDefaultROIValues stores is what reaches the tags, database and display.
                propAnalyzer.AllROIs.SetDefaultROIValues(dlgEditROICursors.Values);

                foreach (SelectedRecInfo selRec in selRecInfos.selRecInfoList)
                {
                    // IV-curve header rows and disabled recordings are skipped and keep their
                    // previous cursor positions.
                    if (!selRec.IsIVCurveHeader && selRec.RecordingInfoFields.Enabled)
                    {
                        // For each recording, the baseline, drift and analysis positions are
                        // written to three places: the item tag, the database ROI rows and the
                        // tree list view cells. The drift cursors are written once for the left ID
                        // and once for the right ID.
                        WriteItemTagsCorrectionRoiBaselineCursorFields(selRec, propAnalyzer.AllROIs.BaselineROI.Left, propAnalyzer.AllROIs.BaselineROI.Right);
                        WriteDBCorrectionROIsBaselineCursorFields(selRec, propAnalyzer.AllROIs.BaselineROI.Left, propAnalyzer.AllROIs.BaselineROI.Right);
                        WriteDBCorrectionROIsDriftCorrectionFields(selRec, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, propAnalyzer.AllROIs.DriftCursorLeft.Position);
                        WriteDBCorrectionROIsDriftCorrectionFields(selRec, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, propAnalyzer.AllROIs.DriftCursorRight.Position);
                        WriteTlvCorrectionROIsBaselineCursorFields(selRec, propAnalyzer.AllROIs.BaselineROI.Left, propAnalyzer.AllROIs.BaselineROI.Right);
                        WriteItemTagsCorrectionRoiDriftCorrectionCursorFields(selRec, propAnalyzer.AllROIs.DriftCursorLeft.Position, propAnalyzer.AllROIs.DriftCursorRight.Position);
                        WriteTlvCorrectionROIsDriftCorrectionFields(selRec, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, propAnalyzer.AllROIs.DriftCursorLeft.Position);
                        WriteTlvCorrectionROIsDriftCorrectionFields(selRec, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, propAnalyzer.AllROIs.DriftCursorRight.Position);
                        WriteItemTagsDefaultAnalysisRoiCursorFields(selRec, propAnalyzer.AllROIs.GetAnalysisROI().Left, propAnalyzer.AllROIs.GetAnalysisROI().Right);
                        WriteDBAnalysisROIsDefaultAnalysisCursorFields(selRec, propAnalyzer.AllROIs.GetAnalysisROI().Left, propAnalyzer.AllROIs.GetAnalysisROI().Right);
                        WriteTlvAnalysisROIsDefaultAnalysisCursorFields(selRec, propAnalyzer.AllROIs.GetAnalysisROI().Left, propAnalyzer.AllROIs.GetAnalysisROI().Right);
                    }
                }

                // The display takes double coordinates, so the ROI bounds and line cursor
                // positions are cast before they are drawn.
                displayRecording.SetROICursor(AnalysisROIs.BASELINE_ROI_DISPLAY_ID, (double)propAnalyzer.AllROIs.BaselineROI.Left, (double)propAnalyzer.AllROIs.BaselineROI.Right);
                displayRecording.SetROICursor(AnalysisROIs.ANALYSIS_ROI_DISPLAY_ID, (double)propAnalyzer.AllROIs.GetAnalysisROI().Left, (double)propAnalyzer.AllROIs.GetAnalysisROI().Right);
                displayRecording.SetLineCursor(AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, (double)propAnalyzer.AllROIs.DriftCursorLeft.Position);
                displayRecording.SetLineCursor(AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, (double)propAnalyzer.AllROIs.DriftCursorRight.Position);

                tlvResults.ResumeUpdate();
                tlvSettings.ResumeUpdate();
                // Re-analyse and store as a drag of the two ROIs does.
                OnDisplayRecordingEvtROICursor(displayRecording, new Robo2DataDisplay.PanelIOC.ROICursorEventArgs(AnalysisROIs.BASELINE_ROI_DISPLAY_ID, propAnalyzer.AllROIs.BaselineROI.Left, propAnalyzer.AllROIs.BaselineROI.Right));
                OnDisplayRecordingEvtROICursor(displayRecording, new Robo2DataDisplay.PanelIOC.ROICursorEventArgs(AnalysisROIs.ANALYSIS_ROI_DISPLAY_ID, propAnalyzer.AllROIs.GetAnalysisROI().Left, propAnalyzer.AllROIs.GetAnalysisROI().Right));
            }
        }

        #region Treelistview events

        /// <summary>
        /// Shared body of the five AfterCheck handlers. It applies a user's checkbox change to that
        /// recording's database row and tag, refreshes the selection in the list that raised the
        /// event, and then copies the check state to the same recording in the other lists.
        /// </summary>
        private void HandleTlvAfterCheck(TreeListView tlv, ObjectEventArgs e)
        {
            // Returns at once while inSelection is set, so the check changes made programmatically
            // by UpdateOtherTlvEnabledStates and the select-all code do not run this handler
            // again.
            if(inSelection)
            {
                return;
            }

            TreeListViewNode changedNode = (TreeListViewNode)e.Object;

            RecListViewItemTag rlvTag = (RecListViewItemTag)changedNode.Tag;

            // Series and IV-curve header nodes do not stand for one recording and have no
            // PlateRecordings row, so their checkbox is ignored here.
            if(rlvTag.IsIVCurveHeader || rlvTag.IsSeriesHeader)
            {
                return;
            }

            // The order matters. The database row and this node's tag are updated first, then the
            // selection is refreshed, and only then are the other lists changed, with inSelection
            // set so their events are ignored.
            UpdateDBRecordingEnabled(changedNode);
            HandleTreeListSelection(tlv, true);
            inSelection = true;
            UpdateOtherTlvEnabledStates(changedNode, tlv);
            inSelection = false;
        }

        void tlvResults_AfterCheck(object sender, ObjectEventArgs e)
        {
            HandleTlvAfterCheck(tlvResults, e);
        }

        void tlvSettings_AfterCheck(object sender, ObjectEventArgs e)
        {
            HandleTlvAfterCheck(tlvSettings, e);
        }

        void tlvInfo_AfterCheck(object sender, ObjectEventArgs e)
        {
            HandleTlvAfterCheck(tlvInfo, e);
        }

        void tlvLiquids_AfterCheck(object sender, ObjectEventArgs e)
        {
            HandleTlvAfterCheck(tlvLiquids, e);
        }

        void tlvInjectionInfos_AfterCheck(object sender, ObjectEventArgs e)
        {
            HandleTlvAfterCheck(tlvInjectionInfos, e);
        }

        /// <summary>
        /// For every list except currentTlv, finds all nodes that carry the same RecordingID and
        /// copies the check state and the Enabled flag from currentNode. The database is not
        /// touched here, because UpdateDBRecordingEnabled has already written the row.
        /// </summary>
        private void UpdateOtherTlvEnabledStates(TreeListViewNode currentNode, TreeListView currentTlv)
        {
            List<TreeListView> tlvList = listViewHelper.GetOtherTlvs(currentTlv);
            List<TreeListViewNode> otherNodes; 

            foreach(TreeListView tlv in tlvList)
            {
                // Each other list is suspended and resumed on its own, so each list repaints once
                // after all its matching nodes have changed.
                tlv.SuspendUpdate();

                // Read information from the node that belongs to selRecInfo
                RecListViewItemTag rlvTag = (RecListViewItemTag)currentNode.Tag;

                // The node map is queried by the control's Name plus the recording ID. One
                // recording may map to several nodes in a list, and every one of them is updated.
                otherNodes = listItemMaps.GetNodesFromRecID(tlv.Name, rlvTag.RecordingInfoFields.RecordingID);

                foreach(TreeListViewNode node in otherNodes)
                {
                    node.Checked = currentNode.Checked;
                    ((RecListViewItemTag)node.Tag).RecordingInfoFields.Enabled = currentNode.Checked;
                }
                
                tlv.ResumeUpdate();
            }
        }

        /// <summary>
        /// Sets the node tag's Enabled flag and the matching PlateRecordings row to the node's
        /// check state. The row is found by the current plate's PlateID together with the tag's
        /// WellID and RecordingID.
        /// </summary>
        private void UpdateDBRecordingEnabled(TreeListViewNode currentNode)
        {
            RecListViewItemTag rlvTag = (RecListViewItemTag)currentNode.Tag;
            rlvTag.RecordingInfoFields.Enabled = currentNode.Checked;

            // Single() throws if no row, or more than one row, matches the plate, well and
            // recording. So that triple must identify exactly one row in the in-memory table.
            DataRow pr = (roboocyte2DataSet.Tables["PlateRecordings"]).AsEnumerable()
                   .Where(ena => ena.Field<String>("PlateID") == plateSettings.PlateInfo.PlateID &&
                          ena.Field<int>("WellID") == rlvTag.RecordingInfoFields.WellID &&
                          ena.Field<int>("RecordingID") == rlvTag.RecordingInfoFields.RecordingID).Single();

            pr.SetField<bool>("Enabled", currentNode.Checked);

            // While isDBUpdateSuspended is set, the change stays only in the in-memory dataset and
            // is not pushed through the table adapter here.
            if(!isDBUpdateSuspended)
            {
                this.tableAdapterManager.PlateRecordingsTableAdapter.Update(this.roboocyte2DataSet.PlateRecordings);
            }
        }
        #endregion
        

        private void buttonZoomToFit_Click(object sender, EventArgs e)
        {
            ZoomToFitXY();
        }

        #region Export

        /// <summary>
        /// Export needs a loaded plate; without plateSettings the menu item does nothing.
        /// </summary>
        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(plateSettings == null)
            {
                return;
            }
            
            // The default file name is the PlateID followed by "_Export.dat", for example
            // "P01_Export.dat". Invalid file-name characters are replaced with '_' further down.
            string fileName = plateSettings.PlateInfo.PlateID + "_Export.dat";
                        
            // Two INI files are read. The Robo2 product's user settings supply PathPlateFiles, and
            // this application's own user settings supply PathExportDirectory.
            ConfigFileHelper configFileRobo = new ConfigFileHelper(appSettingsFileNameRobo2, Robo2ProductName);
            string userAppSettingsRobo = configFileRobo.GetUserAppSettingsIniFileName();
            IniConfigSource confIniRobo = new IniConfigSource(userAppSettingsRobo);
                        
            ConfigFileHelper configFileR2 = new ConfigFileHelper(appSettingsFileName, Application.ProductName);
            string userAppSettingsR2 = configFileR2.GetUserAppSettingsIniFileName();
            IniConfigSource confIniR2 = new IniConfigSource(userAppSettingsR2);
            
            string sExportDir = confIniRobo.Configs["Path"].GetString("PathPlateFiles", String.Empty);

            // The export directory falls back in steps: the user's PathExportDirectory if set,
            // otherwise the Robo2 PathPlateFiles, otherwise an empty string.
            string sExportDirUserDefined = confIniR2.Configs["Path"].GetString("PathExportDirectory", sExportDir);

            // If the chosen directory does not exist, the process's current directory is used
            // instead. An empty string also fails Directory.Exists and lands here.
            if(!Directory.Exists(sExportDirUserDefined))
            {
                sExportDirUserDefined = Directory.GetCurrentDirectory();
            }

            string correctedFileName = GeneralTools.ReplaceInvalidFileChars(fileName, '_');
            string defaultFileName = Path.Combine(sExportDirUserDefined, correctedFileName);

            DlgExportData dlg = new DlgExportData();
            dlg.ExportFilePath = defaultFileName;
            // The dialog lists every view column so the user can choose which ones the table
            // export writes.
            dlg.AvailableColumnNames = DBtoViewMap.GetAllViewColumnNames();

            // This overwrite flag is threaded through the exporters. Each later exporter gets the
            // current value in its constructor, and the value is read back after the table and
            // trace exports. The table exporter always starts with false.
            bool existingFileOK = false;
            
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                List<String> MessageList = new List<string>();

                #region Export Table

                // Each export part is independent. A SystemException from one part is shown in an
                // error box and leaves no entry in the summary, and the remaining parts still run.
                if (dlg.ExportTable)
                {
                    Roboocyte2PlusDataTableExporter roboocyte2PlusDataTableExporter = new Roboocyte2PlusDataTableExporter(roboocyte2DataSet, DBtoViewMap, selRecInfos, plateSettings, false);
                    roboocyte2PlusDataTableExporter.ExportFilePathPrefix = dlg.ExportFilePath;
                    roboocyte2PlusDataTableExporter.ColumnSeparator = dlg.ColumnSeparator;
                    roboocyte2PlusDataTableExporter.tUnitHandler = timeUnit;
                    roboocyte2PlusDataTableExporter.SelectedColumnNames = dlg.SelectedColumnNames;

                    try
                    {
                        Tuple<Boolean, String> expTableReturn = roboocyte2PlusDataTableExporter.ExportData();

                        MessageList.Add("Export Table: " + expTableReturn.Item2);
                    }
                    catch (System.SystemException ex)
                    {
                        DisplayStandardErrorMessage("Error exporting data tables: " + ex.Message);
                    }
                    
                    // The overwrite flag is read back even if ExportData threw, so the next
                    // exporter receives whatever the table exporter recorded.
                    existingFileOK = roboocyte2PlusDataTableExporter.OverwriteExistingFile;
                }

                #endregion

                #region Export Traces

                if (dlg.ExportTrace)
                {
                    // The trace exporter gets Analyzer, not propAnalyzer, together with the
                    // selected recordings. ExportVoltage from the dialog decides its voltage
                    // option.
                    Roboocyte2PlusTraceExporter roboocyte2PlusTraceExporter = new Roboocyte2PlusTraceExporter(Analyzer, selRecInfos, existingFileOK);
                    roboocyte2PlusTraceExporter.ExportFilePathPrefix = dlg.ExportFilePath;
                    roboocyte2PlusTraceExporter.ColumnSeparator = dlg.ColumnSeparator;
                    roboocyte2PlusTraceExporter.ExportVoltage = dlg.ExportVoltage;
                    
                    try
                    {
                        Tuple<Boolean, String> expTraceReturn = roboocyte2PlusTraceExporter.ExportData();
                        MessageList.Add("Export Traces: " + expTraceReturn.Item2);
                    }
                    catch (System.SystemException ex)
                    {
                        DisplayStandardErrorMessage("Error exporting traces: " + ex.Message);
                    }
                    existingFileOK = roboocyte2PlusTraceExporter.OverwriteExistingFile;
                }

                #endregion

                #region Export Results

                if (dlg.ExportResults)
                {
                    // The IV-curve exporter takes the IV plot's current YValueMode. The IV
                    // exporter's OverwriteExistingFile is not read back, so the dose-response
                    // exporters receive the flag as it stood after the trace or table step.
                    Roboocyte2PlusIVCurveExporter roboocyte2PlusIVCurveExporter = new Roboocyte2PlusIVCurveExporter(selRecInfos, displayIVPlot.YValueMode, existingFileOK);
                    roboocyte2PlusIVCurveExporter.ExportFilePathPrefix = dlg.ExportFilePath;
                    roboocyte2PlusIVCurveExporter.ColumnSeparator = dlg.ColumnSeparator;
                    try
                    {
                        Tuple<Boolean, String> expIVCurveReturn = roboocyte2PlusIVCurveExporter.ExportData();
                        MessageList.Add("IV Curves: " + expIVCurveReturn.Item2);
                    }
                    catch (System.SystemException ex)
                    {
                        DisplayStandardErrorMessage("Error exporting IV Curves: " + ex.Message);
                    }

                    // Dose-response curves are taken from the plot control. Their three exporters
                    // (curves, fits and fit samples) run only when at least one curve exists.
                    DoseResponseCurveCollection drCurves = displayDoseResponsePlot.GetDoseResponseCurves();

                    if (drCurves.Count > 0)
                    {
                        Roboocyte2PlusDRCurveExporter roboocyte2PlusDRCurveExporter = new Roboocyte2PlusDRCurveExporter(drCurves, displayDoseResponsePlot.YValueMode, existingFileOK);
                        roboocyte2PlusDRCurveExporter.ExportFilePathPrefix = dlg.ExportFilePath;
                        roboocyte2PlusDRCurveExporter.ColumnSeparator = dlg.ColumnSeparator;
                        try
                        {
                            Tuple<Boolean, String> expDrCurveReturn = roboocyte2PlusDRCurveExporter.ExportData();
                            MessageList.Add("Dose Response Curves: " + expDrCurveReturn.Item2);
                        }
                        catch (System.SystemException ex)
                        {
                            DisplayStandardErrorMessage("Error exporting Dose Response Curves: " + ex.Message);
                        }

                        Roboocyte2PlusDRCurveFitExporter roboocyte2PlusDRCurveFitExporter = new Roboocyte2PlusDRCurveFitExporter(drCurves, existingFileOK);
                        roboocyte2PlusDRCurveFitExporter.ExportFilePathPrefix = dlg.ExportFilePath;
                        roboocyte2PlusDRCurveFitExporter.ColumnSeparator = dlg.ColumnSeparator;

                        try
                        {
                            Tuple<Boolean, String> expDrCurveFitReturn = roboocyte2PlusDRCurveFitExporter.ExportData();
                            MessageList.Add("Dose Response Curve Fits: " + expDrCurveFitReturn.Item2);
                        }
                        catch (System.SystemException ex)
                        {
                            DisplayStandardErrorMessage("Error exporting the fits for Dose Response Curves: " + ex.Message);
                        }

                        Roboocyte2PlusDRCurveFitSampleExporter roboocyte2PlusDRCurveFitSampleExporter =
                            new Roboocyte2PlusDRCurveFitSampleExporter(drCurves, displayDoseResponsePlot.YValueMode, 50, existingFileOK);

                        roboocyte2PlusDRCurveFitSampleExporter.ExportFilePathPrefix = dlg.ExportFilePath;
                        roboocyte2PlusDRCurveFitSampleExporter.ColumnSeparator = dlg.ColumnSeparator;

                        try
                        {
                            Tuple<Boolean, String> expDrCurveFitSampleReturn = roboocyte2PlusDRCurveFitSampleExporter.ExportData();
                            MessageList.Add("Dose Response Curve Fit Samples: " + expDrCurveFitSampleReturn.Item2);
                        }
                        catch (System.SystemException ex)
                        {
                            DisplayStandardErrorMessage("Error exporting the fit samples for Dose Response Curves: " + ex.Message);
                        }
                    }
                    else
                    {
                        // With no dose-response curves, the summary still gets a line saying so;
                        // the IV-curve export above has run either way.
                        MessageList.Add("Dose Response Curves: Nothing to export");
                    }
                }
                // The summary is built only from export parts that returned, plus the empty
                // dose-response note. If no part was checked, the list is empty and no box
                // appears. For example, a successful table-only export shows "Export
                // Summary:\nExport Table: " followed by the exporter's text.
                if(MessageList.Count > 0)
                {
                    String Message = "Export Summary:\n";
                    foreach(String Element in MessageList)
                    {
                        Message += Element;
                        Message += "\n";
                    }

                    GeneralGUITools.DisplayStandardInfoMessage(Message);
                }

                #endregion

                // Once the dialog has been confirmed, the directory of the chosen path is saved as
                // PathExportDirectory whether or not any part succeeded. The next export starts
                // there.
                sExportDirUserDefined = Path.GetDirectoryName(dlg.ExportFilePath);
                confIniR2.Configs["Path"].Set("PathExportDirectory", sExportDirUserDefined);
                confIniR2.Save();
            }
        }
        #endregion

        /// <summary>
        /// Ignores index changes raised before the form has finished loading. The rest runs under a
        /// wait cursor, which is restored in the finally block even if analysis throws.
        /// </summary>
        private void OnComboBoxTimeUnitSelectedIndexChanged(object sender, EventArgs e)
        {
            if(!mainFormLoaded)
            {
                return;
            }

            try
            {
                this.Cursor = Cursors.WaitCursor;

                // The old factor must be captured before CurrentFactor is overwritten, because
                // UpdatePlotAxes needs both values to rescale the X span.
                int oldTimeUnit = timeUnit.CurrentFactor;

                timeUnit.CurrentFactor = TimeUnitHandler.GetFactorFromUnitString((String)comboBoxTimeUnit.SelectedItem);

                // The axes are rescaled and the zoom box reset before any list is refilled or any
                // trace redrawn.
                UpdatePlotAxes(oldTimeUnit);

                displayRecording.ResetZoomBox();

                // With no known tree node selected, only the axes change; the lists and traces are
                // not rebuilt.
                if (wstn.TreeNodeType != EnTreeNodeType.unknown)
                {
                    FillListViews(wstn);

                    Boolean isFirstEnabled = false;
                    SelectedRecInfo selRecFirstEnabled = null;
                    AnalyzerResult analyzerResult;

                    // Every enabled, non-header recording is analysed again and its recording and
                    // voltage traces redrawn. The first such recording is remembered for the ROI
                    // reset that follows.
                    foreach (SelectedRecInfo selRec in selRecInfos.selRecInfoList)
                    {
                        if (selRec.RecordingInfoFields.Enabled && !selRec.IsIVCurveHeader)
                        {
                            if (!isFirstEnabled)
                            {
                                selRecFirstEnabled = selRec; // first enabled
                                isFirstEnabled = true;
                            }

                            analyzerResult = AnalyzeRecording(selRec);

                            UpdateDisplayRecordingTrace(selRec, analyzerResult);
                            UpdateDisplayVoltageTrace(selRec, analyzerResult);
                        }
                    }

                    // The standard ROIs are reset from the first enabled recording. If none is
                    // enabled, the ROIs are left as they were.
                    if (selRecInfos.Count > 0 && selRecFirstEnabled != null)
                    {
                        ResetStandardROIs(selRecFirstEnabled);
                    }

                    DisplayValveAnnotations();
                }
            }
            finally
            {
                this.Cursor = this.DefaultCursor;
            }
        }

        /// <summary>
        /// Sets both plots' X unit factor to 1 / CurrentFactor and scales the visible X span by old
        /// / new factor. For example, old factor 1000 and new factor 1 give a multiplier of 1000,
        /// so a span of 5 becomes 5000. The Y minimum and span are read from each display and
        /// written back unchanged.
        /// </summary>
        private void UpdatePlotAxes(int oldTimeUnit)
        {
            displayRecordingProperty.PlotAxisXUnitFactor = 1.0 / timeUnit.CurrentFactor;
            displayRecordingProperty.PlotAxisXLabel = timeUnit.GetDisplayUnitString();
            double multiplier = (double)oldTimeUnit / (double)timeUnit.CurrentFactor;
            double oldXSpan = displayRecording.GetXAxisSpan();
            double newXSpan = oldXSpan * multiplier;

            // The cast to long drops the fraction, so a scaled span of 2.7 is stored as 2.
            displayRecordingProperty.PlotAxisXSpan = (long)newXSpan;
            displayRecordingProperty.PlotAxisYMin = displayRecording.GetYAxisMin();
            displayRecordingProperty.PlotAxisYSpan = displayRecording.GetYAxisSpan();
            displayRecording.UpdateUI();

            displayVoltageProperty.PlotAxisXUnitFactor = 1.0 / timeUnit.CurrentFactor;
            displayVoltageProperty.PlotAxisXLabel = timeUnit.GetDisplayUnitString();
            
            // The voltage plot reuses the span computed from the recording display, so both X axes
            // show the same range after the switch.
            displayVoltageProperty.PlotAxisXSpan = (long)newXSpan;
            displayVoltageProperty.PlotAxisYMin = displayVoltage.GetYAxisMin();
            displayVoltageProperty.PlotAxisYSpan = displayVoltage.GetYAxisSpan();
            displayVoltage.UpdateUI();
        }

        // Suggest ROIs and cursors from the current x axis span
        private void buttonRetrieveCursors_Click(object sender, EventArgs e)
        {
            // Only the fields whose current ROI or cursor lies outside the visible range are
            // assigned below. The others keep what a new DefaultROIValues holds, and
            // SetDefaultROIValues decides how those are applied.
            DefaultROIValues values = new DefaultROIValues();

            // The visible X span is converted back by multiplying by CurrentFactor and truncated
            // to long. For example, a span of 12.5 with factor 1000 gives 12500.
            long xAxisSpan = (long)(displayRecording.CurrentXAxisSpan * timeUnit.CurrentFactor);

            // The baseline is replaced if it starts past the visible span or ends at or before 0.
            // With a span of 12500 it becomes 1250 to 2500, that is 10% to 20%.
            if((propAnalyzer.AllROIs.BaselineROI.Left > xAxisSpan) || (propAnalyzer.AllROIs.BaselineROI.Right <= 0))
            {
                values.BaselineLeft = xAxisSpan / 10;
                // Multiplying before the integer division keeps precision. With a span of 9, 9 * 2
                // / 10 is 1, whereas 9 / 10 * 2 would be 0.
                values.BaselineRight = xAxisSpan * 2 / 10;
            }

            if((propAnalyzer.AllROIs.GetAnalysisROI().Left > xAxisSpan)|| (propAnalyzer.AllROIs.GetAnalysisROI().Right <= 0))
            {
                // The analysis ROI is replaced under the same test and placed at 40% to 50% of the
                // span, for example 5000 to 6250 for a span of 12500.
                values.AnalysisLeft = xAxisSpan * 4 / 10;
                values.AnalysisRight = xAxisSpan * 5 / 10;
            }
            
            // A drift cursor is replaced only if it lies past the span or below 0; a position of
            // exactly 0 is kept. The left cursor goes to 30% (3750 for a span of 12500) and the
            // right to 70% (8750).
            if((propAnalyzer.AllROIs.DriftCursorLeft.Position > xAxisSpan) || (propAnalyzer.AllROIs.DriftCursorLeft.Position < 0))
            {
                values.DriftLeft = xAxisSpan * 3 / 10;
            }

            if((propAnalyzer.AllROIs.DriftCursorRight.Position > xAxisSpan) || (propAnalyzer.AllROIs.DriftCursorRight.Position < 0))
            {
                values.DriftRight = xAxisSpan * 7 / 10;
            }

            propAnalyzer.AllROIs.SetDefaultROIValues(values);

            // Applies the resulting analyser ROIs to each enabled, non-header recording with the
            // same write sequence as the cursor dialog uses. The lists are not suspended here.
            foreach (SelectedRecInfo selRec in selRecInfos.selRecInfoList)
            {
                if (!selRec.IsIVCurveHeader && selRec.RecordingInfoFields.Enabled)
                {
                    WriteItemTagsCorrectionRoiBaselineCursorFields(selRec, propAnalyzer.AllROIs.BaselineROI.Left, propAnalyzer.AllROIs.BaselineROI.Right);
                    WriteDBCorrectionROIsBaselineCursorFields(selRec, propAnalyzer.AllROIs.BaselineROI.Left, propAnalyzer.AllROIs.BaselineROI.Right);
                    WriteDBCorrectionROIsDriftCorrectionFields(selRec, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, propAnalyzer.AllROIs.DriftCursorLeft.Position);
                    WriteDBCorrectionROIsDriftCorrectionFields(selRec, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, propAnalyzer.AllROIs.DriftCursorRight.Position);
                    WriteTlvCorrectionROIsBaselineCursorFields(selRec, propAnalyzer.AllROIs.BaselineROI.Left, propAnalyzer.AllROIs.BaselineROI.Right);
                    WriteItemTagsCorrectionRoiDriftCorrectionCursorFields(selRec, propAnalyzer.AllROIs.DriftCursorLeft.Position, propAnalyzer.AllROIs.DriftCursorRight.Position);
                    WriteTlvCorrectionROIsDriftCorrectionFields(selRec, AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, propAnalyzer.AllROIs.DriftCursorLeft.Position);
                    WriteTlvCorrectionROIsDriftCorrectionFields(selRec, AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, propAnalyzer.AllROIs.DriftCursorRight.Position);
                    WriteItemTagsDefaultAnalysisRoiCursorFields(selRec, propAnalyzer.AllROIs.GetAnalysisROI().Left, propAnalyzer.AllROIs.GetAnalysisROI().Right);
                    WriteDBAnalysisROIsDefaultAnalysisCursorFields(selRec, propAnalyzer.AllROIs.GetAnalysisROI().Left, propAnalyzer.AllROIs.GetAnalysisROI().Right);
                    WriteTlvAnalysisROIsDefaultAnalysisCursorFields(selRec, propAnalyzer.AllROIs.GetAnalysisROI().Left, propAnalyzer.AllROIs.GetAnalysisROI().Right);
                }
            }

            // The display cursors are redrawn from the analyser after all the recordings have been
            // written.
            displayRecording.SetROICursor(AnalysisROIs.BASELINE_ROI_DISPLAY_ID, (double)propAnalyzer.AllROIs.BaselineROI.Left, (double)propAnalyzer.AllROIs.BaselineROI.Right);
            displayRecording.SetROICursor(AnalysisROIs.ANALYSIS_ROI_DISPLAY_ID, (double)propAnalyzer.AllROIs.GetAnalysisROI().Left, (double)propAnalyzer.AllROIs.GetAnalysisROI().Right);
            displayRecording.SetLineCursor(AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, (double)propAnalyzer.AllROIs.DriftCursorLeft.Position);
            displayRecording.SetLineCursor(AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, (double)propAnalyzer.AllROIs.DriftCursorRight.Position);
            // Re-analyse and store as a drag of the two ROIs does.
            OnDisplayRecordingEvtROICursor(displayRecording, new Robo2DataDisplay.PanelIOC.ROICursorEventArgs(AnalysisROIs.BASELINE_ROI_DISPLAY_ID, propAnalyzer.AllROIs.BaselineROI.Left, propAnalyzer.AllROIs.BaselineROI.Right));
            OnDisplayRecordingEvtROICursor(displayRecording, new Robo2DataDisplay.PanelIOC.ROICursorEventArgs(AnalysisROIs.ANALYSIS_ROI_DISPLAY_ID, propAnalyzer.AllROIs.GetAnalysisROI().Left, propAnalyzer.AllROIs.GetAnalysisROI().Right));
        }
                

        #region Menu events

        /// <summary>
        /// The edited directories are written to the INI file only when the dialog is confirmed
        /// with OK.
        /// </summary>
        private void menuSettingsDirectories_Click(object sender, EventArgs e)
        {
            DlgSetDirectories dlg = new DlgSetDirectories(AppSettings, appSettingsFilePath, appSettingsFilePathRobo2,
                                                          roboinjectPlatesDirectory, roboocyte2PlatesDirectory);

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                AppSettings.SavePathToIni();
            }
        }

        /// <summary>
        /// Toggles between selecting and deselecting every node in every TreeListView on the list
        /// tabs. allListsSelectedState records which of the two comes next, using the COLLAPSED and
        /// EXPANDED values.
        /// </summary>
        private void toolStripButtonSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // inSelection is held for the whole loop, so handlers that test it, such as
                // HandleTlvAfterCheck, return early for the events these changes raise.
                inSelection = true;

                foreach (TabPage tpage in tabControlListViews.TabPages)
                {
                    foreach (Control ctl in tpage.Controls)
                    {
                        if (ctl is TreeListView)
                        {
                            TreeListView tlv = ctl as TreeListView;
                            tlv.SuspendUpdate();

                            // When the state is COLLAPSED all nodes are selected; when it is
                            // EXPANDED all nodes are deselected. Any other state value changes
                            // nothing.
                            if (allListsSelectedState == TreeListViewState.COLLAPSED)
                            {
                                foreach (TreeListViewNode node in tlv.Nodes)
                                {
                                    SelectChildNodes(node, true);
                                }
                            }
                            else if (allListsSelectedState == TreeListViewState.EXPANDED)
                            {
                                foreach (TreeListViewNode node in tlv.Nodes)
                                {
                                    SelectChildNodes(node, false);
                                }
                            }

                            tlv.ResumeUpdate();
                        }
                    }
                }

                inSelection = false;

                // Toggle selection state
                if (allListsSelectedState == TreeListViewState.COLLAPSED)
                {
                    allListsSelectedState = TreeListViewState.EXPANDED;
                }
                else if (allListsSelectedState == TreeListViewState.EXPANDED)
                {
                    allListsSelectedState = TreeListViewState.COLLAPSED;
                }

                // The selection is processed once, through tlvResults, after all the lists have
                // changed, rather than once per node.
                HandleTreeListSelection(tlvResults, false);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Sets Selected on the node and, recursively, on its whole subtree.
        /// </summary>
        private void SelectChildNodes(TreeListViewNode node, Boolean selected)
        {
            node.Selected = selected;

            foreach (TreeListViewNode child in node.Nodes)
            {
                child.Selected = selected;
                SelectChildNodes(child, selected);
            }
        }

        /// <summary>
        /// Toggles between expanding and collapsing every TreeListView on the list tabs.
        /// allListsExpandedState holds the next action and is flipped after all lists have been
        /// handled.
        /// </summary>
        private void toolStripButtonExpandAll_Click(object sender, EventArgs e)
        {
            foreach (TabPage tpage in tabControlListViews.TabPages)
            {
                foreach (Control ctl in tpage.Controls)
                {
                    if (ctl is TreeListView)
                    {
                        TreeListView tlv = ctl as TreeListView;

                        if (allListsExpandedState == TreeListViewState.COLLAPSED)
                        {
                            tlv.ExpandAll();
                        }
                        else if (allListsExpandedState == TreeListViewState.EXPANDED)
                        {
                            tlv.CollapseAll();
                        }
                    }
                }
            }
            // Toggle expanded state
            if (allListsExpandedState == TreeListViewState.COLLAPSED)
            {
                allListsExpandedState = TreeListViewState.EXPANDED;
            }
            else if (allListsExpandedState == TreeListViewState.EXPANDED)
            {
                allListsExpandedState = TreeListViewState.COLLAPSED;
            }
        }

        /// <summary>
        /// Toggles the baseline ROI and both drift cursors together. The analysis ROI stays visible
        /// whatever the flag is.
        /// </summary>
        private void buttonShowHideCorrectionROIs_Click(object sender, EventArgs e)
        {
            areCorrectionRoisVisible = !areCorrectionRoisVisible;
            displayRecording.ShowROICursor(AnalysisROIs.BASELINE_ROI_DISPLAY_ID, areCorrectionRoisVisible);
            displayRecording.ShowLineCursor(AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID, areCorrectionRoisVisible);
            displayRecording.ShowLineCursor(AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID, areCorrectionRoisVisible);
        }

        /// <summary>
        /// Lets the user pick an .accdb file to open as the database.
        /// </summary>
        private void menuSelectDatabase_Click(object sender, EventArgs e)
        {
            openDatabaseDialog.Filter = "Database files (*.accdb)|*.accdb|All files (*.*)|*.*";

            if(openDatabaseDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if(File.Exists(openDatabaseDialog.FileName))
                {
                    // A read-only file is rejected before InitDatabase is called, since this form
                    // writes changes back to the database, for example the PlateRecordings
                    // updates.
                    if ((File.GetAttributes(openDatabaseDialog.FileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        DisplayStandardErrorMessage("Database is readonly: " + openDatabaseDialog.FileName);
                        return;
                    }

                    // File menu items are enabled only when InitDatabase reports success; on
                    // failure they keep their previous state.
                    if (InitDatabase(openDatabaseDialog.FileName))
	                {
                        EnableFileMenuItems(true);
	                }
                }
            }
        }

        #endregion
    }


}
