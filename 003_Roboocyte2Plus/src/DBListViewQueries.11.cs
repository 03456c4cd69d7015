/*
 * Builds a dose-response lookup from the dataset's ROICompounds table, keyed by RecordingID.
 * QueryDoseResponseCurve filters rows by plate, ROI index and a set of recording IDs. It converts
 * each row's Conc1 from its own ConcUnit1 into one target unit through extractConcentration. It
 * can optionally drop non-positive values and pairs each concentration with CompoundName1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Roboocyte2Tools.LiquidSetup;

namespace Roboocyte2Plus
{
    partial class DBListViewQueries
    {
        /// <summary>
        /// Resolves the unit name to a ConcentrationUnit, then converts the value into the target
        /// unit through ConcentrationUnitUtilities.
        /// </summary>
        private decimal extractConcentration(decimal concentration, string concentrationUnit, ConcentrationUnit targetConcentrationUnit)
        {
            ConcentrationUnit fromUnit = ConcentrationUnitUtilities.GetUnitFromName(concentrationUnit);
            decimal denominatedConcentration = ConcentrationUnitUtilities.GetValueForUnit(Tuple.Create(concentration, fromUnit), targetConcentrationUnit);

            return denominatedConcentration;
        }

        internal Dictionary<int, Tuple<decimal, string>> QueryDoseResponseCurve(HashSet<int> recordingIDs, Guid PlateGUID, int roiIndex, string targetConcentrationUnit, bool reportOnlyHigherThanZeroConcentration)
        {
            Dictionary<int, Tuple<decimal, string>> queryResults = new Dictionary<int, Tuple<decimal, string>>();

            // The plate match compares against PlateGUID.ToString(), so the stored column must use
            // the same Guid string format. The query is lazy and runs only when the foreach below
            // enumerates it.
            EnumerableRowCollection<cp<int, decimal, string, string>> selectedROICompounds = Robo2DataSet.Tables["ROICompounds"].AsEnumerable()
                                                                                                          .Where(roiCompound => roiCompound.Field<string>("PlateGUID") == PlateGUID.ToString() &&
                                                                                                                                roiCompound.Field<int>("RoiIndex") == roiIndex &&
                                                                                                                                recordingIDs.Contains(roiCompound.Field<int>("RecordingID")))
                                                                                                          .OrderBy(roiCompound => roiCompound.Field<int>("RecordingID"))
                                                                                                          .Select(roiCompound => new cp<int, decimal, string, string>(roiCompound.Field<int>("RecordingID"), roiCompound.Field<decimal>("Conc1"), roiCompound.Field<string>("ConcUnit1"), roiCompound.Field<string>("CompoundName1")));

            // The target unit name is resolved once here, not once per row.
            ConcentrationUnit targetUnit = ConcentrationUnitUtilities.GetUnitFromName(targetConcentrationUnit);

            decimal concentration;
            foreach (cp<int, decimal, string, string> record in selectedROICompounds)
            {
                concentration = extractConcentration(record.conc, record.concUnit, targetUnit);
                // When the flag is false every row is kept; when true, zero and negative converted
                // concentrations are skipped.
                if (!reportOnlyHigherThanZeroConcentration || concentration > 0.0m)
                {
                    Tuple<decimal, string> rec = Tuple.Create(concentration, record.compoundName);
                    // The indexer overwrites, so if several rows share a RecordingID, the last one
                    // in order wins.
                    queryResults[record.recID] = rec;
                }
            }

            return queryResults;
        }
    }
}
