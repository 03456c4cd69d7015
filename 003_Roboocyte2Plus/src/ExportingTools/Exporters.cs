/*
 * Two table exporters for dose-response curves, each following the same two-step pattern with the
 * base exporter. collectExportData fills the header, column types and row count, and
 * constructRow(row) then fills templateRow for one row using the state that step built. The fit
 * exporter writes one row per valid fit and gives each distinct fit type its own block of
 * parameter columns. Rows for other fit types are padded with nulls in that block. The curve
 * exporter writes one pair of concentration/value columns per curve and one row per point index.
 */
namespace Roboocyte2Plus.ExportingTools
{
    using Robo2Analyzer;
    using R2PlusResultProperties;
    using Robo2FileIO;
    using Robo2PlusGUI;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    class Roboocyte2PlusDRCurveFitExporter : Roboocyte2PlusExporter
    {
        DoseResponseCurveCollection drCurveCollection;

        /// <summary>
        /// Maps each fit type to the column where its parameter block starts, plus the curves whose
        /// fits have that type, in the order they were met.
        /// </summary>
        Dictionary<string, Tuple<int, List<DoseResponseCurveID>>> parameterIndexAndFitsForFitType;
        /// <summary>
        /// Row order for the export: all fits of a type together, with types in the dictionary's
        /// key order.
        /// </summary>
        List<DoseResponseCurveID> typeOrderedFits;

        /// <summary>
        /// First unused column index. After collectExportData it equals the total column count and
        /// is used to pad rows to full width.
        /// </summary>
        int nextIndexParameterBlock;

        public Roboocyte2PlusDRCurveFitExporter(DoseResponseCurveCollection drCurveCollection, bool overwriteExistingFile = false)
            : base("Roboocyte2Plus_Export", "_FitParameters", ".dat", false)
        {
            this.drCurveCollection = drCurveCollection;
            parameterIndexAndFitsForFitType = new Dictionary<string, Tuple<int, List<DoseResponseCurveID>>>();
            typeOrderedFits = new List<DoseResponseCurveID>();
            nextIndexParameterBlock = 0;

            this.OverwriteExistingFile = overwriteExistingFile;
        }

        /// <summary>
        /// export additional first columns that show 
        /// (1) Dose-Response curve
        /// (2) type of fit
        /// </summary>
        private void firstFixedExportColumns()
        {
            exportHeader.Add("Dose-Response-Curve-ID");
            exportTypes.Add(TypeCode.String);
            
            exportHeader.Add("Type-of-Fit");
            exportTypes.Add(TypeCode.String);
        }


        /// <summary>
        /// Adds a parameter block only the first time a fit type appears. It returns the next free
        /// column index: a first type with 3 parameters placed at column 2 returns 5, and later
        /// fits of that type return the index unchanged.
        /// </summary>
        int addExportHeaderAndTypesForDRCurveFit(DataFit drFit, DoseResponseCurveID drcID, int currentIndexParameterBlock)
        {
            string fitType = drFit.TypeOfFit;
            
            if (!parameterIndexAndFitsForFitType.ContainsKey(fitType))
            {
                Tuple<int, List<DoseResponseCurveID>> indexAndFitList 
                    = new Tuple<int, List<DoseResponseCurveID>>(currentIndexParameterBlock, new List<DoseResponseCurveID>());
                parameterIndexAndFitsForFitType[fitType] = indexAndFitList;

                List<string> parameterNames = drFit.ParameterNames();
                foreach (string parName in parameterNames)
                {
                    exportHeader.Add(parName);
                    exportTypes.Add(TypeCode.Decimal);
                }
                currentIndexParameterBlock += parameterNames.Count;
            }
            parameterIndexAndFitsForFitType[fitType].Item2.Add(drcID);

            return currentIndexParameterBlock;
        }

        private void buildTypeOrderedListOfFits()
        {
            if (maxRowCount > 0)
            {
                foreach (string typeName in parameterIndexAndFitsForFitType.Keys)
                {
                    typeOrderedFits.AddRange(parameterIndexAndFitsForFitType[typeName].Item2);
                }
            }
        }

        protected override void collectExportData()
        {
            parameterIndexAndFitsForFitType.Clear();
            typeOrderedFits.Clear();
            if (drCurveCollection.Count==0)
            {
                return;
            }

            firstFixedExportColumns();
            // Columns 0 and 1 hold the curve ID and fit type, so parameter blocks start at column
            // 2.
            nextIndexParameterBlock = 2;

            foreach (var drcId in drCurveCollection.Keys)
            {
                var drFit = drCurveCollection[drcId].Fit;
                // Curves with no fit or an invalid fit get no row and add no columns.
                if (drFit!=null && drFit.Valid)
                {
                    nextIndexParameterBlock = addExportHeaderAndTypesForDRCurveFit(drFit, drcId, nextIndexParameterBlock);
                    maxRowCount++;
                }
            }
            buildTypeOrderedListOfFits();
        }

        protected override void constructRow(long row)
        {
            DoseResponseCurveID  drcId = typeOrderedFits[(int)row];
            templateRow.Add(drcId.ToString());

            var drFit = drCurveCollection[drcId].Fit;
            string fitType = drFit.TypeOfFit;
            templateRow.Add(fitType);

            // Fills nulls from column 2 up to this type's block start. With type A at columns 2–4
            // and type B at 5–6, a B row gets three nulls here.
            for (int i=2; i < parameterIndexAndFitsForFitType[fitType].Item1; i++)
            {
                templateRow.Add(null);
            }

            // Columns line up only if this list has as many values as ParameterNames returned
            // names when the block was created.
            List<double> parameters = drFit.RoundedFittedParameterSet();
            foreach (double par in parameters)
            {
                double resultPar = par;
                templateRow.Add(resultPar);
            }

            int firstFreeColumnForNextFit = parameterIndexAndFitsForFitType[fitType].Item1 + parameters.Count;
            // Pads to the full width. An A row in the example above gets nulls for columns 5 and
            // 6.
            for (int i=firstFreeColumnForNextFit; i < nextIndexParameterBlock; i++)
            {
                templateRow.Add(null);
            }
        }
    }



