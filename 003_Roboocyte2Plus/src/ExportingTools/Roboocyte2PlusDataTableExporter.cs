using System;
using System.Collections.Generic;
using System.Text;
using RoboPropDll;
using RoboTools;
using System.Data;
using System.Linq;
using Roboocyte2Plus;
using System.Windows.Forms;



namespace Roboocyte2Plus.ExportingTools
{
    /// <summary>
    /// Exports a single datatable into an ascii file
    /// </summary>
    class Roboocyte2PlusDataTableExporter : Roboocyte2PlusExporter
    {
        /* names of data base tables which is in the relevant part of the ROOE2+ db
         * used for export
         */
        const string tabNamePlateRecordings = "PlateRecordings";
        /// <summary>
        /// Fixed table names of the database; dbTableForColumn searches these tables in this same
        /// order.
        /// </summary>
        const string tabNameCorrectionROIs = "CorrectionROIs";
        const string tabNameAnalysisROIs = "AnalysisROIs";
        const string tabNameRoiCompounds = "RoiCompounds";

        // name of relations between parent and children
        const string relationNamePlateToCorrectionROIs = "PlateRecordingsROIs";
        /// <summary>
        /// These relation names are looked up in collectExportData. The export runs only if all
        /// three relations exist.
        /// </summary>
        const string relationNamePlateToAnalyisROIs = "PlateRecordingsAdditionalROIs";
        const string relationNamePlateToRoiCompounds = "AnalysisROIsROICompounds";


        // one entry per column in the exported file (not db table!)
        private struct rowEntry
        {
            public string DbTable;      // table in db where this column is stored
            public string DbColName;    // name of column in db
            public int DbColIndex;      // ordinal position of column in data base
            public string ExportColName;    // name of the column in the export file
            /// <summary>
            /// Holds the DataType of the DataColumn, read in DetermineSelectedDBColumns.
            /// </summary>
            public Type ColType;            // type of column in the db (can lead to strange results for enums!)
            public Func<object, string> ExportConverter;    // Function to convert the db content into a string for the export file
        }

        /// <summary>
        /// each row represent one column in the exported file. 
        /// contains name for the column in the exported file and name of db table and the name of the column in the db table
        /// to export the entire File we need to find the correct data and write it consecutively into the exported file
        /// this information is requiered to build one row to be exported
        /// </summary>
        List<rowEntry> exportColumns;

        //  key is table name and value is list if entries in exportColumns corresponding to the column names in the data table
        Dictionary<string, List<int>> mapDBTableToExportColumns;

        public ISet<string> SelectedColumnNames { get; set; }
        public TimeUnitHandler tUnitHandler { get; set; }
        /// <summary>
        /// These columns are stored as sample counts. Their converters turn them into time using
        /// the sampling rate of the recording being written.
        /// </summary>
        readonly HashSet<string> dbColNameOfSamplingDependentColumns = new HashSet<string>() { "AnalysisCursorLeft", "AnalysisCursorRight", "BaselineCursorLeft", "BaselineCursorRight", "DriftCorrectionCursorLeft", "DriftCorrectionCursorRight" };
        /// <summary>
        /// These columns are stored as milliseconds, independent of the sampling rate.
        /// </summary>
        readonly HashSet<string> dbColNameOfTimeDependentColumns = new HashSet<string>() { "PosMinimum", "PosMaximum" };

        /// <summary>
        /// holds the tables of roboocyte to be exported
        /// </summary>
        private DataSet dataSource;

        //  relations between the tables in the exported Dataset. they span from the root node (PlateRecording table) to the node where the user defined roi are stored (each with zero-to-many children)
        DataRelation corrROIrelation, additionalROIrelation, appliedCompoundrelation;
        

        private DBtoViewColumnMap dbToViewMap;


        // holds recording ID's of all recordings which are to be exported, together with the plate guid and the sampleRate (that might differ from plate to plate)
        //                 Tuple<platGUID as string, recordingId>
        Dictionary<Tuple<string, int>, int> selectedPlateRecordings;
        RoboPropDll.PlateSettings plateSettings;
        int actualSamplingRate;

