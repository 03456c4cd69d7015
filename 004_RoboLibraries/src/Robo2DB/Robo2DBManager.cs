using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Robo2DB.Roboocyte2DataSetTableAdapters;

namespace Robo2DB
{
    /// <summary>Opens a database file into the DataSet and answers questions about it.</summary>
    public class Robo2DBManager
    {
        readonly TableAdapterManager adapters;
        readonly Roboocyte2DataSet dataSet;

        public Robo2DBManager(TableAdapterManager adapters, Roboocyte2DataSet dataSet)
        {
            this.adapters = adapters;
            this.dataSet = dataSet;
        }

        /// <summary>The file opened by the last InitDatabase; null while no database is open.</summary>
        public static string CurrentDatabase { get; private set; }

        /// <summary>Points the manager's adapters at the file and fills their tables with all its rows.</summary>
        public void InitDatabase(string dbFile)
        {
            foreach (TableAdapter a in adapters.Adapters)
            {
                a.DatabaseFile = dbFile;
                a.Fill(dataSet.Tables[a.TableName]);
            }
            CurrentDatabase = dbFile;
        }

        /// <summary>True, with the stored plate ID, when the loaded Plates table holds the GUID.</summary>
        public bool PlateInDatabase(string plateGuid, out string plateID)
        {
            DataRow row = dataSet.Tables["Plates"].AsEnumerable().FirstOrDefault(r => r.Field<string>("PlateGUID") == plateGuid);
            plateID = row != null ? row.Field<string>("PlateID") : null;
            return row != null;
        }

        /// <summary>The version last recorded in the file's VersionHistory (null if none).</summary>
        public string GetLatestDBVersion(string dbFile)
        {
            using (var c = TableAdapter.Open(dbFile))
                return LatestVersion(c);
        }

        internal static string LatestVersion(SqliteConnection c)
        {
            return TableAdapter.Scalar(c, "SELECT Version FROM VersionHistory ORDER BY rowid DESC LIMIT 1") as string;
        }
    }

    public class DBUpdateResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    /// <summary>Brings a database file's layout to the one of this program version.</summary>
    public class DBVersionUpdater
    {
        MatchCollection steps;

        /// <summary>Registers the update steps: one CREATE TABLE per table of Roboocyte2DataSet.Schema.</summary>
        public void CreateUpdateTableR2V2()
        {
            steps = Roboocyte2DataSet.SchemaTables();
        }

        /// <summary>
        /// Creates the file when it does not exist, creates each table it lacks and records the
        /// version in VersionHistory when it differs from the last one. Failures (e.g. a file
        /// that is not a database) come back with Success false and a message, not as exceptions.
        /// dbMan is not used.
        /// </summary>
        public DBUpdateResult PerformDBUpdate(string dbFile, Robo2DBManager dbMan, string productVersion)
        {
            if (steps == null)
                CreateUpdateTableR2V2();
            try
            {
                using (var c = TableAdapter.Open(dbFile))
                using (var tr = c.BeginTransaction())
                {
                    foreach (Match m in steps)
                        if (Convert.ToInt32(TableAdapter.Scalar(c, "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @p0 COLLATE NOCASE", m.Groups[1].Value)) == 0)
                            TableAdapter.Scalar(c, m.Value);
                    if (Robo2DBManager.LatestVersion(c) != productVersion)
                        TableAdapter.Scalar(c, "INSERT INTO VersionHistory (Version, UpdateDate) VALUES (@p0, @p1)", productVersion, DateTime.Now);
                    tr.Commit();
                }
                return new DBUpdateResult { Success = true, Message = "Database layout is up to date." };
            }
            catch (Exception exc)
            {
                return new DBUpdateResult { Success = false, Message = "Database update failed: " + exc.Message + "\nDatabase: " + dbFile };
            }
        }
    }
}
