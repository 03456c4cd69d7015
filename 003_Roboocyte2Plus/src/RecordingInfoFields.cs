/*
 * Holds one recording's settings: identifiers, sample rate, timestamp, correction and
 * leak-subtraction switches, and an optional valve list. Copy produces an independent duplicate
 * whose valve list can be edited without touching the original.
 */
using System;
using System.Collections.Generic;
using RoboPropDll;

namespace Roboocyte2Plus
{
    class RecordingInfoFields
    {
        public int RecordingID;
        public int WellID;
        public int SeriesID;
        public int WellRecordingID;
        public int SampleRate;
        public DateTime Timestamp;
        public bool DefaultROI;
        public bool Enabled;
        public bool BaselineCorrectionOn;
        public bool DriftCorrectionOn;
        public bool LeakSubtractionOn;
        public bool LeakSubtractionEnabled;
        public bool IsLeakMain;
        public int FirstLeakRecordingID;
        public int LeakSweeps;
        public int LeakHoldingVoltage;
        public enLeakType LeakType;
        public List<ValveInfo> ValveInfoList;


        /// <summary>
        /// RecordingID and SeriesID start at -1 rather than 0. The valve list starts null, and
        /// every other field has its type's default.
        /// </summary>
        public RecordingInfoFields()
        {
            ValveInfoList = null;
            RecordingID = -1;
            SeriesID = -1;
        }
        /// <summary>
        /// Copies every field one by one, so any new field must also be added here or copies will
        /// silently lose it. A null valve list stays null. Otherwise the copy gets a new list
        /// holding the same entries, so adding or removing entries on one list does not change the
        /// other.
        /// </summary>
        public RecordingInfoFields Copy()
        {
            RecordingInfoFields fieldsCopy = new RecordingInfoFields();
            fieldsCopy.RecordingID = this.RecordingID;
            fieldsCopy.WellID = this.WellID;
            fieldsCopy.SeriesID = this.SeriesID;
            fieldsCopy.WellRecordingID = this.WellRecordingID;
            fieldsCopy.SampleRate = this.SampleRate;
            fieldsCopy.Timestamp = this.Timestamp;
            fieldsCopy.DefaultROI = this.DefaultROI;
            fieldsCopy.Enabled = this.Enabled;
            fieldsCopy.BaselineCorrectionOn = this.BaselineCorrectionOn;
            fieldsCopy.DriftCorrectionOn = this.DriftCorrectionOn;       
            fieldsCopy.LeakSubtractionOn = this.LeakSubtractionOn;
            fieldsCopy.LeakSubtractionEnabled = this.LeakSubtractionEnabled;
            fieldsCopy.IsLeakMain = this.IsLeakMain;
            fieldsCopy.FirstLeakRecordingID = this.FirstLeakRecordingID;
            fieldsCopy.LeakSweeps = this.LeakSweeps;
            fieldsCopy.LeakHoldingVoltage = this.LeakHoldingVoltage;
            fieldsCopy.LeakType = this.LeakType;
            if (this.ValveInfoList != null)
            {
                fieldsCopy.ValveInfoList = new List<ValveInfo>(this.ValveInfoList);
            }
            return fieldsCopy;
        }
    }
}