        /// <summary>
        /// Every selected recording is keyed with the GUID of this plateSettings. Rows of other
        /// plates therefore never match in writeData.
        /// </summary>
        public Roboocyte2PlusDataTableExporter(System.Data.DataSet dataSet, DBtoViewColumnMap map, SelectedRecInfos selRecInfos, RoboPropDll.PlateSettings plateSettings, bool overwriteExistingFile = false)
            : base("Roboocyte2Plus_Export", "_Datatable", ".dat", false)
        {
            this.dataSource = dataSet;
            dbToViewMap = map;

            exportColumns = new List<rowEntry>();
            mapDBTableToExportColumns = new Dictionary<string, List<int>>();
            // One list per table, so writeData can index any of the four names without a
            // missing-key check.
            mapDBTableToExportColumns[tabNamePlateRecordings] = new List<int>();
            mapDBTableToExportColumns[tabNameCorrectionROIs] = new List<int>();
            mapDBTableToExportColumns[tabNameAnalysisROIs] = new List<int>();
            mapDBTableToExportColumns[tabNameRoiCompounds] = new List<int>();

            this.plateSettings = plateSettings;
            Guid plateGUID = plateSettings.PlateInfo.guid;
            selectedPlateRecordings = determineSelectedRecordings(selRecInfos, plateGUID.ToString());
            // This is only a starting value. writeData overwrites it for each recording before any
            // row is exported.
            actualSamplingRate = 1;

            OverwriteExistingFile = overwriteExistingFile;

        }


        /// <summary>
        /// determine the db table in which this column is represented
        /// the special case of Gilson is not a user defined analysis value, so it is not in the view -> so we hardcode to Gilson data table
        /// </summary>
        /// <param name="colName"></param>
        /// <returns></returns>
        private string dbTableForColumn(string colName)
        {

            // Gilson columns are forced to RoiCompounds before any table lookup.
            HashSet<string> gilsonColumns = new HashSet<string> { "GilsonTube", "GilsonSlot" };
            if (gilsonColumns.Contains(colName))
                return tabNameRoiCompounds;

            // find the column in the db table
            // try plate recordings:
            if (dataSource.Tables[tabNamePlateRecordings].Columns.Contains(colName))
                return tabNamePlateRecordings;
            if (dataSource.Tables[tabNameCorrectionROIs].Columns.Contains(colName))
                return tabNameCorrectionROIs;
            if (dataSource.Tables[tabNameAnalysisROIs].Columns.Contains(colName))
                return tabNameAnalysisROIs;
            if (dataSource.Tables[tabNameRoiCompounds].Columns.Contains(colName))
                return tabNameRoiCompounds;
            return "";
        }


        private Dictionary<Tuple<string, int>, int> determineSelectedRecordings(SelectedRecInfos selRecInfos, string plateGUID)
        {
            Dictionary<Tuple<string, int>, int> result = new Dictionary<Tuple<string, int>, int>();
            foreach (SelectedRecInfo selRecInfo in selRecInfos.selRecInfoList)
            {
                // Header entries carry no recording of their own. If the same recording id appears
                // twice, the later sample rate overwrites the earlier.
                if (selRecInfo.IsIVCurveHeader || selRecInfo.IsSeriesHeader)
                    continue;

                result[new Tuple<string, int>(plateGUID, selRecInfo.RecordingInfoFields.RecordingID)] = selRecInfo.RecordingInfoFields.SampleRate;
            }
            return result;
        }


