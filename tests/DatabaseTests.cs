/*
 * Exercises Robo2DB against a fresh SQLite file for each test. Open builds the table adapters and
 * a new DataSet, runs the version updater on the file and then loads it through Robo2DBManager.
 * The ds field always holds the tables of the latest Open, and the assertions read from it. The
 * first test checks that updating an absent file creates the whole layout and that opening again
 * changes nothing. The second writes rows with raw SQL through FormHarness.Db and checks that
 * reopening reads them with their column types and parent–child relations.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Robo2DB;
using Robo2DB.Roboocyte2DataSetTableAdapters;
using Xunit;
using static Roboocyte2Plus.Tests.FormHarness;

namespace Roboocyte2Plus.Tests
{
    /// <summary>Robo2DB on SQLite: layout and typed reading.</summary>
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name gives every test instance its own file, and Dispose deletes it
        /// afterwards.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "r2db-" + Guid.NewGuid() + ".accdb");
        /// <summary>
        /// Replaced on every Open, so earlier loads never leak into later assertions.
        /// </summary>
        Roboocyte2DataSet ds;

        public void Dispose() => File.Delete(file);

        /// <summary>Opens the file the way MainForm.InitDatabase does, into a new DataSet.</summary>
        Robo2DBManager Open()
        {
            ds = new Roboocyte2DataSet();
            var tam = new TableAdapterManager
            {
                PlatesTableAdapter = new PlatesTableAdapter(), PlateRecordingsTableAdapter = new PlateRecordingsTableAdapter(),
                CorrectionROIsTableAdapter = new CorrectionROIsTableAdapter(), AnalysisROIsTableAdapter = new AnalysisROIsTableAdapter(),
                ROICompoundsTableAdapter = new ROICompoundsTableAdapter(), AppliedCompoundsTableAdapter = new AppliedCompoundsTableAdapter(),
                SampleInfosTableAdapter = new SampleInfosTableAdapter(), SampleTableAdapter = new SampleTableAdapter(),
                VersionHistoryTableAdapter = new VersionHistoryTableAdapter(),
            };
            var man = new Robo2DBManager(tam, ds);
            var updater = new DBVersionUpdater();
            updater.CreateUpdateTableR2V2();
            // Updating to 2.1.0 is what creates the file and its tables when the file is absent,
            // as the first test shows. A failed update stops the test with the updater's message.
            DBUpdateResult res = updater.PerformDBUpdate(file, man, "2.1.0");
            Assert.True(res.Success, res.Message);
            // InitDatabase runs after the update, so it loads the layout the update wrote.
            man.InitDatabase(file);
            return man;
        }

        [Fact]
        public void EmptyFileGetsLayoutAndReopens()
        {
            Assert.False(File.Exists(file));
            Robo2DBManager man = Open();
            Assert.True(File.Exists(file));
            // The new layout has nine tables, and its only row is the version record.
            Assert.Equal(9, ds.Tables.Count);
            Assert.Equal(1, ds.Tables.Cast<DataTable>().Sum(t => t.Rows.Count));
            Assert.Equal(file, Robo2DBManager.CurrentDatabase);
            // A random GUID is not found; the plate ID out value is discarded.
            Assert.False(man.PlateInDatabase(Guid.NewGuid().ToString(), out _));
            // Reopening keeps the layout and records the version once.
            man = Open();
            // A second update at the same version adds no second VersionHistory row.
            Assert.Single(ds.Tables["VersionHistory"].Rows);
            Assert.Equal("2.1.0", man.GetLatestDBVersion(file));
        }

        [Fact]
        public void RowsAreReadWithTheColumnTypesAndRelations()
        {
            Open();
            string guid = Guid.NewGuid().ToString();
            // Only the columns under test are set, and the rest stay NULL. The values go as
            // parameters, so the provider itself stores the bool, DateTime, int.MinValue and
            // decimal.
            Db(file, "INSERT INTO Plates (PlateID, PlateGUID, PlateFile) VALUES ('P1', @p0, 'P1.rpf')", guid);
            Db(file, "INSERT INTO PlateRecordings (PlateID, PlateGUID, RecordingID, WellID, Enabled, TimestampStart, RelevantVoltage) VALUES ('P1', @p0, 7, 3, @p1, @p2, @p3)",
                guid, true, new DateTime(2020, 5, 6, 7, 8, 9), int.MinValue);
            Db(file, "INSERT INTO CorrectionROIs (PlateID, WellID, RecordingID, BaselineCorrectionOn, BaselineAverage) VALUES ('P1', 3, 7, 0, -12345)");
            Db(file, "INSERT INTO AnalysisROIs (PlateID, WellID, RecordingID, RoiIndex, Area) VALUES ('P1', 3, 7, 0, 1.5)");
            Db(file, "INSERT INTO ROICompounds (PlateID, RecordingID, RoiIndex, Conc1) VALUES ('P1', 7, 0, @p0)", 0.1m);
            // Opening again loads the rows that were written to the file outside the DataSet.
            Robo2DBManager man = Open();

            Assert.True(man.PlateInDatabase(guid, out string plateID));
            Assert.Equal("P1", plateID);
            DataRow rec = ds.PlateRecordings.Rows[0];
            Assert.Equal(7, rec.Field<int>("RecordingID"));
            Assert.True(rec.Field<bool>("Enabled"));
            // int.MinValue comes back unchanged, not turned into a null.
            Assert.Equal(int.MinValue, rec.Field<int>("RelevantVoltage"));
            Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9), rec.Field<DateTime>("TimestampStart"));
            // DataSet lookups by name fall back to a case-insensitive match, so PlateGuid finds
            // the PlateGUID column.
            Assert.Equal(guid, rec.Field<string>("PlateGuid"));
            // Each relation yields exactly one child row for the one recording.
            DataRow corr = Assert.Single(rec.GetChildRows(ds.Relations["PlateRecordingsROIs"]));
            // The integer 0 written into BaselineCorrectionOn reads back as false.
            Assert.False((bool)corr["BaselineCorrectionOn"]);
            Assert.Equal(-12345, (int)corr["BaselineAverage"]);
            DataRow roi = Assert.Single(rec.GetChildRows(ds.Relations["PlateRecordingsAdditionalROIs"]));
            Assert.Equal(1.5, roi.Field<double>("Area"));
            // The compound row hangs under the analysis ROI, one level below the recording.
            DataRow comp = Assert.Single(roi.GetChildRows(ds.Relations["AnalysisROIsROICompounds"]));
            Assert.Equal(0.1m, comp.Field<decimal?>("Conc1"));
            // RoiCompounds reaches ROICompounds by the same case-insensitive lookup. ConcUnit1 was
            // never written, so it reads as null.
            Assert.Null(ds.Tables["RoiCompounds"].Rows[0].Field<string>("ConcUnit1"));
        }
    }
}