    class Roboocyte2PlusDRCurveExporter : Roboocyte2PlusExporter
    {
        DoseResponseCurveCollection drCurveCollection;

        public ValueMode SelectedValueMode { get; set; }

        public Roboocyte2PlusDRCurveExporter(DoseResponseCurveCollection drCurveCollection, ValueMode valueMode, bool overwriteExistingFile = false)
            : base("Roboocyte2Plus_Export", "_DoseResponseData", ".dat", false)
        {
            this.drCurveCollection = drCurveCollection;
            SelectedValueMode = valueMode;

            this.OverwriteExistingFile = overwriteExistingFile;
        }

        private void addExportHeaderAndTypesForDRCurve(DoseResponseCurveID drcID)
        {
            string drIDstr = "_" + drcID.ToString();

            exportHeader.Add("C(mM)" + drIDstr);
            exportTypes.Add(TypeCode.Decimal);
            // The value column's header depends on SelectedValueMode, and the curve ID suffix
            // keeps each curve's pair of headers unique.
            exportHeader.Add(SelectedValueMode.GetShortDescription() + drIDstr);
            exportTypes.Add(TypeCode.Decimal);
        }

        protected override void collectExportData()
        {
            if (drCurveCollection.Count == 0)
            {
                return;
            }

            foreach (var drcId in drCurveCollection.Keys)
            {
                addExportHeaderAndTypesForDRCurve(drcId);
                // The row count becomes the longest curve's point count.
                setMaximalRowCountIfLarger(drCurveCollection[drcId].Y.Count);

            }
        }

        private void addPointForDRCurve(DoseResponseCurve drCurve, int t)
        {
            // Shorter curves get null pairs: with curves of 5 and 3 points, rows 3 and 4 are empty
            // for the second curve. X is read at the same index, so X needs at least as many
            // points as Y.
            if (t < drCurve.Y.Count)
            {
                templateRow.Add(drCurve.X[t]);
                templateRow.Add(drCurve.Y[t]);
            }
            else 
            {
                templateRow.Add(null);
                templateRow.Add(null);
            }
        }

        protected override void constructRow(long row)
        {
            // Iterates Keys in the same order as collectExportData, so each point pair lands under
            // its own curve's headers.
            foreach (var drcId in drCurveCollection.Keys)
            {
                addPointForDRCurve(drCurveCollection[drcId], (int)row);
            }
        }
    }
}
