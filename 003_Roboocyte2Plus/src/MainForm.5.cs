/*
 * Runs the analysis of selected recordings and spreads its results and cursor positions into the
 * tree-list views, the dataset's ROI tables and the plots. AddRecordingsToAnalyzer loads raw data
 * into the shared Analyzer. AnalyzeRecording then sets up the ROIs and returns an AnalyzerResult.
 * The Write and Set methods copy that result into list columns, DataRow fields and the
 * SelectedRecInfo. listItemMaps ties a recording ID to its nodes in each tree-list, and cursor
 * positions shown as times in the views are turned back into sample counts with the recording's
 * sample rate before they are stored in rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;

using PropRobo2Analyzer;

using Robo2PlusGUI;
using Robo2FileIO;
using Robo2DB;
using RoboTools;

namespace Roboocyte2Plus
{
    /// <summary>
    /// Main window of the application.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Puts the baseline average into column 8 of every settings-list node for the recording.
        /// It then copies the standard analysis ROI values into the tags of the first matching node
        /// in each of five lists, and into recInfo. Every list except the injection list must hold
        /// at least one node for the recording, because First throws InvalidOperationException on
        /// an empty list.
        /// </summary>
        private void WriteTlvCorrectionROIsResultFields(SelectedRecInfo recInfo, AnalyzerResult result)
        {
            List<TreeListViewNode> nodes = listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
            foreach (TreeListViewNode node in nodes)
            {
                // Column 8 of the settings list holds the baseline average, formatted through
                // YValueUnitHandler like the other Y values.
                node.SubItems[8].Text = YValueUnitHandler.GetDisplayString(result.BaselineAverage);
            }
            {
                var node = nodes.First();
                SetNodeResultValues(result, node);
            }

            {
                var nodes2 = listItemMaps.GetNodesFromRecID(tlvResults.Name, recInfo.RecordingInfoFields.RecordingID);
                {
                    var node2 = nodes2.First();
                    SetNodeResultValues(result, node2);
                }
                {
                    var nodes3 = listItemMaps.GetNodesFromRecID(tlvInfo.Name, recInfo.RecordingInfoFields.RecordingID);
                    {
                        var node3 = nodes3.First();
                        SetNodeResultValues(result, node3);
                    }
                    {
                        var nodes4 = listItemMaps.GetNodesFromRecID(tlvLiquids.Name, recInfo.RecordingInfoFields.RecordingID);
                        {
                            var node4 = nodes4.First();
                            SetNodeResultValues(result, node4);
                        }
                        {
                            var nodes5 = listItemMaps.GetNodesFromRecID(tlvInjectionInfos.Name, recInfo.RecordingInfoFields.RecordingID);
                            {
                                // The injection list may have no node for this recording, so it is
                                // checked before First is called. A missing node in any other list
                                // ends the method with an exception before recInfo is updated.
                                if (nodes5.Count > 0)
                                {
                                    var node5 = nodes5.First();
                                    if (node5 != null)
                                    {
                                        SetNodeResultValues(result, node5);
                                    }
                                }
                            }

                            // The recording itself also keeps the standard ROI's maximum, minimum,
                            // average and area, so the node tags and recInfo carry the same four
                            // values.
                            recInfo.IVCurveCurrentMaximum = result.GetMaximum(AnalyzerResult.STD_ANALYSIS_ROI);
                            recInfo.IVCurveCurrentMinimum = result.GetMinimum(AnalyzerResult.STD_ANALYSIS_ROI);
                            recInfo.IVCurveCurrentAverage = result.GetAverage(AnalyzerResult.STD_ANALYSIS_ROI);
                            recInfo.IVCurveCurrentArea = result.GetArea(AnalyzerResult.STD_ANALYSIS_ROI);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills one results-list row per ROI of the recording. Each ListItemMapItem carries its
        /// node and RoiID, and columns 4 to 9 get that ROI's minimum, its position, maximum, its
        /// position, average and area.
        /// </summary>
        private void WriteTlvAnalysisROIsResultFields(SelectedRecInfo recInfo, AnalyzerResult result)
        {
            List<ListItemMapItem> mapItems = listItemMaps.GetListItemsFromRecID(tlvResults.Name, recInfo.RecordingInfoFields.RecordingID);
            foreach (ListItemMapItem mapItem in mapItems)
            {
                // Y values go through YValueUnitHandler and positions through timeUnit; the area
                // in column 9 uses the decimal display form.
                mapItem.Node.SubItems[4].Text = YValueUnitHandler.GetDisplayString(result.GetMinimum(mapItem.RoiID));
                mapItem.Node.SubItems[5].Text = timeUnit.GetDisplayStringMuSec(result.GetPosMinimum(mapItem.RoiID));
                mapItem.Node.SubItems[6].Text = YValueUnitHandler.GetDisplayString(result.GetMaximum(mapItem.RoiID));
                mapItem.Node.SubItems[7].Text = timeUnit.GetDisplayStringMuSec(result.GetPosMaximum(mapItem.RoiID));
                mapItem.Node.SubItems[8].Text = YValueUnitHandler.GetDisplayString(result.GetAverage(mapItem.RoiID));
                mapItem.Node.SubItems[9].Text = YValueUnitHandler.GetDisplayStringAsDecimal(result.GetArea(mapItem.RoiID));

                {
                    // The first node of each list is refreshed inside the loop, once per ROI row,
                    // always from the standard ROI, so each pass writes the same numbers. With no
                    // map items the node tags keep their old values, while recInfo below is still
                    // updated.
                    var nodes = listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
                    var node = nodes.First();
                    SetNodeResultValues(result, node);
                }

                {
                    var nodes = listItemMaps.GetNodesFromRecID(tlvResults.Name, recInfo.RecordingInfoFields.RecordingID);
                    var node = nodes.First();
                    SetNodeResultValues(result, node);
                }

                {
                    var nodes = listItemMaps.GetNodesFromRecID(tlvInfo.Name, recInfo.RecordingInfoFields.RecordingID);
                    var node = nodes.First();
                    SetNodeResultValues(result, node);
                }

                {
                    var nodes = listItemMaps.GetNodesFromRecID(tlvLiquids.Name, recInfo.RecordingInfoFields.RecordingID);
                    var node = nodes.First();
                    SetNodeResultValues(result, node);
                }

                {
                    var nodes = listItemMaps.GetNodesFromRecID(tlvInjectionInfos.Name, recInfo.RecordingInfoFields.RecordingID);
                    if (nodes.Count > 0)
                    {
                        var node = nodes.First();
                        if (node != null)
                        {
                            SetNodeResultValues(result, node);
                        }
                    }
                }
            }

            // recInfo gets the standard ROI values whether or not the loop above ran.
            recInfo.IVCurveCurrentMaximum = result.GetMaximum(AnalyzerResult.STD_ANALYSIS_ROI);
            recInfo.IVCurveCurrentMinimum = result.GetMinimum(AnalyzerResult.STD_ANALYSIS_ROI);
            recInfo.IVCurveCurrentAverage = result.GetAverage(AnalyzerResult.STD_ANALYSIS_ROI);
            recInfo.IVCurveCurrentArea = result.GetArea(AnalyzerResult.STD_ANALYSIS_ROI);
        }

        /// <summary>
        /// Stores the standard ROI's maximum, minimum, average and area on the node's tag; no
        /// visible column changes. The tag must be a RecListViewItemTag: another type raises
        /// InvalidCastException and a null tag a NullReferenceException.
        /// </summary>
        private void SetNodeResultValues(AnalyzerResult result, TreeListViewNode node)
        {
            ((RecListViewItemTag)node.Tag).IVCurveCurrentMaximum = result.GetMaximum(AnalyzerResult.STD_ANALYSIS_ROI);
            ((RecListViewItemTag)node.Tag).IVCurveCurrentMinimum = result.GetMinimum(AnalyzerResult.STD_ANALYSIS_ROI);
            ((RecListViewItemTag)node.Tag).IVCurveCurrentAverage = result.GetAverage(AnalyzerResult.STD_ANALYSIS_ROI);
            ((RecListViewItemTag)node.Tag).IVCurveCurrentArea = result.GetArea(AnalyzerResult.STD_ANALYSIS_ROI);
        }

        /// <summary>
        /// Updates each given AnalysisROIs row from the result, each row by its own RoiIndex; an
        /// empty sequence changes nothing.
        /// </summary>
        private void WriteDBAnalysisROIsResultFields(SelectedRecInfo recInfo,
            IEnumerable<DataRow> recRois, AnalyzerResult result)
        {
            foreach (var roisRow in recRois)
            {
                SetDBAnalysisROIsResultFields(result, roisRow);
            }
        }

        /// <summary>
        /// Writes the baseline average into column 8 of the recording's settings-list nodes using
        /// plain ToString, not the unit-formatted string that WriteTlvCorrectionROIsResultFields
        /// puts in the same column.
        /// </summary>
        private void SetTlvCorrectionResultFields(SelectedRecInfo recInfo, AnalyzerResult result)
        {
            var items = listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
            foreach (var item in items)
            {
                item.SubItems[8].Text = result.BaselineAverage.ToString();
            }
        }

        /// <summary>
        /// Copies one ROI's results into its row. Positions are divided by 1000 and cast to int, so
        /// 12,345,678 is stored as 12,345 and any remainder or fraction is dropped; the area stays
        /// a double.
        /// </summary>
        private static void SetDBAnalysisROIsResultFields(AnalyzerResult result, DataRow r)
        {
            int roiID = r.Field<int>("RoiIndex");
            r.SetField<Int32>("Minimum", result.GetMinimum(roiID));
            r.SetField<Int32>("PosMinimum", (int)(result.GetPosMinimum(roiID) / 1000));
            r.SetField<Int32>("Maximum", result.GetMaximum(roiID));
            r.SetField<Int32>("PosMaximum", (int)(result.GetPosMaximum(roiID) / 1000));
            r.SetField<Int32>("Average", result.GetAverage(roiID));
            r.SetField<Double>("Area", result.GetArea(roiID));
        }

        /// <summary>
        /// Stores the baseline average in a CorrectionROIs row.
        /// </summary>
        private static void SetDBCorrectionResultFields(AnalyzerResult result, DataRow r)
        {
            r.SetField<Int32>("BaselineAverage", result.BaselineAverage);
        }

        /// <summary>
        /// Runs the analyser on one recording and returns a new AnalyzerResult that carries the
        /// recording's correction switches. The stored cursor and ROI bounds are sample indices,
        /// and each is converted to time with the recording's sample rate before the ROIs and drift
        /// cursors are built. Raw data reaches Analyzer through AddRecordingsToAnalyzer; this
        /// method only sets up the ROIs and calls Analyze.
        /// </summary>
        private AnalyzerResult AnalyzeRecording(SelectedRecInfo recInfo)
        {
            AnalyzerResult result = new AnalyzerResult();
            result.BaselineCorrectionOn = recInfo.RecordingInfoFields.BaselineCorrectionOn;
            result.DriftCorrectionOn = recInfo.RecordingInfoFields.DriftCorrectionOn;
            result.LeakSubtraction = recInfo.RecordingInfoFields.LeakSubtractionOn;
            
            // Leak subtraction is calculated before Analyze runs, from the holding voltage, sweep
            // count and type, for the recording and its first leak recording. The switch read here
            // is LeakSubtractionOn, while AddRecordingsToAnalyzer loads the leak sweeps when
            // LeakSubtractionEnabled is set.
            if (recInfo.RecordingInfoFields.LeakSubtractionOn)
            {
                RoboPropDll.LeakSubtractionInfo X = new RoboPropDll.LeakSubtractionInfo();
                X.HoldingVoltage = recInfo.RecordingInfoFields.LeakHoldingVoltage;
                X.LeakSweeps = recInfo.RecordingInfoFields.LeakSweeps;
                X.Type = recInfo.RecordingInfoFields.LeakType;
                Analyzer.CalcLeakSubtraction(recInfo.RecordingInfoFields.RecordingID,
                    recInfo.RecordingInfoFields.FirstLeakRecordingID, X);
            }

            // Only the standard ROI's entry in AnalysisLeft and AnalysisRight is used for
            // analysisRoi; the other entries are handed over in the loop further down.
            long analysisCursorLeft = Conv.SamplesToTime((int)recInfo.AllRoiFields.AnalysisLeft[AnalyzerResult.STD_ANALYSIS_ROI],
              recInfo.RecordingInfoFields.SampleRate);
            long analysisCursorRight = Conv.SamplesToTime((int)recInfo.AllRoiFields.AnalysisRight[AnalyzerResult.STD_ANALYSIS_ROI],
              recInfo.RecordingInfoFields.SampleRate);
            // The ROIs and drift cursors are all built with ID -3 and are told apart by their
            // EnROIType and EnLineCursorType.
            ROI analysisRoi = new ROI(-3, analysisCursorLeft, analysisCursorRight, EnROIType.STD_ANALYSIS);

            long baselineCursorLeft = Conv.SamplesToTime((int)recInfo.AllRoiFields.BaselineLeft, recInfo.RecordingInfoFields.SampleRate);
            long baselineCursorRight = Conv.SamplesToTime((int)recInfo.AllRoiFields.BaselineRight, recInfo.RecordingInfoFields.SampleRate);
            ROI baselineRoi = new ROI(-3, baselineCursorLeft, baselineCursorRight, EnROIType.BASELINE);

            long 
              driftCursorLeft = Conv.SamplesToTime((int)recInfo.AllRoiFields.DriftCorrectionLeft,
              recInfo.RecordingInfoFields.SampleRate);
            // Left and right drift points are two separate LineCursor objects of the same type;
            // Analyze receives them in the order left, then right.
            LineCursor driftLine = new LineCursor(-3, driftCursorLeft, EnLineCursorType.DRIFTLINE);

            long driftCursorRight = Conv.SamplesToTime((int)recInfo.AllRoiFields.DriftCorrectionRight,
              recInfo.RecordingInfoFields.SampleRate);
           
            LineCursor driftlineRight = new LineCursor(-3, driftCursorRight, EnLineCursorType.DRIFTLINE);

            // The recording's further analysis ROIs are its own too, whichever recording the
            // plot shows.
            Analyzer.ResetToStandardROIs();
            // Extra ROIs start at the index after STD_ANALYSIS_ROI. AnalysisRight is read at the
            // same index, so it needs at least as many entries as AnalysisLeft. With only the
            // standard ROI the loop does not run.
            for (int roi = AnalyzerResult.STD_ANALYSIS_ROI + 1; roi < recInfo.AllRoiFields.AnalysisLeft.Count; roi++)
            {
                Analyzer.AddAdditionalAnalysisROI(Conv.SamplesToTime((int)recInfo.AllRoiFields.AnalysisLeft[roi], recInfo.RecordingInfoFields.SampleRate),
                    Conv.SamplesToTime((int)recInfo.AllRoiFields.AnalysisRight[roi], recInfo.RecordingInfoFields.SampleRate));
            }
            // ApplyROIs is called once, after the loop has added every extra ROI and before
            // Analyze.
            Analyzer.ApplyROIs();
            Analyzer.Analyze(recInfo.RecordingInfoFields.RecordingID, recInfo.ChannelID,
                recInfo.RecordingInfoFields.SampleRate,
                analysisRoi, baselineRoi, driftLine, driftlineRight, result);

            // Shows the standard ROI's minimum and its position, each divided by 1000; the line is
            // written only when AnalysisDebug is set.
            DebugPrintAnalysis("Analyzer: recID : {0}, Min: {1}, PosMin: {2}", recInfo.RecordingInfoFields.RecordingID, result.GetMinimum(AnalyzerResult.STD_ANALYSIS_ROI) / 1000, result.GetPosMinimum(AnalyzerResult.STD_ANALYSIS_ROI) / 1000);

            return result;
        }

        /// <summary>
        /// Finds the single CorrectionROIs row for the current plate, the recording's well and its
        /// recording ID, and stores the baseline cursors as sample counts. Single throws when no
        /// row or more than one row matches.
        /// </summary>
        private void WriteDBCorrectionROIsBaselineCursorFields(SelectedRecInfo recInfo, long left, long right)
        {
            var row = roboocyte2DataSet.Tables["CorrectionROIs"].AsEnumerable().Where(
            (rois => { return (rois.Field<string>("PlateID") == plateSettings.PlateInfo.PlateID) &&
                             (rois.Field<int>("WellID") == recInfo.RecordingInfoFields.WellID) &&
                             (rois.Field<int>("RecordingID") == recInfo.RecordingInfoFields.RecordingID); })).Single();

            // TimeToSamples reverses the SamplesToTime step used in AnalyzeRecording: callers pass
            // times and the row keeps sample indices. The long time is cast to int first.
            row.SetField<int>("BaselineCursorLeft", Conv.TimeToSamples((int)((left * 1000) / 1000), recInfo.RecordingInfoFields.SampleRate));
            row.SetField<int>("BaselineCursorRight", Conv.TimeToSamples((int)((right * 1000) / 1000), recInfo.RecordingInfoFields.SampleRate));
        }

        /// <summary>
        /// Shows the baseline cursor times in columns 2 and 3 of every settings-list node of the
        /// recording.
        /// </summary>
        private void WriteTlvCorrectionROIsBaselineCursorFields(SelectedRecInfo recInfo, long left, long right)
        {
            List<TreeListViewNode> items = listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
            foreach (var item in items)
            {
                item.SubItems[2].Text = timeUnit.GetDisplayStringMuSec(left);
                item.SubItems[3].Text = timeUnit.GetDisplayStringMuSec(right);
            }
        }

        /// <summary>
        /// Uses the same lookup as the baseline cursor method, but in AnalysisROIs and narrowed by
        /// RoiIndex to the standard ROI's row. Without that filter, rows for the recording's other
        /// ROI indexes would also match and make Single throw.
        /// </summary>
        private void WriteDBAnalysisROIsDefaultAnalysisCursorFields(SelectedRecInfo recInfo, long left, long right)
        {
            var row = roboocyte2DataSet.Tables["AnalysisROIs"].AsEnumerable().Where(
            (rois => { return (rois.Field<string>("PlateID") == plateSettings.PlateInfo.PlateID) &&
                             (rois.Field<int>("WellID") == recInfo.RecordingInfoFields.WellID) &&
                             (rois.Field<int>("RecordingID") == recInfo.RecordingInfoFields.RecordingID) &&
                             (rois.Field<int>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI); })).Single();

            row.SetField<int>("AnalysisCursorLeft", Conv.TimeToSamples((int)((left * 1000) / 1000), recInfo.RecordingInfoFields.SampleRate));
            row.SetField<int>("AnalysisCursorRight", Conv.TimeToSamples((int)((right * 1000) / 1000), recInfo.RecordingInfoFields.SampleRate));
        }

        /// <summary>
        /// Only results-list rows mapped to the standard ROI get the new cursor times, in columns
        /// 10 and 11; rows of extra ROIs keep theirs.
        /// </summary>
        private void WriteTlvAnalysisROIsDefaultAnalysisCursorFields(SelectedRecInfo recInfo, long left, long right)
        {
            List<ListItemMapItem> items = listItemMaps.GetListItemsFromRecID(tlvResults.Name, recInfo.RecordingInfoFields.RecordingID);
            foreach (var item in items.Where(i => i.RoiID == AnalyzerResult.STD_ANALYSIS_ROI))
            {
                item.Node.SubItems[10].Text = timeUnit.GetDisplayStringMuSec(left);
                item.Node.SubItems[11].Text = timeUnit.GetDisplayStringMuSec(right);
            }
        }

        /// <summary>
        /// cursorID picks which drift column of the recording's CorrectionROIs row is written. Any
        /// other ID leaves the row unchanged, but the row is still looked up, and Single still
        /// throws if it is missing or duplicated.
        /// </summary>
        private void WriteDBCorrectionROIsDriftCorrectionFields(SelectedRecInfo recInfo, Int32 cursorID, Int64 posX)
        {
            var row = roboocyte2DataSet.Tables["CorrectionROIs"].AsEnumerable().Where(
            delegate (DataRow rois)
            {
                return (rois.Field<string>("PlateID") == plateSettings.PlateInfo.PlateID) &&
                    (rois.Field<int>("WellID") == recInfo.RecordingInfoFields.WellID) &&
                    (rois.Field<int>("RecordingID") == recInfo.RecordingInfoFields.RecordingID);
            }).Single();
            if (cursorID == AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID)
            {
                row.SetField<int>("DriftCorrectionCursorLeft", Conv.TimeToSamples((int)((posX * 1000) / 1000), recInfo.RecordingInfoFields.SampleRate));
            }
            else if (cursorID == AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID)
            {
                row.SetField<int>("DriftCorrectionCursorRight", Conv.TimeToSamples((int)((posX * 1000) / 1000), recInfo.RecordingInfoFields.SampleRate));
            }
        }

        /// <summary>
        /// Mirrors the database method for the settings list: the left drift cursor goes to column
        /// 5 and the right one to column 6. Other IDs change nothing.
        /// </summary>
        private void WriteTlvCorrectionROIsDriftCorrectionFields(SelectedRecInfo recInfo, Int32 cursorID, Int64 posX)
        {
            List<TreeListViewNode> items;
            if (cursorID == AnalysisROIs.DRIFTCORRECTION_CURSOR_LEFT_ID)
            {
                items = listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
                foreach (var item in items)
                {
                    item.SubItems[5].Text = timeUnit.GetDisplayStringMuSec(posX);
                }
            }
            else if (cursorID == AnalysisROIs.DRIFTCORRECTION_CURSOR_RIGHT_ID)
            {
                items = listItemMaps.GetNodesFromRecID(tlvSettings.Name, recInfo.RecordingInfoFields.RecordingID);
                foreach (var item in items)
                {
                    item.SubItems[6].Text = timeUnit.GetDisplayStringMuSec(posX);
                }
            }
        }

        /// <summary>
        /// Removes the channels from both the recording plot and the voltage plot.
        /// </summary>
        private void PlotClear()
        {
            displayRecording.RemoveChannels();
            displayVoltage.RemoveChannels();
        }

        /// <summary>
        /// Reads the recording's segment for the selected channel and plots it. When the reader
        /// returns null, neither the channel nor the voltage trace is added.
        /// </summary>
        private void AddDataTrace(SelectedRecInfo recInfo)
        {
            var segment = dataReader.ReadRecording(recInfo.RecordingInfoFields.RecordingID, recInfo.ChannelID);
            if (segment != null)
            {
                displayRecording.AddChannel(recInfo.ChannelID);
                displayRecording.AddRawDataSegment(recInfo.ChannelID, recInfo.RecordingInfoFields.WellID, 
                    recInfo.RecordingInfoFields.RecordingID, segment.TimeStamp, segment.Data, segment.Tick);
                UpdateDisplayVoltageTrace(recInfo, null);
            }
        }

        /// <summary>
        /// tryAdd chooses between the IfNeeded calls, used for leak sweeps, and the calls that add
        /// a new recording and its data unconditionally.
        /// </summary>
        private void AddToAnalyzer(int chID, int recID, int wellID, bool tryAdd)
        {
            // The UV channel is always read next to the data channel, and its Data is used
            // whenever the main segment is non-null. A recording with a main channel but no UV
            // segment reaches the analyser with an empty voltage trace.
            RawDataSegment dataSegment = dataReader.ReadRecording(recID, chID);
            RawDataSegment dataSegmentUV = dataReader.ReadRecording(recID, RoboPropDll.PropAmplifier.CHID_UV);
            List<int> voltage = dataSegmentUV != null ? dataSegmentUV.Data : new List<int>();
            if (dataSegment != null)
            {
                if (tryAdd)
                {
                    Analyzer.AddRecordingIfNeeded(recID, wellID, dataSegment.TimeStamp);
                    Analyzer.AddRawDataIfNeeded(chID, recID, dataSegment.Data, voltage);
                }
                else
                {
                    Analyzer.AddNewRecording(recID, wellID, dataSegment.TimeStamp);
                    Analyzer.AddRawDataSegment(chID, recID, dataSegment.Data, voltage);
                }
            }
            else
            {
                // Without a main segment the recording is still registered as empty. It is
                // timestamped with the channel's next segment if the reader returns one, and with
                // 0 otherwise.
                RawDataSegment dataSegment2 = dataReader.ReadNextDataSegment(chID);
                if (dataSegment2 != null)
                {
                    Analyzer.AddEmptyRecording(recID, wellID, dataSegment2.TimeStamp);
                }
                else
                {
                    Analyzer.AddEmptyRecording(recID, wellID, 0);
                }
            }
        }

        /// <summary>
        /// Loads every enabled selected recording into Analyzer. With leak subtraction enabled,
        /// each leak sweep is first added on CHID_IC. For example, FirstLeakRecordingID 10 and
        /// LeakSweeps 4 give recordings 10 to 13, and a recording whose own ID is 12 is then not
        /// added a second time on its own channel. A read that hits the end of the stream shows an
        /// error for that recording, and the loop goes on with the next one.
        /// </summary>
        private void AddRecordingsToAnalyzer(List<SelectedRecInfo> selRecInfo)
        {
            foreach (var recInfo in selRecInfo)
            {
                if (recInfo.RecordingInfoFields.Enabled)
                {
                    try
                    {
                        bool analyzedLeakSubtraction = false;
                        if (recInfo.RecordingInfoFields.LeakSubtractionEnabled)
                        {
                            // The upper bound is exclusive, so LeakSweeps 0 adds no sweeps and the
                            // recording is added normally.
                            for (int recIDLeak = recInfo.RecordingInfoFields.FirstLeakRecordingID;
                                recIDLeak < recInfo.RecordingInfoFields.FirstLeakRecordingID + recInfo.RecordingInfoFields.LeakSweeps; recIDLeak++)
                            {
                                AddToAnalyzer(RoboPropDll.PropAmplifier.CHID_IC, recIDLeak, recInfo.RecordingInfoFields.WellID, true);
                                if (recIDLeak == recInfo.RecordingInfoFields.RecordingID)
                                {
                                    // the recording itself is also one of the leak sweeps
                                    analyzedLeakSubtraction = true;
                                }
                            }
                        }
                        if (!analyzedLeakSubtraction)
                        {
                            AddToAnalyzer(recInfo.ChannelID, recInfo.RecordingInfoFields.RecordingID, recInfo.RecordingInfoFields.WellID, false);
                        }
                    }
                    catch (System.IO.EndOfStreamException e)
                    {
                        DisplayStandardErrorMessage("Could not read complete data stream for analyzing: " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Redraws the plots from scratch for the enabled recordings. The BeginUpdateGlobal and
        /// EndUpdateGlobal pairs bracket the clear and every added trace. A recording with a
        /// truncated stream only shows an error and leaves the others plotted.
        /// </summary>
        private void DisplayRecordings(List<SelectedRecInfo> selRecInfo)
        {
            displayRecording.BeginUpdateGlobal();
            displayVoltage.BeginUpdateGlobal();
            PlotClear();
            foreach (var recInfo in selRecInfo)
            {
                if (recInfo.RecordingInfoFields.Enabled)
                {
                    try
                    {
                        AddDataTrace(recInfo);
                    }
                    catch (System.IO.EndOfStreamException e)
                    {
                        DisplayStandardErrorMessage("Could not read complete data stream: " + e.Message);
                    }
                }
            }
            // Only the voltage plot is zoomed here; ZoomToFitXY is the method that fits the
            // recording plot.
            displayVoltage.ZoomToFitX();
            displayVoltage.ZoomToFitY();
            displayRecording.EndUpdateGlobal();
            displayVoltage.EndUpdateGlobal();
        }

        /// <summary>
        /// Titles the recording plot by checking the selection in order: a complete IV curve comes
        /// before a single recording, which comes before multiple recordings, and anything else
        /// clears the title. The multiple case shows the selection count instead of the returned
        /// name.
        /// </summary>
        private void DisplayPlotTitle()
        {
            string plotTitle = String.Empty;
            string name = String.Empty;
            if (selRecInfos.IsOneCompleteIVCurveSelected(ref name))
            {
                plotTitle = "IV Curve: " + name;
            }
            else if (selRecInfos.IsOneRecordingSelected(ref name))
            {
                plotTitle = "Recording: " + name;
            }
            else if (selRecInfos.AreMultipleRecordingsSelected(ref name))
            {
                plotTitle = "multiple recordings: (" + selRecInfos.Count.ToString() + ")";
            }
            else
            {
                plotTitle = String.Empty;
            }
            displayRecording.SetLabelTitle(plotTitle);
        }

        /// <summary>
        /// Replaces the valve markers. Old ones are removed first, and new ones are added only when
        /// IsOneRecordingSelected is true: one per entry in the first selected recording's
        /// ValveInfoList, placed relative to that recording's start timestamp.
        /// </summary>
        private void DisplayValveAnnotations()
        {
            displayRecording.RemoveValveAnnotations();
            string virtName = string.Empty;
            if (selRecInfos.IsOneRecordingSelected(ref virtName))
            {
                DateTime recTimestamp = selRecInfos.selRecInfoList[0].RecordingInfoFields.Timestamp;
                foreach (ValveInfo valveInfo in selRecInfos.selRecInfoList[0].RecordingInfoFields.ValveInfoList)
                {
                    var diff = valveInfo.Timestamp - recTimestamp;
                    long relTime;
                    if (diff.TotalMilliseconds < 0)
                    {
                        // if something is wrong and the valve was set before the recording was started, ignore it here
                        relTime = 0;
                    }
                    else
                    {
                        // ms to mus
                        relTime = ((long)diff.TotalMilliseconds) * 1000 / timeUnit.CurrentFactor;
                    }
                    // The valve ID is shifted by VALVE_OFF_BY_ONE before it is shown, and relTime
                    // is cast to int for the plot.
                    displayRecording.AddValveAnnotation((int)relTime, valveInfo.ValveID + RoboPropDll.LiquidHandlingInfos.VALVE_OFF_BY_ONE);
                }
            }
        }

        /// <summary>
        /// Fits the recording plot to its data and copies the resulting Y minimum and span into
        /// displayRecordingProperty, so both hold the same axis range.
        /// </summary>
        private void ZoomToFitXY()
        {
            displayRecording.ZoomToFitX();
            displayRecording.ZoomToFitY();
            displayRecordingProperty.PlotAxisYMin = displayRecording.YMin;
            displayRecordingProperty.PlotAxisYSpan = displayRecording.YSpan;
        }

        /// <summary>
        /// Before the window closes, writes pending changes of the PlateRecordings, CorrectionROIs
        /// and AnalysisROIs tables back through their table adapters, then saves the recent-files
        /// menu to the registry. An exception from an Update call leaves the handler before the
        /// menu is saved.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            tableAdapterManager.PlateRecordingsTableAdapter.Update(roboocyte2DataSet.PlateRecordings);
            tableAdapterManager.CorrectionROIsTableAdapter.Update(roboocyte2DataSet.CorrectionROIs);
            tableAdapterManager.AnalysisROIsTableAdapter.Update(roboocyte2DataSet.AnalysisROIs);

            mruMenu.SaveToRegistry();
        }

        /// <summary>
        /// After closing, records the window size, position and the three splitter distances in
        /// AppSettings and writes them to the ini file.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            AppSettings.WindowWidth = this.Width;
            AppSettings.WindowHeight = this.Height;
            AppSettings.WindowTop = this.Top;
            AppSettings.WindowLeft = this.Left;
            AppSettings.MainSplitterDistance = this.splitContainerMain.SplitterDistance;
            AppSettings.TreeListSplitterDistance = this.splitContainerTreeList.SplitterDistance;
            AppSettings.PlotsSplitterDistance = this.splitContainerPlots.SplitterDistance;
            try
            {
                AppSettings.SaveGuiToIni();
            }
            catch (UnauthorizedAccessException)
            {
                // probably dev env -> no permissions to save the settings file, just ignore
            }
        }

        /// <summary>
        /// Shows the About dialog with the latest database version, or NAString when no database is
        /// open.
        /// </summary>
        private void menuHelpAbout_Click(object sender, EventArgs e)
        {
            string databaseVersion;
            if (Robo2DBManager.CurrentDatabase == null)
            {
                databaseVersion = NAString;
                
            }
            else
            {
                databaseVersion = dbMan.GetLatestDBVersion(Robo2DBManager.CurrentDatabase).ToString();
            }

            DlgAbout dlg = new DlgAbout(databaseVersion);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Writes a prefixed debug line only when DBDebug is set. The prefix goes through
        /// Debug.Write, so it lands on the same line as the formatted message. A format string
        /// whose placeholders do not match args throws FormatException.
        /// </summary>
        private void DebugPrintDB(string format, params object[] args)
        {
            if (DBDebug)
            {
                Debug.Write(string.Format("DBDebug: "));
                Debug.WriteLine(string.Format(format, args));
            }
        }

        /// <summary>
        /// Same pattern as DebugPrintDB, switched by ListDebug.
        /// </summary>
        private void DebugPrintList(string format, params object[] args)
        {
            if (ListDebug)
            {
                Debug.Write(string.Format("ListDebug: "));
                Debug.WriteLine(string.Format(format, args));
            }
        }

        /// <summary>
        /// Same pattern as DebugPrintDB, switched by AnalysisDebug and used by AnalyzeRecording.
        /// </summary>
        private void DebugPrintAnalysis(string format, params object[] args)
        {
            if (AnalysisDebug)
            {
                Debug.Write(string.Format("AnalysisDebug: "));
                Debug.WriteLine(string.Format(format, args));
            }
        }
    }
}
