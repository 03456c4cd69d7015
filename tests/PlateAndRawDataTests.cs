/*
 * Exercises plate-file loading and raw-data reading against files written into a per-test
 * temporary directory. The plate test pairs an ini of known layouts with invalid plate files and
 * expects a refusal tuple, not an exception. The raw-data test builds a binary file with Segment,
 * truncates it, and checks which reads succeed, return null or throw.
 */
using System;
using System.IO;
using Robo2FileIO;
using RoboPropDll;
using Xunit;

namespace Roboocyte2Plus.Tests
{
    public class PlateAndRawDataTests : IDisposable
    {
        /// <summary>
        /// Unique per instance, and xUnit builds a new instance for each test, so tests never share
        /// files; Dispose removes the folder and everything in it.
        /// </summary>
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
        public void AMissingLayoutOrABrokenPlateFileIsRefusedWithAMessage()
        {
            string ini = Write("Plate.ini", "[P96]\nRows=8\nColumns=12\n");
            // Names layout P384, which the ini above does not define; the next file has a
            // malformed GUID and the third is not ini text at all.
            string noLayout = Write("a.rpf", "[Plate]\nGUID=" + Guid.NewGuid() + "\nPlateID=P\nLayout=P384\n");
            string broken = Write("b.rpf", "[Plate]\nGUID=not-a-guid\nPlateID=P\nLayout=P96\n");
            string garbage = Write("c.rpf", "\u0001\u0002 no ini = [ at all\n]]]\n");
            foreach (string rpf in new[] { noLayout, broken, garbage }) {
                var result = new PlateSettings().LoadForRoboocyte2(rpf, ini);
                Assert.False(result.Item1);
                Assert.NotEmpty(result.Item2);
            }
        }

        /// <summary>
        /// Record layout is recording number, channel id, 64-bit timestamp, a fixed 100, sample
        /// count, then each sample as a 32-bit int.
        /// </summary>
        private static void Segment(BinaryWriter w, int rec, int ch, long ts, params int[] samples)
        {
            w.Write(rec); w.Write(ch); w.Write(ts); w.Write(100); w.Write(samples.Length);
            foreach (int s in samples) w.Write(s);
        }

        [Fact]
        public void AMissingForeignOrTruncatedRawDataFileThrowsAndAMissingRecordingIsNull()
        {
            var r = new RawDataReader();
            Assert.Throws<FileNotFoundException>(() => r.Open(Path.Combine(dir, "none.xrd")));
            Assert.Throws<ExcFileIO>(() => r.Open(Write("b.xrd", "[Plate]\n")));
            string path = Path.Combine(dir, "a.xrd");
            using (var w = new BinaryWriter(File.Create(path))) {
                w.Write("XRD1".ToCharArray());
                Segment(w, 1, PropAmplifier.CHID_IC, 0, 1, 2);
                Segment(w, 2, PropAmplifier.CHID_IC, 0, 1, 2, 3, 4);
            }
            using (var f = new FileStream(path, FileMode.Open)) {
                // Cuts 6 of the 16 sample bytes from the second segment, so the first segment
                // stays whole and the second ends early.
                f.SetLength(f.Length - 6);
            }
            r.Open(path);
            // A recording the file lacks reads as null; the program then takes the next segment on the channel.
            Assert.Null(r.ReadRecording(3, PropAmplifier.CHID_IC));
            Assert.Equal(new[] { 1, 2 }, r.ReadRecording(1, PropAmplifier.CHID_IC).Data);
            Assert.Throws<EndOfStreamException>(() => r.ReadNextDataSegment(PropAmplifier.CHID_IC));
            r.Close();
        }
    }
}
