using System;

namespace RoboTools
{
    public static class NumericTools
    {
        /// <summary>
        /// Rounds value to digits significant digits, e.g. 12345.6789 to 4 digits gives 12350.
        /// nsig is the number of decimal places left (0 when the rounding falls left of the point).
        /// </summary>
        public static double RoundSignificantDigits(double value, int digits, out int nsig)
        {
            nsig = 0;
            if (value == 0) {
                return value;
            }
            int decimals = digits - 1 - (int)Math.Floor(Math.Log10(Math.Abs(value)));
            if (decimals >= 0) {
                nsig = Math.Min(decimals, 15);
                return Math.Round(value, nsig, MidpointRounding.AwayFromZero);
            }
            double scale = Math.Pow(10, -decimals);
            return Math.Round(value / scale, MidpointRounding.AwayFromZero) * scale;
        }
    }
}
