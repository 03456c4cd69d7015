/*
 * Builds the settings and info tree lists from recording entries and reacts when a user toggles
 * per-recording correction checkboxes. Each fill method clears its list and that list's
 * listItemMaps entries, then walks the entries in order. Rows whose type is not iNull first pass
 * through AddIVCurveOrSeriesHeader, which keeps grouping state across rows through ref parameters.
 * Each such row is then added as a child of the current header node. The checkbox handlers write
 * the new state to the database, the row tag and the other lists, re-run analysis for matching
 * selected recordings and refresh the plots. The shared fromControlCheckBox flag tells them
 * whether the change came from a form-level checkbox, which sends a bool, or from a direct
 * sub-item edit, which sends a CheckState.
 */
using System;
using System.Data;
using System.Collections.Generic;
using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;
using RoboPropDll;
using PropRobo2Analyzer;
using Robo2PlusGUI;
using Robo2Analyzer;
using Robo2DB;
using Robo2FileIO;
using CheckState = System.Windows.Forms.CheckState;

namespace Roboocyte2Plus
{
	public partial class MainForm
	{
		/// <summary>
		/// Appends the result columns for one ROI row in a fixed order. Amplitudes go through
		/// YValueUnitHandler. Minimum and maximum positions are multiplied by 1000 before the
		/// microsecond formatter, so a stored 5 is shown as 5000 µs. The analysis cursors are
		/// sample indices instead and are converted with the recording's sample rate.
		/// </summary>
		void AddResultEntryROISubItems(ResultListEntry r, string wellName,
			DataRow addRoi, TreeListViewNode tlvNode)
		{
			listViewHelper.AddSubItem(tlvNode, wellName);
			listViewHelper.AddSubItem(tlvNode, r.RecordingID.ToString());
			listViewHelper.AddSubItem(tlvNode, r.Series.ToString());
			listViewHelper.AddSubItem(tlvNode, addRoi.Field<int>("RoiIndex").ToString());
			listViewHelper.AddSubItem(tlvNode, YValueUnitHandler.GetDisplayString(addRoi.Field<int>("Minimum")));
			listViewHelper.AddSubItem(tlvNode, timeUnit.GetDisplayStringMuSec(addRoi.Field<int>("PosMinimum") * 1000));
			listViewHelper.AddSubItem(tlvNode, YValueUnitHandler.GetDisplayString(addRoi.Field<int>("Maximum")));
			listViewHelper.AddSubItem(tlvNode, timeUnit.GetDisplayStringMuSec(addRoi.Field<int>("PosMaximum") * 1000));
			listViewHelper.AddSubItem(tlvNode, YValueUnitHandler.GetDisplayString(addRoi.Field<int>("Average")));
			listViewHelper.AddSubItem(tlvNode, YValueUnitHandler.GetDisplayStringAsDecimal(addRoi.Field<double>("Area")));
			long posLeft;
			// The cursor columns hold sample counts, so the time depends on r.SampleRate; the same
			// index maps to a different time at a different rate.
			posLeft = RoboTools.Conv.SamplesToTime(addRoi.Field<int>("AnalysisCursorLeft"), r.SampleRate);
			listViewHelper.AddSubItem(tlvNode, timeUnit.GetDisplayStringMuSec(posLeft));
			long posRight;
			posRight = RoboTools.Conv.SamplesToTime(addRoi.Field<int>("AnalysisCursorRight"), r.SampleRate);
			listViewHelper.AddSubItem(tlvNode, timeUnit.GetDisplayStringMuSec(posRight));
		}

