/*
 * Base class for the exporters that write a table to a delimited text file. A subclass fills the
 * header and type lists and reports its row count in collectExportData, then builds one row at a
 * time into templateRow in constructRow. ExportData connects the two: it resets the collected
 * state, collects, opens the file (handling a file that already exists), writes the header, drives
 * writeData row by row and always closes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Roboocyte2Plus.ExportingTools
{
  abstract class Roboocyte2PlusExporter
  {
    protected string exportFilePathPrefix = null;
    protected string exportFilePathPostfix = null;
    protected string exportFileExtension = null;

    protected ASCIIDataTableExporter exporter = null;

    protected List<string> exportHeader = null;
    protected List<TypeCode> exportTypes = null;

    protected List<Func<object, string>> exportConverter = null;

    protected List<object> templateRow = null;

    long maximalRowCount = 0;
    /// <summary>
    /// Setting 0 or less stores 0 and clears somethingToExport, and any positive value sets it. The
    /// flag is therefore true only while a positive row count is stored.
    /// </summary>
    protected long maxRowCount { get { return maximalRowCount; } set { if (value <= 0) { maximalRowCount = 0; somethingToExport = false; } else { maximalRowCount = value; somethingToExport = true; } } }
    protected bool somethingToExport { get; set; }

    public string ExportFilePathPrefix 
    { 
      get
      {
        return exportFilePathPrefix;
      }
      // Splits a full path into prefix and extension. For example, "C:\out\run.csv" gives the
      // prefix "C:\out\run" and the extension ".csv", and "C:\out\run" gives the extension ".dat".
      // A null value, or one with no directory part, leaves an empty prefix.
      set
      {
        string ext = Path.GetExtension(value);
        string path = Path.GetDirectoryName(value);

        if ((value != null) && (path != null))
          exportFilePathPrefix = Path.Combine(path, Path.GetFileNameWithoutExtension(value));
        else
          exportFilePathPrefix = string.Empty;

        exportFileExtension = (ext == string.Empty) ? ".dat" : ext;
      }
    }
    public Encoding CharacterEncoding { get; set; }
    public string RowSeparator { get; set; }
    public char ColumnSeparator { get; set; }
    public Boolean TypeChecks { get; set; }
    public Boolean OverwriteExistingFile { get; set; }
    /// <summary>
    /// Returns the live header list, and the private setter ignores any assignment. ExportType
    /// behaves the same way for the type list.
    /// </summary>
    public IList<string> ExportHeader
    {
      get
      {
        return exportHeader;
      }
      private set
      {
      }
    }
    public IList<TypeCode> ExportType
    {
      get
      {
        return exportTypes;
      }
      private set
      {
      }
    }

    /// <summary>
    /// Defaults are UTF-8, CRLF row endings and no type checks. The lists start empty and are
    /// filled by the subclass.
    /// </summary>
    public Roboocyte2PlusExporter(string exportFilePathPrefix,
                                  string exportFilePathPostfix,
                                  string exportFileExtension = ".dat",
                                  bool overweriteExistingFile = false)
    {
      this.exportFilePathPrefix = exportFilePathPrefix;
      this.exportFilePathPostfix = exportFilePathPostfix;
      this.exportFileExtension = exportFileExtension;
      this.exportHeader = new List<string>();
      this.exportTypes = new List<TypeCode>();
      this.exportConverter = new List<Func<object, string>>();
      this.templateRow = new List<object>();
      this.maximalRowCount = 0;

      this.CharacterEncoding = Encoding.UTF8;
      this.RowSeparator = "\r\n";
      this.TypeChecks = false;
      this.somethingToExport = false;

      this.OverwriteExistingFile = overweriteExistingFile;
    }

    protected string ConstructExportPath()
    {
      // Joins the parts without a separator. For example, "Roboocyte2Plus_Export" + "_Traces" +
      // ".dat" gives "Roboocyte2Plus_Export_Traces.dat", a path relative to the working directory
      // unless ExportFilePathPrefix was set.
      string exportPath = this.exportFilePathPrefix + exportFilePathPostfix + exportFileExtension;

      return exportPath;
    }

    /// <summary>
    /// Only raises the count, so the table is as long as its longest column.
    /// </summary>
    protected void setMaximalRowCountIfLarger(long rows)
    {
      if (maxRowCount < rows)
        maxRowCount = rows;
    }

    /// <summary>
    /// Returns true with a message on success, or false with a reason when there is nothing to
    /// export or the user declines to overwrite. Errors other than an existing file propagate to
    /// the caller.
    /// </summary>
    public Tuple<bool, string> ExportData()
    {
      // Must run before the export flag is read and before the exporter is created, because it
      // fills the header and type lists passed in here. A further export from this instance
      // collects them anew.
      exportHeader.Clear();
      exportTypes.Clear();
      maxRowCount = 0;
      this.collectExportData();

      if (somethingToExport == false)
        return Tuple.Create(false, "Nothing to export");

      // The exporter reads the header, type and converter lists that collectExportData has just
      // filled.
      exporter = new ASCIIDataTableExporter(exportHeader, exportTypes, false, exportConverter);

      exporter.FilePath = ConstructExportPath();
      exporter.ColumnSeparator = ColumnSeparator;
      exporter.CharacterEncoding = CharacterEncoding;
      exporter.RowSeparator = RowSeparator;
      exporter.MakeTypeChecks = TypeChecks;

      try
      {
        exporter.OpenDataExport();
      }
      catch (InvalidOperationException ex)
      {
        // Only an existing file is handled here, recognised by its exact message text. Any other
        // InvalidOperationException is rethrown.
        if (ex.Message != "File already exists!")
          throw;

        if (this.OverwriteExistingFile == true)
        {
          File.Delete(exporter.FilePath);
          exporter.OpenDataExport();
        }
        else
        {
          string info = "File " + exporter.FilePath + " already exists. Do you want to overwrite the existing file?";
          DialogResult res = MessageBox.Show(info, "File already exists", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

          if (res == DialogResult.Yes)
          {
            // After a Yes, later exports from this instance overwrite without asking again.
            OverwriteExistingFile = true;
            File.Delete(exporter.FilePath);
            exporter.OpenDataExport();
          }
          else
          {
            return Tuple.Create(false, "No export file created");
          }
        }
      }

      // The finally block closes the file even when writing a row throws.
      try
      {
        exporter.WriteHeader();
        this.writeData(exporter.ExportRow);
      }
      finally
      {
        exporter.CloseDataExport();
      }

      return Tuple.Create(true, "Export successful");
    }

    /// <summary>
    /// Reuses the single templateRow for every row. constructRow fills it, exportNextRow consumes
    /// it, and it is cleared before the next row, so constructRow always starts from an empty list.
    /// </summary>
    protected virtual void writeData(Action<List<object>> exportNextRow)
    {
      for (long row = 0; row < maximalRowCount; row++)
      {
        constructRow(row); 
        exportNextRow(templateRow);
        templateRow.Clear();
      }
    }

    /// <summary>
    /// An implementation must add one header and one type per column, and raise the row count
    /// through setMaximalRowCountIfLarger.
    /// </summary>
    protected abstract void collectExportData();
    /// <summary>
    /// Must add exactly one cell per column, in header order, for every row below the row count.
    /// </summary>
    protected abstract void constructRow(long row);
  }
}
