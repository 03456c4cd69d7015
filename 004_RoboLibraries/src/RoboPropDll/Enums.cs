namespace RoboPropDll
{
    /// <summary>Kind of a recording. The DB stores the name in PlateRecordings.RecordingTypeString and the value in RecordingType.</summary>
    public enum enRecordingType { none = 0, iv = 1, iNull = 2, Std = 3, Leak = 4, Stim = 5, LeakStim = 6 }

    /// <summary>Leak protocol, stored as int in PlateRecordings.LeakType.</summary>
    public enum enLeakType { none = 0, PN = 1 }

    /// <summary>How the leak sweeps before a LeakStim recording are subtracted from it.</summary>
    public class LeakSubtractionInfo
    {
        /// <summary>Holding voltage in mV.</summary>
        public int HoldingVoltage;
        /// <summary>Number of leak-sweep recordings.</summary>
        public int LeakSweeps;
        public enLeakType Type;
    }

    /// <summary>Channel IDs of the raw data file.</summary>
    public static class PropAmplifier
    {
        /// <summary>Current channel (samples in 1e-4 nA).</summary>
        public const int CHID_IC = 1;
        /// <summary>Voltage channel (samples in 1e-4 mV).</summary>
        public const int CHID_UV = 2;
    }

    public static class LiquidHandlingInfos
    {
        /// <summary>Valves are stored 0-based and shown 1-based.</summary>
        public const int VALVE_OFF_BY_ONE = 1;
    }
}