		/// <summary>
		/// Rebuilds the settings list; grouping relies on rowRecList being ordered so rows of one
		/// series, well or IV curve are adjacent.
		/// </summary>
		void FillSettingsList(List<SettingsListEntry> rowRecList)
		{
			// Updates stay suspended for the whole rebuild and are resumed once at the end.
			tlvSettings.SuspendUpdate();
			tlvSettings.Nodes.Clear();
			// The node map is keyed by list name; clearing it keeps lookups from returning nodes
			// of the previous fill.
			listItemMaps.Clear(tlvSettings.Name);
			// The -1 values make the first row open a header, unless its ID is itself -1.
			int lastIVCurveID = -1;
			int sameIVCurveCount = 0;
			int lastSeriesID = -1;
			int sameSeriesCount = 0;
			int lastWellID = -1;
			// firstTrans seeds lastRecordingType from the first real row, so that row is not
			// compared against the Std default.
			bool firstTrans = false;
			enRecordingType lastRecordingType = enRecordingType.Std;
			TreeListViewNode nd = null;
			List<RecordingInfoFields> wellData = new List<RecordingInfoFields>();
			foreach (SettingsListEntry r in rowRecList)
			{
				string wellName = plateSettings.Config.GetWellNameFromIndex(r.WellID);
				// Rows typed iNull get no node and do not change the grouping state.
				if (r.RecordingType != (enRecordingType.iNull).ToString())
				{
					wellData.Clear();
					// Enum.Parse throws when the stored type string is not an enRecordingType
					// member name.
					var currentRecordingType = (enRecordingType)Enum.Parse(typeof(enRecordingType), r.RecordingType);
					if (!firstTrans)
					{
						lastRecordingType = currentRecordingType;
						firstTrans = true;
					}

					// nd comes back as the current header, either a new one or the one reused from
					// earlier rows.
					AddIVCurveOrSeriesHeader(r.IsIVCurve, r.IVCurveID, r.IVProtocolName,
						ref lastIVCurveID, ref sameIVCurveCount, r.Series, r.WellID,
						ref lastSeriesID, ref lastWellID, ref sameSeriesCount, ref nd, wellName,
						currentRecordingType, ref lastRecordingType, tlvSettings
					);
					AddSettingsEntryNode(nd, r, wellName);
				}
			}
			tlvSettings.ResumeUpdate();
		}

		/// <summary>
		/// Adds one settings row under mainNode, or at top level when there is no header. The tag
		/// records which kind of header owns the row and that header's index.
		/// </summary>
		void AddSettingsEntryNode(TreeListViewNode mainNode, SettingsListEntry r, string wellName)
		{
			TreeListViewNode nd = new TreeListViewNode(wellName);
			bool isIVCurveHeader = false;
			bool isSeriesHeader = false;
			int headerIndex = -1;
			if (mainNode != null)
			{
				mainNode.Nodes.Add(nd);
				isIVCurveHeader = ((RecListViewItemTag)mainNode.Tag).IsIVCurveHeader;
				isSeriesHeader = ((RecListViewItemTag)mainNode.Tag).IsSeriesHeader;
				headerIndex = mainNode.Index;
			}
			else
			{
				this.tlvSettings.Nodes.Add(nd);
			}
			AddSettingsEntrySubItems(r, wellName, nd);
			bool isLeakTrace = (r.RecordingType == (enRecordingType.LeakStim).ToString());
			// The node is added to the tree before the tag is built so that Index and FlatIndex
			// are valid; every row gets the standard analysis ROI.
			nd.Tag = CreateItemTag(r, true, AnalyzerResult.STD_ANALYSIS_ROI, nd.Index,
				nd.FlatIndex, isLeakTrace, isIVCurveHeader, isSeriesHeader, headerIndex);
			// This registration is what GetNodesFromRecID later uses to find the row by recording
			// ID.
			listItemMaps.Add(tlvSettings.Name, r.RecordingID, AnalyzerResult.STD_ANALYSIS_ROI, nd);
			// AfterCheck is detached while Checked is set from stored data, so filling the list
			// does not run the user-toggle handler.
			tlvSettings.AfterCheck -= new ObjectEventHandler(tlvSettings_AfterCheck);
			nd.Checked = r.Enabled;
			tlvSettings.AfterCheck += new ObjectEventHandler(tlvSettings_AfterCheck);
		}

