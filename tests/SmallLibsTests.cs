using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RoboTools;
using Roboocyte2Tools.LiquidSetup;
using Xunit;

namespace Roboocyte2Plus.Tests
{
    public class SmallLibsTests
    {
        [Fact]
        public void StoredSampleCursorsSurviveTheRoundTripThroughTime()
        {
            foreach (int rate in new[] { 3000, 44100, 10000 }) {
                for (int samples = 0; samples < 5000; samples += 7) {
                    Assert.Equal(samples, Conv.TimeToSamples(Conv.SamplesToTime(samples, rate), rate));
                }
            }
            Assert.Equal(1000, Conv.SamplesToTime(3, 3000));
            Assert.Equal(100, Conv.GetTick(10000));
        }

        [Fact]
        public void AreasAreRoundedToFourSignificantDigits()
        {
            int nsig;
            Assert.Equal(12350, NumericTools.RoundSignificantDigits(12345.6789, 4, out nsig));
            Assert.Equal(-0.001235, NumericTools.RoundSignificantDigits(-0.00123456, 4, out nsig));
        }

        [Fact]
        public void ConcentrationsFromTheDatabaseConvertToMillimolar()
        {
            ConcentrationUnit mM = ConcentrationUnitUtilities.GetUnitFromName("mM");
            Func<decimal, string, decimal> toMM = (c, unit) =>
                ConcentrationUnitUtilities.GetValueForUnit(Tuple.Create(c, ConcentrationUnitUtilities.GetUnitFromName(unit)), mM);
            Assert.Equal(0.01m, toMM(10m, "µM"));
            Assert.Equal(0.01m, toMM(10m, "uM"));
            Assert.Equal(0.0005m, toMM(500m, "nM"));
            Assert.Equal(2000m, toMM(2m, "M"));
            Assert.Equal(1.5m, toMM(1.5m, "mM"));
        }

        [Fact]
        public void ThePlateChosenFromTheDatabaseIsFoundInThePlateDirectories()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "P2.rpf"), "");
            var ds = new DataSet();
            DataTable plates = ds.Tables.Add("Plates");
            plates.Columns.Add("PlateID");
            plates.Columns.Add("PlateGUID");
            plates.Columns.Add("PlateFile");
            plates.Rows.Add("P1", Guid.NewGuid().ToString(), "P1.rpf");
            plates.Rows.Add("P2", Guid.NewGuid().ToString(), "P2.rpf");
            try {
                foreach (int pick in new[] { 0, 1 }) {
                    var dlg = new RoboGUI.DlgDBPlates(ds, "db", null, "", dir);
                    ListView list = dlg.Controls.OfType<ListView>().Single();
                    Assert.Equal(new[] { "P1", "P2" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                    dlg.Shown += (s, e) => {
                        list.Items[pick].Selected = true;
                        dlg.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    };
                    Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                    Assert.Equal(pick == 0 ? "" : Path.Combine(dir, "P2.rpf"), dlg.SelectedPlate);
                }
            } finally {
                Directory.Delete(dir, true);
            }
        }
    }
}
