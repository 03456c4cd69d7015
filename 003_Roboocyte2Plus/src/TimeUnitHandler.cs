/*
 * Converts between microsecond values and a display unit chosen by CurrentFactor, which holds
 * microseconds per unit: 1000 for ms, 1000000 for s, 60000000 for min. GetFactorFromUnitString
 * maps a unit name to its factor. The other methods use the factor to name the unit, format a
 * microsecond value for display, or convert whole values in either direction. Any other factor
 * falls back to ms naming, an empty display string or zero.
 */
using System;
using System.Globalization;

namespace Roboocyte2Plus
{
    public class TimeUnitHandler
    {
        public int CurrentFactor { get; set; }
        public TimeUnitHandler(int factor) { CurrentFactor = factor; }
        /// <summary>
        /// returns the time factor corresponding to the given string unit
        /// </summary>
        /// <param name="uString"></param>
        /// <returns></returns>
        public static int GetFactorFromUnitString(string uString)
        {
            // An unrecognised name gives 0, which makes GetValueInMuSec and GetValueFromMuSec
            // return 0.
            int ret = 0;
            switch (uString)
            {
                case "ms": ret = 1000; break;
                case "s": ret = 1000000; break;
                case "min": ret = 60000000; break;
                default: break;
            }
            return ret;
        }
        /// <summary>
        /// returns the current unit
        /// </summary>
        /// <returns></returns>
        public EnDisplayTimeUnits GetCurrentUnit()
        {
            // There is no minutes case, so a factor of 60000000 reports ms here.
            if (CurrentFactor == 1000) return EnDisplayTimeUnits.ms;
            else if(CurrentFactor == 1000000) return EnDisplayTimeUnits.s;
            return EnDisplayTimeUnits.ms;
        }
        /// <summary>
        /// returns the current unit as string 
        /// </summary>
        /// <returns></returns>
        public string GetDisplayUnitString()
        {
            if (CurrentFactor == 1000) return "ms";
            else if (CurrentFactor == 1000000) return "s";
            else if (CurrentFactor == 60000000) return "min";
            else return "ms";
        }
        public string GetDisplayStringMuSec(Int64 valueInMuSec)
        {
            // Uses a copy of the current culture's number format with grouping removed, so the ms
            // output has no thousands separators.
            NumberFormatInfo nfi = new CultureInfo(CultureInfo.CurrentCulture.Name, false).NumberFormat;
            nfi.NumberGroupSeparator = "";

            if (CurrentFactor == 1000)
            {
                double result = (double)valueInMuSec / (double)1000;
                // N0 rounds to whole milliseconds; for example, 123456789 µs becomes 123456.789
                // and displays as "123457".
                return result.ToString("N0", nfi);
            }
            else if (CurrentFactor == 1000000)
            {
                // Unlike the ms branch, this uses the current culture unchanged, so group
                // separators can appear. For example, 1234567890 µs becomes "1,234.568" under a
                // culture with comma grouping.
                return ((double)valueInMuSec / 1000000.0).ToString("N3");
            }
            else if (CurrentFactor == 60000000)
            {
                // Truncates to whole seconds, then formats as minutes:seconds; for example,
                // 125400000 µs becomes 125 s and displays as "2:05".
                int seconds = (int)(valueInMuSec / 1000000);
                string retString = String.Format("{0}:{1}", (seconds / 60), (seconds % 60).ToString("D02"));
                return retString;
            }
            return "";
        }
        public Int64 GetValueFromMuSec(Int64 valueInMuSec)
        {
         
            if (CurrentFactor == 1000)
            {
                // Integer division truncates, so 1999 µs gives 1.
                return valueInMuSec / (Int64) 1000 ;
            }
            else if (CurrentFactor == 1000000)
            {
                return valueInMuSec / (Int64) 1000000 ;
            }
            else if (CurrentFactor == 60000000)
            {
                return valueInMuSec / (Int64) 60000000 ;
            }
            return (Int64) 0 ;
        }
        /// <summary>
        /// Multiplies by the factor for the current unit; for example, 3 with factor 1000000 gives
        /// 3000000 µs.
        /// </summary>
        public Int64 GetValueInMuSec(Int64 value)
        {
            if (CurrentFactor == 1000)
            {
                return value * (Int64) 1000;
            }
            else if (CurrentFactor == 1000000)
            {
                return value * (Int64) 1000000;
            }
            else if (CurrentFactor == 60000000)
            {
                return value * (Int64) 60000000;
            }
            return (Int64) 0;
        }
    }
}