		/// <summary>
		/// Decides whether the current row opens a new header node or joins the last one. A
		/// transition is any change among Leak, Stim and LeakStim; for example, Leak followed by
		/// Stim counts. Changes to or from other types do not count. IV curve rows group by IVID
		/// alone, while other rows start a new header when the series, the well or the transition
		/// changes.
		/// </summary>
		void AddIVCurveOrSeriesHeader(bool isIVCurve, int IVID, string protocolName, 
			ref int lastIVCurveID, ref int sameIVCurveCount, int seriesID, int wellID,
			ref int lastSeriesID, ref int lastWellID, ref int sameSeriesCount,
			ref TreeListViewNode mainNode, string wellName, enRecordingType currentRecordingType,
			ref enRecordingType lastRecordingType, TreeListView tlv)
		{
			bool isTransition = false;
			if (lastRecordingType == enRecordingType.Leak)
			{
				if (currentRecordingType == enRecordingType.Stim ||
					currentRecordingType == enRecordingType.LeakStim)
				{
					isTransition = true;
				}
			}
			if (lastRecordingType == enRecordingType.Stim)
			{
				if (currentRecordingType == enRecordingType.Leak ||
					currentRecordingType == enRecordingType.LeakStim)
				{
					isTransition = true;
				}
			}
			if (lastRecordingType == enRecordingType.LeakStim)
			{
				if (currentRecordingType == enRecordingType.Leak ||
					currentRecordingType == enRecordingType.Stim)
				{
					isTransition = true;
				}
			}

			// For IV curve rows, the series, well and transition are ignored; only a change of IV
			// curve ID opens a header.
			if (isIVCurve)
			{
				if (IVID != lastIVCurveID)
				{
					mainNode = new TreeListViewNode(wellName);
					tlv.Nodes.Add(mainNode);
					RecListViewItemTag tag = new RecListViewItemTag();
					tag.IsIVCurveHeader = true;
					tag.ProtocolName = protocolName;
					// ParentListIndex is read after the header has been added, so it is the
					// header's real position in the list.
					tag.ParentListIndex = mainNode.Index;
					tag.RecordingInfoFields.SeriesID = seriesID;
					mainNode.Tag = tag;
					lastIVCurveID = IVID;
					sameIVCurveCount = 1;
				}
				else
				{
					sameIVCurveCount++;
					if (mainNode != null)
					{
						// Example: the third row of one IV curve in well A1 relabels the header to
						// "A1 (3) " followed by the protocol name. A group of one row keeps just
						// the well name.
						mainNode.Content = wellName + " (" + sameIVCurveCount.ToString() + ") " + protocolName;
					}
				}
			}
			else
			{
				// Any one of the three conditions is enough; a Leak-to-Stim change in the same
				// well and series still splits the group.
				if (seriesID != lastSeriesID || wellID != lastWellID || isTransition)
				{
					mainNode = new TreeListViewNode(wellName);
					tlv.Nodes.Add(mainNode);
					RecListViewItemTag tag = new RecListViewItemTag();
					tag.IsSeriesHeader = true;
					tag.ParentListIndex = mainNode.Index;
					tag.RecordingInfoFields.SeriesID = seriesID;
					mainNode.Tag = tag;
					lastSeriesID = seriesID;
					lastWellID = wellID;
					sameSeriesCount = 1;
				}
				else
				{
					sameSeriesCount++;
					if (mainNode != null)
					{
						// Example: a second row of the same series in A1 shows "A1 (2)".
						mainNode.Content = wellName + " (" + sameSeriesCount.ToString() + ")";
					}
				}
			}
			// Updated for IV and non-IV rows alike, so the next transition test compares with the
			// row just handled.
			lastRecordingType = currentRecordingType;
		}