        /// <summary>
        /// iterate over GUI Column Names (resp. viewNames):
        /// for each found column name there can be several database Columns
        /// </summary>
        private void DetermineSelectedDBColumns()
        {
            // at least one column must be selected for export
            if (SelectedColumnNames == null || SelectedColumnNames.Count == 0)
                throw new System.ArgumentException("No export columns selected!");


            // exportColumns and templateRow are cleared together, so index i means the same column
            // in both.
            exportColumns.Clear();
            templateRow.Clear();

            // IV protocol name and IVCurveID are always the first two export columns, whatever the
            // user selected.
            rowEntry ProtReferenceCol = new rowEntry();
            ProtReferenceCol.DbTable = tabNamePlateRecordings;
            ProtReferenceCol.DbColName = "IVProtocolName";
            ProtReferenceCol.DbColIndex = dataSource.Tables[ProtReferenceCol.DbTable].Columns[ProtReferenceCol.DbColName].Ordinal;
            ProtReferenceCol.ColType = dataSource.Tables[ProtReferenceCol.DbTable].Columns[ProtReferenceCol.DbColName].DataType;
            ProtReferenceCol.ExportColName = "IV Prot.";
            // The index is registered before Add, so it equals the position the entry gets in
            // exportColumns.
            mapDBTableToExportColumns[ProtReferenceCol.DbTable].Add(exportColumns.Count);
            exportColumns.Add(ProtReferenceCol);
            templateRow.Add(null);  // we must add place holders to template row so that the usage of the index is the same like in the iterations that follow

            /// id of IV-Curves which have the current recordings as parent.
            /// in this case IVCurvIDs are negative
            /// 
            rowEntry ivCurvId = new rowEntry();
            ivCurvId.DbTable = tabNamePlateRecordings;
            ivCurvId.DbColName = "IVCurveID";
            ivCurvId.DbColIndex = dataSource.Tables[ivCurvId.DbTable].Columns[ivCurvId.DbColName].Ordinal;
            ivCurvId.ColType = dataSource.Tables[ivCurvId.DbTable].Columns[ivCurvId.DbColName].DataType;
            ivCurvId.ExportColName = "IVCurveID";
            ivCurvId.ExportConverter = ListViewHelper.CommonStringConverter["Integer.Map.-1.to.NA"];

            mapDBTableToExportColumns[ivCurvId.DbTable].Add(exportColumns.Count);
            exportColumns.Add(ivCurvId);
            templateRow.Add(null);  // we must add place holders to template row so that the usage of the index is the same like in the iterations that follow


            foreach (string viewName in SelectedColumnNames)
            {
                // Extremum gets no DbTable and is registered in no table list. writeData computes
                // its value from Minimum, Maximum and the baseline instead of copying a cell.
                if (viewName == "Extremum")  // can lead to complication because db column contains "Minimum" and "Maximum" - we have to find out            
                {
                    rowEntry extre = new rowEntry();
                    extre.DbTable = null;
                    extre.DbColName = null;
                    extre.ExportColName = viewName;
                    extre.ColType = typeof(int);
                    extre.ExportConverter = ListViewHelper.CommonStringConverter["Integer.ConvertCurrentUnit.NanoToDeciPico"];
                    exportColumns.Add(extre);
                    templateRow.Add(null);
                }
                else
                {
                    HashSet<string> dbColNames = dbToViewMap.GetDBColumnsForViewName(viewName);
                    foreach (string dbColName in dbColNames)
                    { // a display columnname can contain several db columns: 
                        // create one rowEntry obj for each of them, if more than one: append db column name with hyphen
                        // e.g. extremum with minimum and maximum db columns
                        //  --> will be exported as extremum-minimum and extremum-maximum


                        rowEntry aCol = new rowEntry();
                        aCol.DbTable = dbTableForColumn(dbColName);
                        aCol.DbColName = dbColName;
                        aCol.DbColIndex = dataSource.Tables[aCol.DbTable].Columns[dbColName].Ordinal;
                        // A view name with one db column keeps its name. With columns "A" and "B"
                        // under view "X", the export headers become "X-A" and "X-B".
                        if (dbColNames.Count == 1)
                            aCol.ExportColName = viewName;
                        else
                            aCol.ExportColName = viewName + "-" + dbColName;
                        aCol.ColType = dataSource.Tables[aCol.DbTable].Columns[dbColName].DataType;

                        if (dbColNameOfSamplingDependentColumns.Contains(dbColName))
                        { // handle columns in a special way: they are stored as sampling dependent in the db, but shall be converted independent of sampling rate:
                            // first convert sampling tickes into time, the use this time to convert it into a distinct value of tUnitHandler
                            aCol.ExportConverter = (value) =>
                            {
                                if (DBNull.Value.Equals(value))
                                    return "N/A";

                                // The cast requires the cell to hold a boxed int. Any other
                                // non-null type throws InvalidCastException.
                                int samples = (int)value;
                                string result = tUnitHandler.GetDisplayStringMuSec(Conv.SamplesToTime(samples, actualSamplingRate));
                                return result;

                            };
                        }
                        else if (dbColNameOfTimeDependentColumns.Contains(dbColName))
                        { // handle columns in a special way:  these are time only and are stored as milliseconds not as sampling rate dependend:
                            // convert millisecs into tUnitHandler definition
                            aCol.ExportConverter = (value) =>
                            {
                                if (DBNull.Value.Equals(value))
                                    return "N/A";

                                int msec = (int)value;
                                // Converts milliseconds to microseconds, e.g. 25 ms becomes 25000.
                                // The int product stays in range only up to 2147483 ms.
                                string result = tUnitHandler.GetDisplayStringMuSec(msec * 1000);
                                return result;

                            };
                        }
                        else if (dbColName == "WellID")
                        { // the export column is special because the name of the well is given in the exported file
                            // but the ID is saved in the db
                            // we have to convert the one into another here
                            aCol.ExportConverter = (value) =>
                            {
                                if (DBNull.Value.Equals(value))
                                    return "N/A";

                                int wellId = (int)value;
                                // The db stores the well index; the plate configuration turns it
                                // into the well name written to the file.
                                string result = plateSettings.Config.GetWellNameFromIndex(wellId);
                                return result;

                            };
                        }
                        else
                        {
                            aCol.ExportConverter = dbToViewMap.GetStringConverterForDBColumn(dbColName);
                        }





                        // Registering the index lets writeData copy this column only while it
                        // walks this column's table.
                        mapDBTableToExportColumns[aCol.DbTable].Add(exportColumns.Count);
                        exportColumns.Add(aCol);
                        templateRow.Add(null);  // we must add place holders to template row so that the usage of the index is the same like in the iterations that follow

                    }
                }
            }
        }  // end of DetermineSelectedDBColumns

