using System;
using System.IO;
using Robo2FileIO;
using RoboPropDll;
using Xunit;

namespace Roboocyte2Plus.Tests
{
    public class PlateAndRawDataTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "plt" + Guid.NewGuid().ToString("N"));

        public PlateAndRawDataTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        private string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void APlateFileGivesItsGuidIdAndWellNamesFromPlateIni()
        {
            var guid = Guid.NewGuid();
            string ini = Write("Plate.ini", "[Other]\nRows=1\nColumns=1\n[P96]\nRows=8\nColumns=12\n");
            string rpf = Write("a.rpf", "[Plate]\nGUID=" + guid + "\nPlateID=Plate 7\nLayout=P96\n");
            var ps = new PlateSettings();
            Assert.True(ps.LoadForRoboocyte2(rpf, ini).Item1);
            Assert.Equal(guid, ps.PlateInfo.guid);
            Assert.Equal("Plate 7", ps.PlateInfo.PlateID);
            Assert.False(ps.IsRoboInjectFile);
            Assert.Equal("C", ps.Config.GetRowNameFromRowIndex(2));
            Assert.Equal("A1", ps.Config.GetWellNameFromIndex(0));
            Assert.Equal("B12", ps.Config.GetWellNameFromIndex(23));
        }

        [Fact]
        public void AMissingLayoutOrABrokenPlateFileIsRefusedWithAMessage()
        {
            string ini = Write("Plate.ini", "[P96]\nRows=8\nColumns=12\n");
            string noLayout = Write("a.rpf", "[Plate]\nGUID=" + Guid.NewGuid() + "\nPlateID=P\nLayout=P384\n");
            string broken = Write("b.rpf", "[Plate]\nGUID=not-a-guid\nPlateID=P\nLayout=P96\n");
            string garbage = Write("c.rpf", "\u0001\u0002 no ini = [ at all\n]]]\n");
            foreach (string rpf in new[] { noLayout, broken, garbage }) {
                var result = new PlateSettings().LoadForRoboocyte2(rpf, ini);
                Assert.False(result.Item1);
                Assert.NotEmpty(result.Item2);
            }
        }

        private static void Segment(BinaryWriter w, int rec, int ch, long ts, params int[] samples)
        {
            w.Write(rec); w.Write(ch); w.Write(ts); w.Write(100); w.Write(samples.Length);
            foreach (int s in samples) w.Write(s);
        }

        [Fact]
        public void ARawDataFileGivesEachRecordingsTracesById()
        {
            string path = Path.Combine(dir, "a.xrd");
            using (var w = new BinaryWriter(File.Create(path))) {
                w.Write("XRD1".ToCharArray());
                Segment(w, 5, PropAmplifier.CHID_IC, 1000, -10, -20, -30);
                Segment(w, 5, PropAmplifier.CHID_UV, 1000, -600000, -600000, -600000);
                Segment(w, 6, PropAmplifier.CHID_IC, 2000, 7, 8);
                Segment(w, 6, PropAmplifier.CHID_UV, 2000, 1, 2);
            }
            var r = new RawDataReader();
            r.Close();
            r.Open(path);
            Assert.True(r.FileOpen);
            var uv6 = r.ReadRecording(6, PropAmplifier.CHID_UV);
            Assert.Equal(new[] { 1, 2 }, uv6.Data);
            Assert.Equal(2000, uv6.TimeStamp);
            Assert.Equal(100, uv6.Tick);
            Assert.Equal(new[] { -10, -20, -30 }, r.ReadRecording(5, PropAmplifier.CHID_IC).Data);
            Assert.Equal(new[] { -600000, -600000, -600000 }, r.ReadRecording(5, PropAmplifier.CHID_UV).Data);
            Assert.Null(r.ReadRecording(4, PropAmplifier.CHID_IC));
            Assert.Equal(2000, r.ReadNextDataSegment(PropAmplifier.CHID_IC).TimeStamp);
            r.Close();
            Assert.False(r.FileOpen);
        }

        [Fact]
        public void AMissingForeignOrTruncatedRawDataFileThrows()
        {
            var r = new RawDataReader();
            Assert.Throws<FileNotFoundException>(() => r.Open(Path.Combine(dir, "none.xrd")));
            Assert.Throws<ExcFileIO>(() => r.Open(Write("b.xrd", "[Plate]\n")));
            string path = Path.Combine(dir, "a.xrd");
            using (var w = new BinaryWriter(File.Create(path))) {
                w.Write("XRD1".ToCharArray());
                Segment(w, 1, PropAmplifier.CHID_IC, 0, 1, 2, 3, 4);
            }
            using (var f = new FileStream(path, FileMode.Open)) {
                f.SetLength(f.Length - 6);
            }
            r.Open(path);
            Assert.Throws<EndOfStreamException>(() => r.ReadRecording(1, PropAmplifier.CHID_IC));
            r.Close();
        }
    }
}