		/// <summary>
		/// Column order must match the settings list layout. Counting the well name as zero, the
		/// drift-correction checkbox is the eighth sub-item added, which the bulk drift handler
		/// addresses as SubItems[7].
		/// </summary>
		void AddSettingsEntrySubItems(SettingsListEntry r, string wellName,
			TreeListViewNode tlvNode)
		{
			listViewHelper.AddSubItem(tlvNode, wellName);
			listViewHelper.AddSubItem(tlvNode, r.RecordingID.ToString());
			listViewHelper.AddSubItem(tlvNode, r.AnalysisRoiFields.GetBaselineLeftDisplayString(timeUnit, r.SampleRate));
			listViewHelper.AddSubItem(tlvNode, r.AnalysisRoiFields.GetBaselineRightDisplayString(timeUnit, r.SampleRate));
			TreeListViewSubItem subItem;
			// Checkbox columns carry no text; their Value holds a CheckState.
			subItem = listViewHelper.AddSubItem(tlvNode, string.Empty);
			if (r.BaselineCorrectionOn)
			{
				subItem.Value = CheckState.Checked;
			}
			else
			{
				subItem.Value = CheckState.Unchecked;
			}
			// The handler is attached after the initial value is set, so filling the row does not
			// raise it.
			subItem.ValueChanged += new ObjectEventHandler(OnTlvBaselineCorrectionOnValueChanged);
			listViewHelper.AddSubItem(tlvNode, r.AnalysisRoiFields.GetDriftCorrectionLeftDisplayString(timeUnit, r.SampleRate));
			listViewHelper.AddSubItem(tlvNode, r.AnalysisRoiFields.GetDriftCorrectionRightDisplayString(timeUnit, r.SampleRate));
			subItem = listViewHelper.AddSubItem(tlvNode, string.Empty);
			if (r.DriftCorrectionOn)
			{
				subItem.Value = CheckState.Checked;
			}
			else
			{
				subItem.Value = CheckState.Unchecked;
			}
			subItem.ValueChanged += new ObjectEventHandler(OnTlvDriftCorrectionOnValueChanged);
			listViewHelper.AddSubItem(tlvNode, YValueUnitHandler.GetDisplayString(r.BaselineAverage));
			subItem = listViewHelper.AddSubItem(tlvNode, string.Empty);
			// The leak checkbox is live only for LeakStim rows when leak subtraction is enabled.
			// In every other case it is hidden and gets no handler, but the column still exists,
			// so the following columns keep their positions.
			if (r.LeakSubtractionEnabled)
			{
				if (r.RecordingType == (enRecordingType.LeakStim).ToString())
				{
					subItem.Value = r.LeakSubtractionOn ? CheckState.Checked : CheckState.Unchecked;
					subItem.ValueChanged += new ObjectEventHandler(OnTlvLeakSubtractionValueChanged);
				}
				else
				{
					subItem.Visible = false;
				}
			}
			else
			{
				subItem.Visible = false;
			}
			listViewHelper.AddSubItem(tlvNode, r.LeakSweeps.ToString());
		}

