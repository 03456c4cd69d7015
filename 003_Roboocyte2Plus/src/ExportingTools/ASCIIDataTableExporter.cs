/*
 * Writes a table to a delimited text file, one value per column and one line per row. The caller
 * constructs it with column headers, optional type codes and optional per-column string
 * converters. The caller may then change FilePath, separators or encoding, and must call
 * OpenDataExport before WriteHeader and ExportRow. CloseDataExport or Dispose releases the writer.
 * ExportRow can check each value's TypeCode against the declared column types. It writes nulls as
 * "N/A" and formats other values with the column's converter or ToString.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Roboocyte2Plus.ExportingTools
{
    public class ASCIIDataTableExporter : IDisposable
    {
        private List<TypeCode> colTypes;
        /// <summary>
        /// The setter stores a copy, so later changes to the caller's list do not affect the
        /// exporter.
        /// </summary>
        public IList<TypeCode> ColumnTypes
        {
            get { return colTypes; }
            set { colTypes = new List<TypeCode>(value); }
        }
        private List<string> colHeaders;
        public IList<string> ColumnHeaders
        {
            get { return colHeaders; }
            set { colHeaders = new List<string>(value); }
        }
        /// <summary>
        /// Holds one entry per column; a null entry means the value's ToString is used.
        /// </summary>
        private List<Func<object, string>> stringConverter;
        public IList<Func<object, string>> StringConverter
        {
            get { return stringConverter; }
            set { stringConverter = new List<Func<object, string>>(value); }
        }
        public bool MakeTypeChecks { get; set; }
        public string FilePath { get; set; }
        public char ColumnSeparator { get; set; }
        public string RowSeparator { get; set; }
        public System.Text.Encoding CharacterEncoding { get; set; }

        private TextWriter outStream;
        /// <summary>
        /// The constructor rejects an empty header list. When type checking is on, there must be
        /// one type code per header. When converters are given, there must be one per header.
        /// </summary>
        public ASCIIDataTableExporter(IList<string> columnHeaders, IList<TypeCode> columnTypeDescription, bool typeCheckEnabled = false, IList< Func<object,string> > stringConverter = null)
        {
            if (columnHeaders.Count == 0)
            {
                throw new ArgumentException("No column headers are given!");
            }
            if (typeCheckEnabled)
            {
                if (columnTypeDescription.Count == 0)
                {
                    throw new ArgumentException("Type checking is requested and no type description is given!");
                }
                else if (columnTypeDescription.Count != columnHeaders.Count)
                {
                    throw new ArgumentException("Type checking is requested and length of type description and header vector is different!");
                }
            }
            // With no converters supplied, the list is filled with one null per header so that
            // ConvertEntryToString can index it for every column.
            if (stringConverter == null || stringConverter.Count == 0)
            {
                this.stringConverter = new List<Func<object, string>>(columnHeaders.Count);
                for (int i = 0; i < columnHeaders.Count; i++)
                {
                    this.stringConverter.Add(null);
                }
            }
            else
            {
                if (stringConverter.Count != columnHeaders.Count)
                {
                    throw new ArgumentException("String converter routines are supplied but the count of given converters is not equal to the length of the header vector!");
                }
                this.stringConverter = new List<Func<object, string>>(stringConverter);
            }
            colHeaders = new List<string>(columnHeaders);
            // The types are stored even when type checking is off, and in that case their count is
            // not checked.
            colTypes = new List<TypeCode>(columnTypeDescription);
            MakeTypeChecks = typeCheckEnabled;
            // Defaults: tab-separated columns, CRLF line ends, UTF-8, and a file name relative to
            // the working directory.
            FilePath = "DataExportFile.csv";
            ColumnSeparator = '\t';
            RowSeparator = "\r\n";
            CharacterEncoding = System.Text.Encoding.UTF8;
            outStream = null;
        }
        /// <summary>
        /// Opens a file for exporting data from a DataManager instance.
        /// </summary>
        public void OpenDataExport()
        {
            // Refuses to overwrite. An existing file at FilePath throws instead of being replaced.
            if (!File.Exists(FilePath))
            {
                outStream = new StreamWriter(FilePath, false, CharacterEncoding);
            }
            else
            {
                throw new InvalidOperationException("File already exists!");
            }
        }
        /// <summary>
        /// Closes an intact opened data export file. 
        /// </summary>
        public void CloseDataExport()
        {
            // Safe to call repeatedly. Resetting to null lets ExportRow detect that the export is
            // closed.
            if (outStream != null)
            {
                outStream.Close();
                outStream = null;
            }
        }
        /// <summary>
        /// Write the column header to the export file.
        /// </summary>
        public void WriteHeader()
        {
            // Requires OpenDataExport to have run first. A separator goes between headers but not
            // after the last one.
            for (int i = 0; i < colHeaders.Count; i++)
            {
                outStream.Write(colHeaders[i]);
                if (i < colHeaders.Count - 1) { outStream.Write(ColumnSeparator); }
            }
            outStream.Write(RowSeparator);
        }
        /// <summary>
        /// Export a row defined by a DataRow object to the export file.
        /// </summary>
        /// <param name="row">Data row to export.</param>
        public void ExportRow(IList< object > row)
        {
            // The size check runs before the open check, so a wrong-length row throws
            // ArgumentException even on a closed export.
            if (row.Count != colHeaders.Count)
            {
                throw new ArgumentException("Row has not the correct predefined size of columns!");
            }
            if (outStream == null)
            {
                throw new InvalidOperationException("Data export is not open!");
            }
            if (MakeTypeChecks)
            {
                for (int i = 0; i < colTypes.Count; i++)
                {
                    // Compares the runtime type's TypeCode. For example, an int value gives Int32,
                    // so a column declared Decimal rejects it.
                    if (Type.GetTypeCode(row.ElementAt(i).GetType()) != colTypes.ElementAt(i))
                    {
                        throw new ArgumentException("Column type of column" + i + " (" + Type.GetTypeCode(row.ElementAt(i).GetType()) + ") of the given row is not equal to the predefined type of the column " + colTypes.ElementAt(i) + ")!");
                    }
                }
            }
            for (int i = 0; i < row.Count; i++)
            {
                // Nulls become "N/A" and skip the converter entirely.
                outStream.Write(row[i] == null ? "N/A" : ConvertEntryToString(row, i));
                if (i < row.Count - 1) { outStream.Write(ColumnSeparator); }
            }
            outStream.Write(RowSeparator);
        }
        private string ConvertEntryToString(IList<object> row, int index)
        {
            string result;
            if (stringConverter[index] == null)
            {
                result = row[index].ToString();
            }
            else
            {
                // The converter receives the raw cell value and its result is written verbatim.
                result = stringConverter[index](row[index]);
            }
            return result;
        }
        #region IDisposable Member

        /// <summary>
        /// Closes the file if it is still open; otherwise does nothing.
        /// </summary>
        public void Dispose()
        {
            if (outStream != null)
            {
                CloseDataExport();
            }
        }

        #endregion
    }
}
