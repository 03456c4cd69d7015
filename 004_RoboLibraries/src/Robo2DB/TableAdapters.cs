using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;

namespace Robo2DB.Roboocyte2DataSetTableAdapters
{
    /// <summary>
    /// Reads one table of the database file into a DataTable and writes modified rows back by
    /// their key. Robo2DBManager.InitDatabase sets the file and fills.
    /// </summary>
    public class TableAdapter
    {
        internal readonly string TableName;
        readonly string[] keys;

        protected TableAdapter(string tableName, params string[] keys)
        {
            TableName = tableName;
            this.keys = keys;
        }

        public bool ClearBeforeFill { get; set; } = true;

        /// <summary>Path of the SQLite database file.</summary>
        public string DatabaseFile { get; set; }

        /// <summary>Opens a file, creating an empty database when it does not exist.</summary>
        internal static SqliteConnection Open(string file)
        {
            var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString());
            c.Open();
            return c;
        }

        /// <summary>Runs one statement with the values as parameters @p0, @p1, … and returns the first value.</summary>
        internal static object Scalar(SqliteConnection c, string sql, params object[] values)
        {
            using (var cmd = new SqliteCommand(sql, c))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Adds the file's rows to the table, converting SQLite's Int64/Double/String values into
        /// the columns' types. Returns the number of rows read.
        /// </summary>
        public int Fill(DataTable table)
        {
            if (ClearBeforeFill)
                table.Clear();
            var cols = table.Columns.Cast<DataColumn>().ToArray();
            using (var c = Open(DatabaseFile))
            using (var cmd = new SqliteCommand("SELECT " + string.Join(", ", cols.Select(col => col.ColumnName)) + " FROM " + TableName, c))
            using (var r = cmd.ExecuteReader())
            {
                int n = 0;
                var values = new object[cols.Length];
                table.BeginLoadData();
                for (; r.Read(); n++)
                {
                    for (int i = 0; i < cols.Length; i++)
                    {
                        // GetValue gives a REAL column as Single; GetDouble keeps the stored value.
                        object v = cols[i].DataType == typeof(double) && !r.IsDBNull(i) ? r.GetDouble(i) : r.GetValue(i);
                        values[i] = v is DBNull || v.GetType() == cols[i].DataType ? v : Convert.ChangeType(v, cols[i].DataType, CultureInfo.InvariantCulture);
                    }
                    table.LoadDataRow(values, true);
                }
                table.EndLoadData();
                return n;
            }
        }

        /// <summary>
        /// Writes the modified rows back with one parameterised UPDATE per row, found by the key
        /// columns' original values, and accepts them. An unchanged table does not open the file.
        /// </summary>
        public int Update(DataTable table)
        {
            DataRow[] rows = table.Select(null, null, DataViewRowState.ModifiedCurrent);
            if (rows.Length == 0)
                return 0;
            var cols = table.Columns.Cast<DataColumn>().Where(col => !keys.Contains(col.ColumnName)).ToArray();
            string sql = "UPDATE " + TableName + " SET " + string.Join(", ", cols.Select((col, i) => col.ColumnName + " = @v" + i))
                + " WHERE " + string.Join(" AND ", keys.Select((k, i) => k + " = @k" + i));
            using (var c = Open(DatabaseFile))
            using (var tr = c.BeginTransaction())
            using (var cmd = new SqliteCommand(sql, c, tr))
            {
                foreach (DataRow row in rows)
                {
                    cmd.Parameters.Clear();
                    for (int i = 0; i < cols.Length; i++)
                        cmd.Parameters.AddWithValue("@v" + i, row[cols[i]]);
                    for (int i = 0; i < keys.Length; i++)
                        cmd.Parameters.AddWithValue("@k" + i, row[keys[i], DataRowVersion.Original]);
                    cmd.ExecuteNonQuery();
                }
                tr.Commit();
            }
            foreach (DataRow row in rows)
                row.AcceptChanges();
            return rows.Length;
        }
    }

    public class PlatesTableAdapter : TableAdapter { public PlatesTableAdapter() : base("Plates", "PlateGUID") { } }
    public class PlateRecordingsTableAdapter : TableAdapter { public PlateRecordingsTableAdapter() : base("PlateRecordings", "PlateID", "WellID", "RecordingID") { } }
    public class CorrectionROIsTableAdapter : TableAdapter { public CorrectionROIsTableAdapter() : base("CorrectionROIs", "PlateID", "WellID", "RecordingID") { } }
    public class AnalysisROIsTableAdapter : TableAdapter { public AnalysisROIsTableAdapter() : base("AnalysisROIs", "PlateID", "WellID", "RecordingID", "RoiIndex") { } }
    public class ROICompoundsTableAdapter : TableAdapter { public ROICompoundsTableAdapter() : base("ROICompounds") { } }
    public class AppliedCompoundsTableAdapter : TableAdapter { public AppliedCompoundsTableAdapter() : base("AppliedCompounds") { } }
    public class SampleInfosTableAdapter : TableAdapter { public SampleInfosTableAdapter() : base("SampleInfos") { } }
    public class SampleTableAdapter : TableAdapter { public SampleTableAdapter() : base("Sample") { } }
    public class VersionHistoryTableAdapter : TableAdapter { public VersionHistoryTableAdapter() : base("VersionHistory") { } }

    /// <summary>Holds one adapter per table; Robo2DBManager fills through the ones set.</summary>
    public class TableAdapterManager
    {
        public enum UpdateOrderOption { InsertUpdateDelete, UpdateInsertDelete }

        public UpdateOrderOption UpdateOrder { get; set; }
        public bool BackupDataSetBeforeUpdate { get; set; }
        public PlatesTableAdapter PlatesTableAdapter { get; set; }
        public PlateRecordingsTableAdapter PlateRecordingsTableAdapter { get; set; }
        public CorrectionROIsTableAdapter CorrectionROIsTableAdapter { get; set; }
        public AnalysisROIsTableAdapter AnalysisROIsTableAdapter { get; set; }
        public ROICompoundsTableAdapter ROICompoundsTableAdapter { get; set; }
        public AppliedCompoundsTableAdapter AppliedCompoundsTableAdapter { get; set; }
        public SampleInfosTableAdapter SampleInfosTableAdapter { get; set; }
        public SampleTableAdapter SampleTableAdapter { get; set; }
        public VersionHistoryTableAdapter VersionHistoryTableAdapter { get; set; }
        // Tables of the original file that this program never reads; always null.
        public TableAdapter ResultsTableAdapter { get; set; }
        public TableAdapter ValveLogTableAdapter { get; set; }
        public TableAdapter WellInfosTableAdapter { get; set; }
        public TableAdapter WellsTableAdapter { get; set; }

        internal IEnumerable<TableAdapter> Adapters => new TableAdapter[] { PlatesTableAdapter, PlateRecordingsTableAdapter,
            CorrectionROIsTableAdapter, AnalysisROIsTableAdapter, ROICompoundsTableAdapter, AppliedCompoundsTableAdapter,
            SampleInfosTableAdapter, SampleTableAdapter, VersionHistoryTableAdapter }.Where(a => a != null);
    }
}