        private static void printHelper(List<object> objArray)
        {
            StringBuilder oneRow = new StringBuilder();
            foreach (object anObj in objArray)
            {
                oneRow.Append(anObj.ToString());
                oneRow.Append(" ");
            }
            Console.WriteLine(oneRow.ToString());
        }

        /// <summary>
        /// prints header
        /// </summary>
        private void printHeaderToConsole()
        {
            foreach (rowEntry aCol in exportColumns)
            {
                Console.Write(aCol.ExportColName + "\t");
            }
            Console.Write("\n\r");

        }




        

        /// <summary>
        /// extract export names for each column from selected columns, we make columns by iterating over the column descriptions, 
        /// each with the description: db tablename, db column name, export column name, col type in db (can lead to strange results for enums)
        /// we have to extract the export column names, each entry with key = index in GUI table, and value is the name of the column
        /// </summary>
        /// <param name="colDescription"></param>
        /// <returns></returns>
        private static IList<string> extractExportHeader(IList<rowEntry> colDescription)
        {
            List<string> resultHeader = new List<string>();
            foreach (rowEntry aCol in colDescription)
            {
                resultHeader.Add(aCol.ExportColName);
            }
            return resultHeader;
        }


        /// <summary>
        /// extract types of columns from col description list. the output must be a logical conversion of col type
        /// (type in db) and convert this to a typecode to be used in converting columns in the exporter
        /// </summary>
        /// <param name="colDescription"></param>
        /// <returns></returns>
        private static IList<TypeCode> extractExportTypes(IList<rowEntry> colDescription)
        {
            List<TypeCode> resultTypes = new List<TypeCode>();
            foreach (rowEntry aCol in colDescription)
            {
                resultTypes.Add(System.Type.GetTypeCode(aCol.ColType));
            }
            return resultTypes;
        }

        private static IList<Func<object, string>> extractExportConverter(IList<rowEntry> colDescription)
        {
            List<Func<object, string>> resultConverter = new List<Func<object, string>>();
            foreach (rowEntry aCol in colDescription)
            {
                resultConverter.Add(aCol.ExportConverter);
            }
            return resultConverter;
        }