		/// <summary>
		/// e.Object is a bool when a form-level checkbox drives the change and a CheckState
		/// otherwise. Only enabled recordings are updated: database, tag, other lists, then
		/// analysis if the recording's first settings row is selected. Leak subtraction is computed
		/// only when switching on.
		/// </summary>
		void OnTlvLeakSubtractionValueChanged(object sender, ObjectEventArgs e)
		{
			CheckState result;
			if (fromControlCheckBox)
			{
				result = ((bool)e.Object) ? CheckState.Checked : CheckState.Unchecked;
			}
			else
			{
				result = (CheckState)e.Object;
			}
			var subItem = sender as TreeListViewSubItem;
			var tag = (RecListViewItemTag)subItem.Parent.Tag;
			if (tag.RecordingInfoFields.Enabled)
			{
				UpdateDBLeakSubtractionState(result == CheckState.Checked, tag);
				tag.RecordingInfoFields.LeakSubtractionOn = result == CheckState.Checked;
				UpdateOtherTlvLeakSubtractionState(result == CheckState.Checked, tag.RecordingInfoFields.RecordingID);
				// nodes[0] is taken as the recording's settings row; it is the first node
				// registered for that ID.
				var nodes = listItemMaps.GetNodesFromRecID(tlvSettings.Name, tag.RecordingInfoFields.RecordingID);
				if (nodes[0].Selected)
				{
					UpdateLeakSubtractionAnalysis(result == CheckState.Checked, tag,
						tag.RecordingInfoFields.Enabled, !fromControlCheckBox);
				}
				if (result == CheckState.Checked)
				{
					LeakSubtractionInfo fllLInfo = new LeakSubtractionInfo();
					fllLInfo.HoldingVoltage = tag.RecordingInfoFields.LeakHoldingVoltage;
					fllLInfo.LeakSweeps = tag.RecordingInfoFields.LeakSweeps;
					fllLInfo.Type = tag.RecordingInfoFields.LeakType;
					// The leak info is filled from the tag before the call, so the calculation
					// uses the holding voltage, sweep count and leak type stored for this
					// recording.
					Analyzer.CalcLeakSubtraction(tag.RecordingInfoFields.RecordingID,
						tag.RecordingInfoFields.FirstLeakRecordingID, fllLInfo);
				}
			}
			// Plot refresh and syncing the form checkbox happen only for direct edits; bulk
			// changes refresh once in the caller.
			if (!fromControlCheckBox)
			{
				UpdateCheckBoxLeakSubtractionState(result == CheckState.Checked,
					!(result == CheckState.Checked), atLeastOneLeakEanbled: true);
				ShowIVPlot();
				displayDoseResponsePlot.RemoveAllDRCs();
				showDoseResponsePlot();
			}
		}

		/// <summary>
		/// Applies the leak flag to every selected recording with the tag's ID. When enabled, it
		/// re-analyses the recording, stores and draws the result, and rewrites its AnalysisROIs
		/// rows and result-list entries. Both ROI tables are then written back unless DB updates
		/// are suspended.
		/// </summary>
		void UpdateLeakSubtractionAnalysis(bool correctionOn, RecListViewItemTag rlvTag,
			bool enabled, bool withResume)
		{
			// Only direct edits pass true; the bulk path already holds the result list suspended.
			if (withResume)
			{
				tlvResults.SuspendUpdate();
			}
			foreach (SelectedRecInfo recInfo in selRecInfos.selRecInfoList)
			{
				if (recInfo.RecordingInfoFields.RecordingID == rlvTag.RecordingInfoFields.RecordingID)
				{
					recInfo.RecordingInfoFields.LeakSubtractionOn = correctionOn;
					if (enabled)
					{
						AnalyzerResult r = AnalyzeRecording(recInfo);
						// Store in selRecInfos
						recInfo.Result = r;
						UpdateDisplayRecordingTrace(recInfo, r);
						EnumerableRowCollection<DataRow> addedROIs;
						// Selects the existing ROI rows of this plate, well and recording so they
						// are overwritten with the new result.
						addedROIs = from rois in roboocyte2DataSet.Tables["AnalysisROIs"].AsEnumerable()
									where rois.Field<string>("PlateID") == plateSettings.PlateInfo.PlateID &&
											rois.Field<int>("WellID") == recInfo.RecordingInfoFields.WellID &&
											rois.Field<int>("RecordingID") == recInfo.RecordingInfoFields.RecordingID
									select rois;
						// add ROIs to dataset and ListView
						WriteDBAnalysisROIsResultFields(recInfo, addedROIs, r);
						WriteTlvAnalysisROIsResultFields(recInfo, r);
					}
				}
			}
			// When updates are suspended, the dataset changes stay in memory until a later Update
			// writes them.
			if (!isDBUpdateSuspended)
			{
				this.tableAdapterManager.CorrectionROIsTableAdapter.Update(this.roboocyte2DataSet.CorrectionROIs);
				this.tableAdapterManager.AnalysisROIsTableAdapter.Update(this.roboocyte2DataSet.AnalysisROIs);
			}
			if (withResume)
			{
				tlvResults.ResumeUpdate();
			}
		}

