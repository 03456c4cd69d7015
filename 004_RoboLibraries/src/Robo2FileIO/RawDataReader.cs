using System;
using System.Collections.Generic;
using System.IO;

namespace Robo2FileIO
{
    /// <summary>
    /// The raw data file (*.xrd), little-endian: the 4 ASCII bytes "XRD1", then segments of
    /// int32 recording ID, int32 channel ID, int64 time stamp, int32 µs per sample, int32 sample count, int32 samples.
    /// </summary>
    public static class RawDataIO
    {
        public const string RawDataFileExtension = "xrd";
        public const string Magic = "XRD1";
    }

    /// <summary>Thrown for a file that is not a plate or raw data file.</summary>
    public class ExcFileIO : Exception
    {
        public ExcFileIO(string message) : base(message) { }
    }

    /// <summary>The trace of one recording on one channel.</summary>
    public class RawDataSegment
    {
        public long TimeStamp;
        /// <summary>Raw samples: current in 1e-4 nA or voltage in 1e-4 mV.</summary>
        public List<int> Data;
        /// <summary>µs per sample.</summary>
        public int Tick;
    }

    /// <summary>Reads segments of one open raw data file by recording ID and channel.</summary>
    public class RawDataReader
    {
        private BinaryReader reader;
        // Recording ID, channel ID and start offset of each segment, in file order.
        private readonly List<Tuple<int, int, long>> segments = new List<Tuple<int, int, long>>();
        private int next;

        public bool FileOpen { get { return reader != null; } }

        /// <summary>Opens the file and indexes its segments; a segment cut short throws EndOfStreamException when it is read.</summary>
        public void Open(string path)
        {
            Close();
            var r = new BinaryReader(File.OpenRead(path));
            if (new string(r.ReadChars(4)) != RawDataIO.Magic) {
                r.Close();
                throw new ExcFileIO("Not a raw data file: " + path);
            }
            long len = r.BaseStream.Length;
            while (r.BaseStream.Position + 24 <= len) {
                long pos = r.BaseStream.Position;
                int rec = r.ReadInt32(), ch = r.ReadInt32();
                r.BaseStream.Seek(12, SeekOrigin.Current);
                segments.Add(Tuple.Create(rec, ch, pos));
                r.BaseStream.Seek(4L * r.ReadInt32(), SeekOrigin.Current);
            }
            reader = r;
        }

        public void Close()
        {
            if (reader != null) {
                reader.Close();
            }
            reader = null;
            segments.Clear();
            next = 0;
        }

        /// <summary>The whole trace of a recording on a channel, or null when the file has none.</summary>
        public RawDataSegment ReadRecording(int recordingID, int channelID)
        {
            int i = segments.FindIndex(s => s.Item1 == recordingID && s.Item2 == channelID);
            return i < 0 ? null : Read(i);
        }

        /// <summary>The next segment on the channel after the last one read, or null.</summary>
        public RawDataSegment ReadNextDataSegment(int channelID)
        {
            int i = segments.FindIndex(next, s => s.Item2 == channelID);
            return i < 0 ? null : Read(i);
        }

        private RawDataSegment Read(int i)
        {
            next = i + 1;
            reader.BaseStream.Position = segments[i].Item3 + 8;
            var seg = new RawDataSegment { TimeStamp = reader.ReadInt64(), Tick = reader.ReadInt32() };
            int n = reader.ReadInt32();
            seg.Data = new List<int>(n);
            for (int k = 0; k < n; k++) {
                seg.Data.Add(reader.ReadInt32());
            }
            return seg;
        }
    }
}