        /// <summary>
        /// somethingToExport ends false when nothing is selected or any of the three relations is
        /// missing. Columns are determined before the relations are checked.
        /// </summary>
        protected override void collectExportData()
        {
            somethingToExport = true;
            if (selectedPlateRecordings.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("No Recordings for the export are selected!", "No recordings selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                somethingToExport = false;
                return;
            }


            // find all the db columns which must be exported
            DetermineSelectedDBColumns();
            // The casts hold because the extract helpers always build a List.
            exportHeader = (List<string>)extractExportHeader(exportColumns);
            exportTypes = (List<TypeCode>)extractExportTypes(exportColumns);
            exportConverter = (List<Func<object, string>>)extractExportConverter(exportColumns);



            // set relations - necessary to traverse tables in hierarchical order
            // first the plate recording
            // then the additional rois and the correction rois
            // then the compounds of the additional rois (currently only used by Gilson but may proof to be useful sometimes later
            corrROIrelation = dataSource.Relations.Contains(relationNamePlateToCorrectionROIs) ? dataSource.Relations[relationNamePlateToCorrectionROIs] : null; 
            additionalROIrelation = dataSource.Relations.Contains(relationNamePlateToAnalyisROIs) ? dataSource.Relations[relationNamePlateToAnalyisROIs] : null;
            appliedCompoundrelation = dataSource.Relations.Contains(relationNamePlateToRoiCompounds) ? dataSource.Relations[relationNamePlateToRoiCompounds] : null;
            if (corrROIrelation == null || additionalROIrelation == null || appliedCompoundrelation == null)
                somethingToExport = false;

        }


        protected override void constructRow(long row)
        {
            // not used in datatable export, but must be implemented because is the virtual function
        }

        protected override void writeData(Action<List<object>> exportNextRow)
        {


            // Ordinals are looked up once and reused for every plate recording row.
            int platguidIndex = dataSource.Tables[tabNamePlateRecordings].Columns["PlateGUID"].Ordinal;
            int recIdIndex = dataSource.Tables[tabNamePlateRecordings].Columns["RecordingID"].Ordinal;



            foreach (DataRow plRecRow in dataSource.Tables[tabNamePlateRecordings].Rows)
            {
                // The key compares strings exactly, so the stored PlateGUID must equal
                // Guid.ToString() of the plate: lowercase, with hyphens.
                string platGuid = (string)plRecRow.ItemArray[platguidIndex];
                int recId = (int)plRecRow.ItemArray[recIdIndex];
                Tuple<string, int> recIdentifier = new Tuple<string, int>(platGuid, recId);
                if (selectedPlateRecordings.Keys.Contains(recIdentifier))
                { // this recording shall be exported, iterate over correction rois and additional rois and export their content

                    // export of extremum depends on settings GUI. if we remove baseline
                    // we have to select min or max that is more far away from zero, otherwise min or max can be used as selected in GUI
                    // find entry which holds extremum
                    rowEntry extremumEntry = exportColumns.Find((entry) => { return entry.ExportColName == "Extremum"; });
                    // change extremumEntry
                    bool newExportDesciption = false;
                    int indexInTemplateRow = -1;
                    if (extremumEntry.ExportColName == "Extremum")
                    { // there is a column with name Extremum, it must be an extremum if name = "Extremum"
                        newExportDesciption = true;
                        for (int i = 0; i < exportColumns.Count; ++i)
                        {
                            if (exportColumns[i].ExportColName == "Extremum")
                            { // find index of extrem element i ntemplate row
                                indexInTemplateRow = i;
                                break;
                            }
                        }
                    }

                    // Set before any row of this recording is exported, so sample-based converters
                    // use this recording's rate.
                    actualSamplingRate = selectedPlateRecordings[recIdentifier];
                    if (mapDBTableToExportColumns[tabNamePlateRecordings].Count > 0)
                    {
                        // Plate recording values are written once per recording. The nested loops
                        // below overwrite only their own columns.
                        foreach (int exportIndex in mapDBTableToExportColumns[tabNamePlateRecordings])
                            templateRow[exportIndex] = plRecRow.ItemArray[exportColumns[exportIndex].DbColIndex];
                    }
                    foreach (DataRow concentrationRow in plRecRow.GetChildRows(corrROIrelation))
                    {   //1st level of children: concentration rows
                        // add concentration rows data to row:
                        if (mapDBTableToExportColumns[tabNameCorrectionROIs].Count > 0)
                        {
                            foreach (int exportIndex in mapDBTableToExportColumns[tabNameCorrectionROIs])
                                templateRow[exportIndex] = concentrationRow.ItemArray[exportColumns[exportIndex].DbColIndex];
                        }
                        // The cast throws if BaselineCorrectionOn is DBNull.
                        bool baselineCorrectionOn = (bool)concentrationRow["BaselineCorrectionOn"];
                        // Analysis ROIs are children of the plate recording, not of the correction
                        // ROI. Every correction ROI is therefore paired with every analysis ROI,
                        // e.g. 2 × 3 gives 6 groups of rows.
                        foreach (DataRow ahRow in plRecRow.GetChildRows(additionalROIrelation))
                        {
                            if (newExportDesciption)
                            {
                                // The value farther from the baseline (or from zero with
                                // correction, as the values are then baseline-subtracted) is
                                // exported. With min -300, max 200 and baseline -100 uncorrected:
                                // |200+100| = 300 > |-300+100| = 200, so 200 is chosen.
                                int minval = (int)ahRow["Minimum"];
                                int maxval = (int)ahRow["Maximum"];
                                int currBaseLineLevel = (int)concentrationRow["BaselineAverage"];

                                int absMinBlBback;
                                int absMaxBlBack;

                                if (baselineCorrectionOn == false)
                                {
                                    absMinBlBback = Math.Abs(maxval - currBaseLineLevel);
                                    absMaxBlBack = Math.Abs(minval - currBaseLineLevel);
                                }
                                else
                                {
                                    absMinBlBback = Math.Abs(maxval);
                                    absMaxBlBack = Math.Abs(minval);
                                }


                                // On a tie the minimum is exported.
                                int extreme;
                                if (absMinBlBback > absMaxBlBack)
                                    extreme = maxval;
                                else
                                    extreme = minval;

                                templateRow[indexInTemplateRow] = extreme;
                            }
                            if (mapDBTableToExportColumns[tabNameAnalysisROIs].Count > 0)
                            {
                                foreach (int exportIndex in mapDBTableToExportColumns[tabNameAnalysisROIs])
                                    templateRow[exportIndex] = ahRow.ItemArray[exportColumns[exportIndex].DbColIndex];
                            }
                            // Without compounds, one row is written for the analysis ROI. With
                            // compounds, one row is written per compound.
                            if (ahRow.GetChildRows(appliedCompoundrelation).Count() == 0)
                            {
                                // No compound values of an earlier analysis ROI stay in the row.
                                foreach (int exportIndex in mapDBTableToExportColumns[tabNameRoiCompounds])
                                    templateRow[exportIndex] = null;
                                // The same templateRow list is passed each time and then changed.
                                // The callback must use its contents before returning rather than
                                // keep the reference.
                                exportNextRow(templateRow);
                            }
                            else
                            {
                                foreach (DataRow appliedCompoundRow in ahRow.GetChildRows(appliedCompoundrelation))
                                {
                                    if (mapDBTableToExportColumns[tabNameRoiCompounds].Count > 0)
                                    {
                                        foreach (int exportIndex in mapDBTableToExportColumns[tabNameRoiCompounds])
                                            templateRow[exportIndex] = appliedCompoundRow.ItemArray[exportColumns[exportIndex].DbColIndex];
                                    }
                                    exportNextRow(templateRow);
                                }
                            }
                        }
                    }
                    // Reset after each recording so its values cannot appear in rows of the next
                    // selected recording.
                    nullifyTemplateRow();
                }
            }

        }

        void nullifyTemplateRow()
        {
            // Only values are reset; Count stays, so the export indices remain valid.
            for (int i = 0; i < templateRow.Count; ++i)
            {
                templateRow[i] = null;
            }
        }
    }
}