		/// <summary>
		/// Rebuilds the info list with the same grouping and header rules as the settings list, so
		/// both lists show the same header structure for the same entries.
		/// </summary>
		void FillInfoList(List<InfoListEntry> rowRecList)
		{
			tlvInfo.SuspendUpdate();
			tlvInfo.Nodes.Clear();
			listItemMaps.Clear(tlvInfo.Name);

			int lastIVCurveID = -1;
			int sameIVCurveCount = 0;
			int lastSeriesID = -1;
			int sameSeriesCount = 0;
			int lastWellID = -1;
			bool firstTrans = false;
			enRecordingType lastRecordingType = enRecordingType.Std;
			TreeListViewNode nd = null;
			foreach (InfoListEntry r in rowRecList)
			{
				// Debug trace of each entry before the iNull filter, so skipped rows are logged
				// too.
				DebugPrintDB("Well: {0}, recid {1}", r.WellID, r.RecordingID);
				string wellName = plateSettings.Config.GetWellNameFromIndex(r.WellID);
				if (r.RecordingType != (enRecordingType.iNull).ToString())
				{
					var currentRecordingType = (enRecordingType)Enum.Parse(typeof(enRecordingType), r.RecordingType);
					if (!firstTrans)
					{
						lastRecordingType = currentRecordingType;
						firstTrans = true;
					}

					AddIVCurveOrSeriesHeader(r.IsIVCurve, r.IVCurveID, r.IVProtocolName, ref lastIVCurveID,
						ref sameIVCurveCount, r.Series, r.WellID, ref lastSeriesID, ref lastWellID, ref sameSeriesCount,
						ref nd, wellName, currentRecordingType, ref lastRecordingType, tlvInfo
					);
					AddInfoEntryNode(nd, r, wellName);
				}
			}
			tlvInfo.ResumeUpdate();
		}

		/// <summary>
		/// Same pattern as AddSettingsEntryNode, but registers the row under the info list name and
		/// guards tlvInfo_AfterCheck.
		/// </summary>
		void AddInfoEntryNode(TreeListViewNode mainNode, InfoListEntry r, string wellName)
		{
			TreeListViewNode tlvNode = new TreeListViewNode(wellName);
			bool isIVCurveHeader = false;
			bool isSeriesHeader = false;
			int headerIndex = -1;
			if (mainNode != null)
			{
				mainNode.Nodes.Add(tlvNode);
				isIVCurveHeader = ((RecListViewItemTag)mainNode.Tag).IsIVCurveHeader;
				isSeriesHeader = ((RecListViewItemTag)mainNode.Tag).IsSeriesHeader;
				headerIndex = mainNode.Index;
			}
			else
			{
				this.tlvInfo.Nodes.Add(tlvNode);
			}
			AddInfoEntrySubItems(r, wellName, tlvNode);
			bool isLeakTrace = (r.RecordingType == (enRecordingType.LeakStim).ToString());
			tlvNode.Tag = CreateItemTag(r, true, AnalyzerResult.STD_ANALYSIS_ROI, tlvNode.Index,
				tlvNode.FlatIndex, isLeakTrace, isIVCurveHeader, isSeriesHeader, headerIndex);
			listItemMaps.Add(tlvInfo.Name, r.RecordingID, AnalyzerResult.STD_ANALYSIS_ROI, tlvNode);
			tlvInfo.AfterCheck -= new ObjectEventHandler(tlvInfo_AfterCheck);
			tlvNode.Checked = r.Enabled;
			tlvInfo.AfterCheck += new ObjectEventHandler(tlvInfo_AfterCheck);
		}

