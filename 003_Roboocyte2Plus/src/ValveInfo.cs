using System;

namespace Roboocyte2Plus
{
    /// <summary>
    /// Contains Valve ID and Timestamp of a TraceElement
    /// </summary>
    class ValveInfo
    {
        public int ValveID { get; set; }
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Stores both values unchanged. The public setters allow later reassignment.
        /// </summary>
        public ValveInfo(int valveID, DateTime ts)
        {
            ValveID = valveID;
            Timestamp = ts;
        }
    }
}
