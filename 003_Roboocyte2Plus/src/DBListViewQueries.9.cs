/*
 * Builds per-recording list data for the current plate by running LINQ queries over tables of
 * Robo2DataSet, filtered by the class's plateID and, for samples, plateGuid. QueryRowRoiLiquids
 * joins the recordings of one well row with their analysis ROI, correction ROI and compound rows,
 * and groups the resulting liquid entries by recording. The injection queries take recordings from
 * a plate, row or well source and pass them to QuerySampleInfoForRecordings, which pairs each
 * recording with the samples injected into its well. The pairs are then bucketed by RecordingID,
 * and CreateInjectionListInfos flattens each bucket into one entry with up to four sample slots.
 * QueryRowRoiLiquids returns a deferred query, while the injection queries return materialized
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using PropRobo2Analyzer;
using Robo2PlusGUI;

namespace Roboocyte2Plus
{
    partial class DBListViewQueries
    {
        /// <summary>
        /// Returns liquid entries for the recordings in well row rowIndex of this plate, grouped by
        /// RecordingID. Each entry combines a recording, its standard analysis ROI, a correction
        /// ROI and one compound row, if the recording has any.
        /// </summary>
        public IEnumerable<IGrouping<int, LiquidListEntry>> QueryRowRoiLiquids(int rowIndex)
        {
            // Group join: each recording is paired with all of its AnalysisROIs rows matched on
            // PlateID and RecordingID. The group may be empty.
            var platesWithRecWithRoi = from recs in Robo2DataSet.Tables["PlateRecordings"].AsEnumerable()
                        join rois in Robo2DataSet.Tables["AnalysisROIs"].AsEnumerable()
                            on new { K1 = recs.Field<string>("PlateID"), K2 = recs.Field<int>("RecordingID") }
                            equals new { K1 = rois.Field<string>("PlateID"), K2 = rois.Field<int>("RecordingID") }
                            into recRois
                        select new { recs, recRois };

            // The two trailing from clauses flatten both groups into every combination of analysis
            // ROI and correction ROI for a recording. A recording with no rows in either table
            // drops out, and one with 2 ROIs and 3 correction rows gives 6 tuples. The filter
            // below keeps only the STD_ANALYSIS_ROI rows in the requested row of plateID, ordered
            // by WellID, RecordingSeries and RecordingID.
            var platesWithRecWithRoiWithCorrection =
                from d in platesWithRecWithRoi
                join corrRois in Robo2DataSet.Tables["CorrectionROIs"].AsEnumerable()
                    on new { K1 = d.recs.Field<string>("PlateID"), K2 = d.recs.Field<int>("RecordingID") }
                    equals new { K1 = corrRois.Field<string>("PlateID"), K2 = corrRois.Field<int>("RecordingID") }
                    into allRecRois
                from recRoiList in d.recRois
                from corrRoiList in allRecRois
                select new { d, recRoiList, corrRoiList };

            // filter

            var dataInfoWithFilter = from d in platesWithRecWithRoiWithCorrection
                                     where d.d.recs.Field<string>("PlateID") == plateID
                                            && d.recRoiList.Field<int>("RoiIndex") == AnalyzerResult.STD_ANALYSIS_ROI
                                            && d.d.recs.Field<int>("WellRow") == rowIndex
                                     orderby d.d.recs.Field<int>("WellID"),
                                            d.d.recs.Field<int>("RecordingSeries"),
                                            d.d.recs.Field<int>("RecordingID")
                                     select d;

            // select data
            var dataInfo = from d in dataInfoWithFilter
                           select NewInfoListEntry(d.d.recs, d.recRoiList, d.corrRoiList);


            // Left outer join with ROICompounds. DefaultIfEmpty yields a null row for a recording
            // without compounds, so NewLiquidListEntry still gets one call for it. A recording
            // with 3 compound rows yields 3 entries.
            var data1d = from recs in dataInfo.AsEnumerable()
                         join comps in Robo2DataSet.Tables["ROICompounds"].AsEnumerable()
                             on new { K1 = recs.PlateID, K2 = recs.RecordingID }
                             equals new { K1 = comps.Field<string>("PlateID"), K2 = comps.Field<int>("RecordingID") }
                             into recComps
                         from recccs in recComps.DefaultIfEmpty()
                         select NewLiquidListEntry(recs, recccs);

            // GroupBy keeps groups in the order their keys first appear, so groups follow the
            // well, series and recording ordering set above.
            var dataGrouped = from rowInfo in data1d.AsEnumerable()
                              group rowInfo by rowInfo.RecordingID into g
                              select g;

            // Nothing is read from the data set until the caller enumerates the result, and
            // enumerating it again reruns every join.
            return dataGrouped;
        }


        /// <summary>
        /// Keyed by RecordingID. Only recordings with at least one matched sample appear, and each
        /// key is unique because CreateInjectionListInfos emits one entry per grouping key.
        /// </summary>
        public Dictionary<int, InjectionInfoListEntry> QueryAllInjectionInfo()
        {
            List<InjectionInfoListEntry> rowRecList = QueryPlateInjectionInfo();

            return rowRecList.ToDictionary(injectionInfo => injectionInfo.RecordingID);
        }

        public List<InjectionInfoListEntry> QueryPlateInjectionInfo()
        {
            // Source recordings for the whole plate. The same sequence is used both for the sample
            // join and for the lookup in CreateInjectionListInfos.
            IEnumerable<InfoListEntry> rowRecList = QueryUniversalPlateInfo();

            IEnumerable<InjectionInfoHelper> recsSampleInfos = QuerySampleInfoForRecordings(rowRecList);

            // group per record
            Dictionary<int, List<InjectionInfoHelper>> injectionInfos = new Dictionary<int, List<InjectionInfoHelper>>();
            // Buckets the helpers by RecordingID in join order. That order decides which sample
            // lands in slot 1, 2, 3 or 4.
            foreach (var sampleInfos in recsSampleInfos)
            {
                if (!injectionInfos.ContainsKey(sampleInfos.RecordingID))
                {
                    injectionInfos.Add(sampleInfos.RecordingID, new List<InjectionInfoHelper>());
                }

                injectionInfos[sampleInfos.RecordingID].Add(sampleInfos);
            }

            List<InjectionInfoListEntry> sampleListEntries = CreateInjectionListInfos(rowRecList, injectionInfos);

            return sampleListEntries;
        }

        /// <summary>
        /// Turns each RecordingID bucket into one InjectionInfoListEntry. The entry holds a copy of
        /// the recording's InfoListEntry plus the user ID, name, volume and date of up to four
        /// samples.
        /// </summary>
        private List<InjectionInfoListEntry> CreateInjectionListInfos(IEnumerable<InfoListEntry> rowRecList,
                                                Dictionary<int, List<InjectionInfoHelper>> injectionInfos)
        {
            // The recDict built below throws ArgumentException if rowRecList holds the same
            // RecordingID twice.
            List<InjectionInfoListEntry> retList = new List<InjectionInfoListEntry>();

            // create recording dictionary

            Dictionary<int, InfoListEntry> recDict =
                            rowRecList.ToDictionary(entry => entry.RecordingID);

            // loop through record
            foreach (var sampleInfo in injectionInfos)
            {
                // One output entry per bucket. Recordings that matched no sample have no bucket
                // and are left out.
                InjectionInfoListEntry injectionInfoEntry = new InjectionInfoListEntry();

                // copy
                InfoListEntry rec = recDict[sampleInfo.Key];                    // get record
                // This lookup finds its key because every helper's RecordingID was taken from a
                // rowRecList entry in QuerySampleInfoForRecordings.
                injectionInfoEntry.CopyInfoListEntry(rec);      // copy record
                // count is the 1-based slot number for the next sample.
                int count = 1;
                // SampleID is overwritten on every pass, so it ends up as the last sample's ID.
                // Samples after the fourth fill no slot; for example, with 5 samples, slots 1–4
                // hold the first four and the fifth only sets SampleID.
                foreach (var recordedSample in sampleInfo.Value)
                {
                    // set sampleID to reference to roi_compounds injection data
                    injectionInfoEntry.SampleID = recordedSample.SampleID;

                    // copy to injection fields
                    if (count == 1)
                    {
                        // copy info
                        injectionInfoEntry.SampleID1 = recordedSample.UserID;
                        injectionInfoEntry.SampleName1 = recordedSample.SampleName;
                        injectionInfoEntry.InjVolume1 = recordedSample.InjectVolume;
                        injectionInfoEntry.InjDate1 = recordedSample.InjectionDate;
                    }
                    else if (count == 2)
                    {
                        injectionInfoEntry.SampleID2 = recordedSample.UserID;
                        injectionInfoEntry.SampleName2 = recordedSample.SampleName;
                        injectionInfoEntry.InjVolume2 = recordedSample.InjectVolume;
                        injectionInfoEntry.InjDate2 = recordedSample.InjectionDate;
                    }
                    else if (count == 3)
                    {
                        injectionInfoEntry.SampleID3 = recordedSample.UserID;
                        injectionInfoEntry.SampleName3 = recordedSample.SampleName;
                        injectionInfoEntry.InjVolume3 = recordedSample.InjectVolume;
                        injectionInfoEntry.InjDate3 = recordedSample.InjectionDate;
                    }
                    else if (count == 4)
                    {
                        injectionInfoEntry.SampleID4 = recordedSample.UserID;
                        injectionInfoEntry.SampleName4 = recordedSample.SampleName;
                        injectionInfoEntry.InjVolume4 = recordedSample.InjectVolume;
                        injectionInfoEntry.InjDate4 = recordedSample.InjectionDate;
                    }

                    // Advances to the next slot. Once count passes 4, no branch matches.
                    count += 1;
                }

                // Each entry is added once, after all of its samples are processed.
                retList.Add(injectionInfoEntry);
            }

            return retList;
        }

        /*
        * infos for plate - recordedWell - signal members
        */
        private IEnumerable<InjectionInfoHelper> QuerySampleInfoForRecordings(IEnumerable<InfoListEntry> rowRecList)
        {
            // create new structure with needed fields for plate - recordedWell - signal members
            var sampleInfosWithFilter = from sampleInfos in Robo2DataSet.Tables["SampleInfos"].AsEnumerable()
                                  where sampleInfos.Field<string>("PlateID") == plateID
                                        && sampleInfos.Field<string>("PlateGUID") == plateGuid
                                  select sampleInfos;

            // join with Sample table on SampleID field
            var sampleInfosJoinedSample = from sampleInfos in sampleInfosWithFilter
                                            join sample in Robo2DataSet.Tables["Sample"].AsEnumerable()
                                                on new
                                                {
                                                    // Keyed on PlateID, PlateGuid and SampleID, so a
                                                    // Sample row matches only sample infos of the same
                                                    // plate instance. This is an inner join, so sample
                                                    // infos with no Sample row are dropped.
                                                    K1 = sampleInfos.Field<string>("PlateID"),
                                                    K2 = sampleInfos.Field<string>("PlateGuid"),
                                                    K3 = sampleInfos.Field<int>("SampleID")
                                                }
                                                equals new
                                                {
                                                    K1 = sample.Field<string>("PlateID"),
                                                    K2 = sample.Field<string>("PlateGuid"),
                                                    K3 = sample.Field<int>("SampleID")
                                                }
                                            select new
                                            {
                                                // UserID and SampleName come from the Sample row,
                                                // while well, volume and date come from SampleInfos.
                                                // Field<double> and Field<DateTime> throw if those
                                                // columns hold DBNull.
                                                PlateID = sampleInfos.Field<string>("PlateID"),
                                                PlateGuid = sampleInfos.Field<string>("PlateGuid"),
                                                WellID = sampleInfos.Field<int>("WellID"),
                                                SampleID = sampleInfos.Field<int>("SampleID"),
                                                UserID = sample.Field<string>("UserID"),
                                                SampleName = sample.Field<string>("SampleName"),
                                                InjectVolume = sampleInfos.Field<double>("InjectVolume"),
                                                InjectionDate = sampleInfos.Field<DateTime>("InjectionDate")
                                            };

            // connect this with target rowRecList on plate - recordedWell - signal members field
            var recsSampleInfos = from recs in rowRecList.AsEnumerable()
                                  join sampleInfos in sampleInfosJoinedSample
                                      on new { plateId = recs.PlateID, plateGuid = recs.PlateGuid, wellId = recs.WellID }
                                    equals new { plateId = sampleInfos.PlateID, plateGuid = sampleInfos.PlateGuid, wellId = sampleInfos.WellID }
                                  select new InjectionInfoHelper 
                                  {
                                      // Joined on plate, GUID and WellID, so every recording of a
                                      // well receives every sample injected into that well. For
                                      // example, a well recorded twice with 2 samples yields 4
                                      // helpers, 2 per RecordingID.
                                      PlateID = sampleInfos.PlateID,
                                      PlateGuid = sampleInfos.PlateGuid,
                                      RecordingID = recs.RecordingID,
                                      WellID = sampleInfos.WellID,
                                      SampleID = sampleInfos.SampleID,
                                      UserID = sampleInfos.UserID,
                                      SampleName = sampleInfos.SampleName,
                                      InjectVolume = sampleInfos.InjectVolume,
                                      InjectionDate = sampleInfos.InjectionDate
                                  };

            // Deferred query: it is evaluated when the caller's grouping loop enumerates it.
            return recsSampleInfos;
        }

        /// <summary>
        /// Same grouping and flattening as QueryPlateInjectionInfo, but restricted to the
        /// recordings that QueryUniversalRowInfo returns for rowIndex.
        /// </summary>
        public IEnumerable<InjectionInfoListEntry> QueryRowInjectionInfo(int rowIndex)
        {
            IEnumerable<InfoListEntry> rowRecList = QueryUniversalRowInfo(rowIndex);

            IEnumerable<InjectionInfoHelper> recsSampleInfos = QuerySampleInfoForRecordings(rowRecList);

            // group per record
            Dictionary<int, List<InjectionInfoHelper>> injectionInfos = new Dictionary<int, List<InjectionInfoHelper>>();
            // Same RecordingID bucketing as the plate query. List order within a bucket follows
            // the join and sets the slot order.
            foreach (var sampleInfos in recsSampleInfos)
            {
                if (!injectionInfos.ContainsKey(sampleInfos.RecordingID))
                {
                    injectionInfos.Add(sampleInfos.RecordingID, new List<InjectionInfoHelper>());
                }

                injectionInfos[sampleInfos.RecordingID].Add(sampleInfos);
            }

            List<InjectionInfoListEntry> sampleListEntries = CreateInjectionListInfos(rowRecList, injectionInfos);

            return sampleListEntries;
        }

        /// <summary>
        /// Same pattern as the row query, with recordings taken from QueryUniversalWellInfo for
        /// wellID.
        /// </summary>
        public IEnumerable<InjectionInfoListEntry> QueryWellInjectionInfo(int wellID)
        {
            IEnumerable<InfoListEntry> wellRecList = QueryUniversalWellInfo(wellID);

            IEnumerable<InjectionInfoHelper> recsSampleInfos = QuerySampleInfoForRecordings(wellRecList);

            // group per record
            Dictionary<int, List<InjectionInfoHelper>> injectionInfos = new Dictionary<int, List<InjectionInfoHelper>>();
            // Buckets the well's helpers by RecordingID. For a single well, each recording's
            // bucket holds all samples of that well.
            foreach (var sampleInfos in recsSampleInfos)
            {
                if (!injectionInfos.ContainsKey(sampleInfos.RecordingID))
                {
                    injectionInfos.Add(sampleInfos.RecordingID, new List<InjectionInfoHelper>());
                }

                injectionInfos[sampleInfos.RecordingID].Add(sampleInfos);
            }

            // Entries are produced only for recordings of this well that matched at least one
            // sample.
            List<InjectionInfoListEntry> sampleListEntries = CreateInjectionListInfos(wellRecList, injectionInfos);

            return sampleListEntries;
        }
    }
}