		void AddInfoEntrySubItems(InfoListEntry r, string wellName, TreeListViewNode tlvNode)
		{
			listViewHelper.AddSubItem(tlvNode, wellName);
			listViewHelper.AddSubItem(tlvNode, r.RecordingID.ToString());
			listViewHelper.AddSubItem(tlvNode, r.RecordingTimestampStart.ToString("G"));
			listViewHelper.AddSubItem(tlvNode, r.SampleRate.ToString());
			// Int32.MaxValue and Int32.MinValue mark a missing voltage and are shown as NAString.
			if ((r.Voltage == Int32.MaxValue) || (r.Voltage == Int32.MinValue))
			{
				listViewHelper.AddSubItem(tlvNode, NAString);
			}
			else
			{
				listViewHelper.AddSubItem(tlvNode, r.Voltage.ToString());
			}
			// The recording type string is mapped to its display text through the shared converter
			// table, looked up by key.
			listViewHelper.AddSubItem(tlvNode, ListViewHelper.CommonStringConverter["RecordingTypeString.ToDisplayString"](r.RecordingType));
			listViewHelper.AddSubItem(tlvNode, r.RecordingTag);
			listViewHelper.AddSubItem(tlvNode, r.RecordingMode);
		}

		/// <summary>
		/// Same flow as the leak handler, except re-analysis runs only for rows that belong to an
		/// IV curve or series header, not depending on whether they are selected.
		/// </summary>
		void OnTlvDriftCorrectionOnValueChanged(object sender, ObjectEventArgs e)
		{
			CheckState result;
			if (fromControlCheckBox)
			{
				result = ((bool)e.Object) ? CheckState.Checked : CheckState.Unchecked;
			}
			else
			{
				result = (CheckState)e.Object;
			}
			var subItem = sender as TreeListViewSubItem;
			var tag = (RecListViewItemTag)subItem.Parent.Tag;
			if (tag.RecordingInfoFields.Enabled)
			{
				UpdateDBDriftCorrectionState(result == CheckState.Checked, tag);
				tag.RecordingInfoFields.DriftCorrectionOn = (result == CheckState.Checked);
				UpdateOtherTlvDriftCorrectionState(result == CheckState.Checked, tag.RecordingInfoFields.RecordingID);
				// Top-level rows without a header are written to the database and the tag but not
				// re-analysed.
				if (tag.HasIVCurveHeader || tag.HasSeriesHeader)
				{
					UpdateDriftCorrectionAnalysis(result == CheckState.Checked, tag,
						tag.RecordingInfoFields.Enabled, !fromControlCheckBox);
				}
			}
			if (!fromControlCheckBox)
			{
				UpdateCheckBoxDriftCorrectionState(result == CheckState.Checked,
					!(result == CheckState.Checked));

				ShowIVPlot();

				displayDoseResponsePlot.RemoveAllDRCs();
				showDoseResponsePlot();
			}
		}

		/// <summary>
		/// Mirrors the drift handler for the baseline-correction column, including the header check
		/// before re-analysis.
		/// </summary>
		void OnTlvBaselineCorrectionOnValueChanged(object sender, ObjectEventArgs e)
		{
			CheckState result;
			if (fromControlCheckBox)
			{
				result = ((bool)e.Object) ? CheckState.Checked : CheckState.Unchecked;
			}
			else
			{
				result = (CheckState)e.Object;
			}
			var subItem = sender as TreeListViewSubItem;
			var tag = (RecListViewItemTag)subItem.Parent.Tag;
			if (tag.RecordingInfoFields.Enabled)
			{
				UpdateDBBaselineCorrectionState(result == CheckState.Checked, tag);
				tag.RecordingInfoFields.BaselineCorrectionOn = (result == CheckState.Checked);
				UpdateOtherTlvBaselineCorrectionState(result == CheckState.Checked, tag.RecordingInfoFields.RecordingID);
				if (tag.HasIVCurveHeader || tag.HasSeriesHeader)
				{
					UpdateBaselineCorrectionAnalysis(result == CheckState.Checked, tag,
						tag.RecordingInfoFields.Enabled, !fromControlCheckBox);
				}
			}
			if (!fromControlCheckBox)
			{
				UpdateCheckBoxBaselineSubtractionState(result == CheckState.Checked,
					!(result == CheckState.Checked));

				ShowIVPlot();

				displayDoseResponsePlot.RemoveAllDRCs();
				showDoseResponsePlot();
			}
		}

