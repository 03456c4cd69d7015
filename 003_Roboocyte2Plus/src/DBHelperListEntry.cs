/*
 * Plain data records that carry one recording's fields as read from the database. The base class
 * holds the fields every list shares, and its subclasses add fields for results, settings, liquid
 * handling and injections. The base constructor creates an empty AllRoiFields, and every subclass
 * constructor runs it implicitly, so each entry starts with a non-null AnalysisRoiFields. An
 * InjectionInfoListEntry can be filled from an InfoListEntry through CopyInfoListEntry, which
 * carries over the base fields and leaves its own sample properties as they were.
 */
using PropRobo2Analyzer;
using RoboPropDll;
using System;
using System.Linq;

namespace Roboocyte2Plus
{
    /// <summary>
    /// Contains data fields copied from a recording (i.e. db query results)
    /// </summary>
    class DBHelperListEntry
    {
        public string PlateID;
        public string PlateGuid;
        public int RecordingID;
        public int WellID;
        public int WellRecordingID;
        public int Series; // well number
        public int SampleRate;
        public DateTime RecordingTimestampStart;
        /// <summary>
        /// This is a public field, so it can be replaced after construction, even with null, and
        /// CopyInfoListEntry calls Copy() on the source's value without checking it.
        /// </summary>
        public AllRoiFields AnalysisRoiFields;
        public bool BaselineCorrectionOn;
        public bool DriftCorrectionOn;
        public bool LeakSubtractionOn;
        public bool LeakSubtractionEnabled;
        public string RecordingType;
        public string RecordingTag;
        public string RecordingMode;
        public int FirstLeakRecordingID;
        // we copy the info about the first leak such that we can do leak subtraction on the fly
        public int LeakHoldingVoltage;
        public int LeakSweeps;
        public enLeakType LeakType;
        public bool IsIVCurve;
        public int IVCurveID;
        public int IVRecordingIndex;
        public string IVProtocolName;
        public int Voltage;
        public int Minimum;
        public int Maximum;
        public int Average;
        public double Area;
        public bool Enabled;

        /// <summary>
        /// None of the subclass constructors names a base call, so this body runs before each of
        /// them and AnalysisRoiFields is set before any subclass code sees the entry.
        /// </summary>
        public DBHelperListEntry()
        {
            AnalysisRoiFields = new AllRoiFields();
        }
    }

    class ResultListEntry : DBHelperListEntry
    {
        public int PosMinimum;
        public int PosMaximum;

        public ResultListEntry()
        {
        }
    }

    class SettingsListEntry : DBHelperListEntry
    {
        public int ClampVoltage;
        public int BaselineAverage;

        public SettingsListEntry()
        {
        }
    }

    class InfoListEntry : DBHelperListEntry
    {

        public InfoListEntry()
        {
        }
    }

    /// <summary>
    /// Holds up to five compound slots, each made of a name, a concentration and a unit, numbered 1
    /// to 5.
    /// </summary>
    class LiquidListEntry : DBHelperListEntry
    {
        public int RoiIndex;
        public int Valve;
        public string GilsonRackName;
        public int GilsonSlot;
        public int GilsonTube;
        public DateTime ValveTimestamp;
        public string BufferName;
        public string Compound1;
        /// <summary>
        /// A null ConcN means no concentration was given for that slot, which differs from a
        /// concentration of zero.
        /// </summary>
        public decimal? Conc1;
        public string ConcUnit1;
        public string Compound2;
        public decimal? Conc2;
        public string ConcUnit2;
        public string Compound3;
        public decimal? Conc3;
        public string ConcUnit3;
        public string Compound4;
        public decimal? Conc4;
        public string ConcUnit4;
        public string Compound5;
        public decimal? Conc5;
        public string ConcUnit5;

        public LiquidListEntry()
        {
        }
    }

    /// <summary>
    /// Holds four numbered sample groups, each with an ID, a name, an injection volume and a date;
    /// CopyInfoListEntry does not touch any of these groups.
    /// </summary>
    class InjectionInfoListEntry : DBHelperListEntry
    {

        /// <summary>
        /// This int SampleID is separate from the string SampleID1 to SampleID4 of the numbered
        /// groups.
        /// </summary>
        public int SampleID { get; set; }

        public string SampleID1 { get; set; }
        public string SampleName1 { get; set; }
        public double InjVolume1 { get; set; }
        /// <summary>
        /// DateTime is a value type, so an InjDate that is never set reads as DateTime.MinValue
        /// rather than null, and the same holds for each group.
        /// </summary>
        public DateTime InjDate1 { get; set; }

        public string SampleID2 { get; set; }
        public string SampleName2 { get; set; }
        public double InjVolume2 { get; set; }
        public DateTime InjDate2 { get; set; }

        public string SampleID3 { get; set; }
        public string SampleName3 { get; set; }
        public double InjVolume3 { get; set; }
        public DateTime InjDate3 { get; set; }

        public string SampleID4 { get; set; }
        public string SampleName4 { get; set; }
        public double InjVolume4 { get; set; }
        public DateTime InjDate4 { get; set; }

        /// <summary>
        /// Copies an InfoListEntry object into this InjectionInfoListEntry object. Used primarily 
        /// when selecting a recording from the GUI, such that we already have the info (because of 
        /// previously building a flat list of it) about this recording, but it may not be the currently 
        /// active obX/well #
        /// </summary>
        /// <param name="infoListEntry">the InfoListEntry object containing the data to copy</param>
        public void CopyInfoListEntry(InfoListEntry infoListEntry)
        {
            // Each field declared in DBHelperListEntry is assigned here by hand, so a field added
            // to the base class must also be added here, or entries filled this way keep its
            // default value.
            PlateID = infoListEntry.PlateID;
            PlateGuid = infoListEntry.PlateGuid;
            RecordingID = infoListEntry.RecordingID;
            WellID = infoListEntry.WellID;
            WellRecordingID = infoListEntry.WellRecordingID;
            Series = infoListEntry.Series;
            SampleRate = infoListEntry.SampleRate;
            RecordingTimestampStart = infoListEntry.RecordingTimestampStart;
            BaselineCorrectionOn = infoListEntry.BaselineCorrectionOn;
            DriftCorrectionOn = infoListEntry.DriftCorrectionOn;
            LeakSubtractionOn = infoListEntry.LeakSubtractionOn;
            LeakSubtractionEnabled = infoListEntry.LeakSubtractionEnabled;
            RecordingType = infoListEntry.RecordingType;
            RecordingTag = infoListEntry.RecordingTag;
            RecordingMode = infoListEntry.RecordingMode;
            FirstLeakRecordingID = infoListEntry.FirstLeakRecordingID;
            LeakHoldingVoltage = infoListEntry.LeakHoldingVoltage;
            LeakSweeps = infoListEntry.LeakSweeps;
            LeakType = infoListEntry.LeakType;
            IsIVCurve = infoListEntry.IsIVCurve;
            IVCurveID = infoListEntry.IVCurveID;
            IVRecordingIndex = infoListEntry.IVRecordingIndex;
            IVProtocolName = infoListEntry.IVProtocolName;
            Voltage = infoListEntry.Voltage;
            Minimum = infoListEntry.Minimum;
            Maximum = infoListEntry.Maximum;
            Average = infoListEntry.Average;
            Area = infoListEntry.Area;
            Enabled = infoListEntry.Enabled;

            // This is the only member not assigned straight across: it takes the result of the
            // source's Copy(), and it throws a NullReferenceException if the source's
            // AnalysisRoiFields was set to null.
            AnalysisRoiFields = infoListEntry.AnalysisRoiFields.Copy();
        }

    }

}
