/*
 * Builds liquid entries for the current plateID and groups them by recording. Recordings are
 * joined with their analysis ROIs and correction ROIs, then with their compounds, and grouped by
 * RecordingID. All three queries are deferred.
 */
namespace Roboocyte2Plus
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;

	using PropRobo2Analyzer;


	internal partial class DBListViewQueries
	{
		public IEnumerable<IGrouping<Int32, LiquidListEntry>> QueryPlateRoiLiquids()
		{
			// The group joins followed by two from clauses act as inner joins: recordings without
			// a matching analysis or correction ROI are dropped, and each analysis/correction pair
			// yields one entry.
			var lll =
				from recs in Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
				join rois in Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
				on new { PlateID = recs.Field<String>("PlateID"), RecordingID = recs.Field<Int32>("RecordingID") } equals
				   new { PlateID = rois.Field<String>("PlateID"), RecordingID = rois.Field<Int32>("RecordingID") }
				into recRois
				join corrRois in Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
				on new { PlateID = recs.Field<String>("PlateID"), RecordingID = recs.Field<Int32>("RecordingID") } equals
				   new { PlateID = corrRois.Field<String>("PlateID"), RecordingID = corrRois.Field<Int32>("RecordingID") }
				into allRecRois
				from recRoiList in recRois
				from corrRoiList in allRecRois
				where
					recs.Field<String>("PlateID") == plateID &&
					recRoiList.Field<Int32>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI
				orderby
					recs.Field<Int32>("WellID"),
					recs.Field<Int32>("RecordingSeries"),
					recs.Field<Int32>("RecordingID")
				select
					NewInfoListEntry(recs, recRoiList, corrRoiList);
			// DefaultIfEmpty keeps recordings without compounds, passing null to
			// NewLiquidListEntry.
			var llc = 
				from recs in lll.AsEnumerable()
				join comps in Robo2DataSet.Tables["ROICompounds"].AsEnumerable()
				on new { PlateID = recs.PlateID, RecordingID = recs.RecordingID } equals
				   new { PlateID = comps.Field<String>("PlateID"), RecordingID = comps.Field<Int32>("RecordingID") }
				into recComps
				from recccs in recComps.DefaultIfEmpty()
				select
					NewLiquidListEntry(recs, recccs);
			// Groups keep the WellID, RecordingSeries and RecordingID order from the first query.
			var lly =
				from ll in llc.AsEnumerable()
				group ll by ll.RecordingID into g
				select g;
			return lly;
		}
	}
}