		/// <summary>
		/// Same loop as UpdateLeakSubtractionAnalysis but sets BaselineCorrectionOn before
		/// re-analysis, so AnalyzeRecording sees the new flag.
		/// </summary>
		void UpdateBaselineCorrectionAnalysis(bool correctionOn, RecListViewItemTag rlvTag,
			bool enabled, bool withResume)
		{
			if (withResume)
			{
				tlvResults.SuspendUpdate();
			}
			foreach (SelectedRecInfo recInfo in selRecInfos.selRecInfoList)
			{
				if (recInfo.RecordingInfoFields.RecordingID == rlvTag.RecordingInfoFields.RecordingID)
				{
					recInfo.RecordingInfoFields.BaselineCorrectionOn = correctionOn;
					if (enabled)
					{
						AnalyzerResult r = AnalyzeRecording(recInfo);
						// Store in selRecInfos
						recInfo.Result = r;
						UpdateDisplayRecordingTrace(recInfo, r);
						EnumerableRowCollection<DataRow> addedROIs;
						addedROIs = from rois in roboocyte2DataSet.Tables["AnalysisROIs"].AsEnumerable()
									where rois.Field<string>("PlateID") == plateSettings.PlateInfo.PlateID &&
											rois.Field<int>("WellID") == recInfo.RecordingInfoFields.WellID &&
											rois.Field<int>("RecordingID") == recInfo.RecordingInfoFields.RecordingID
									select rois;
						// add ROIs to dataset and ListView
						WriteDBAnalysisROIsResultFields(recInfo, addedROIs, r);
						WriteTlvAnalysisROIsResultFields(recInfo, r);
					}
				}
			}
			if (!isDBUpdateSuspended)
			{
				this.tableAdapterManager.CorrectionROIsTableAdapter.Update(this.roboocyte2DataSet.CorrectionROIs);
				this.tableAdapterManager.AnalysisROIsTableAdapter.Update(this.roboocyte2DataSet.AnalysisROIs);
			}
			if (withResume)
			{
				tlvResults.ResumeUpdate();
			}
		}

		/// <summary>
		/// Pushes the form checkbox state into the drift column of every selected non-IV-header
		/// recording. Each assignment raises the row handler with a bool while fromControlCheckBox
		/// is true, so per-row plot refreshes are skipped and done once after the loop.
		/// </summary>
		void OnCheckBoxDriftCorrectionCheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				// Must be set before the sub-item values change, because the row handlers read it
				// to decide how to cast e.Object.
				fromControlCheckBox = true;
				tlvSettings.SuspendUpdate();
				tlvResults.SuspendUpdate();
				foreach (var si in selRecInfos.selRecInfoList)
				{
					if (!si.IsIVCurveHeader)
					{
						var nodes = listItemMaps.GetNodesFromRecID(tlvSettings.Name, si.RecordingInfoFields.RecordingID);
						foreach (var n in nodes)
						{
							// Index 7 is the drift-correction checkbox in the column order built
							// by AddSettingsEntrySubItems.
							n.SubItems[7].Value = checkBoxDriftCorrection.Checked;
						}
					}
				}
				tlvResults.ResumeUpdate();
				tlvSettings.ResumeUpdate();

				ShowIVPlot();

				displayDoseResponsePlot.RemoveAllDRCs();
				showDoseResponsePlot();

				fromControlCheckBox = false;
			}
			finally
			{
				// The wait cursor is restored even if the update throws.
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}
	}
}
