namespace Roboocyte2Plus
{
    using System;

    /// <summary>
    /// encapsulates the fields in an entry of the RecordingSamples table to be used for defining a new filter
    /// </summary>
    public class InjectionInfoHelper
    {
        public string PlateID { get; set; }

        public string PlateGuid { get; set; }

        public int RecordingID { get; set; }

        public int WellID { get; set; }

        public int SampleID { get; set; }

        public string UserID { get; set; }

        public string SampleName { get; set; }

        public double InjectVolume { get; set; }

        public DateTime InjectionDate { get; set; }
    }
}
