/*
 * Turns integer or floating-point values into display strings by dividing by 10000, with rounding
 * that depends on the value's magnitude.
 */
using System;
using RoboTools;
using Robo2FileIO;

namespace Roboocyte2Plus
{
  static class YValueUnitHandler
  {
    /// <summary>
    /// Magnitudes below this threshold count as zero when choosing decimals.
    /// </summary>
    public const decimal MinimalResolution = 0.00000000000000000000000010m;

    public static string GetDisplayString(int value)
    {
      // Integer division truncates toward zero, so 25999 gives "2" and -15000 gives "-1".
      return (value / 10000).ToString();
    }
    public static string GetDisplayStringAsDecimal(int value)
    {
      return ((decimal)value / 10000.0m).ToString();
    }

    public static string GetDisplayStringAsDecimal(double value)
    {
      // The decimal cast throws OverflowException for NaN, infinity or values outside the decimal
      // range. For example, 12345.6 becomes 1.23456, which rounds to 4 decimals and gives
      // "1.2346".
      decimal d = (decimal)value / 10000.0m;

      // determine number of meaningful decimals
      int n = DetermineMeaningfullDecimals(d);

      d = Decimal.Round(d, n);

      return d.ToString();
    }
    public static int DetermineMeaningfullDecimals(decimal value)
    {
      decimal v = Math.Abs(value);

      // Values that count as zero get 1 decimal.
      if (v < MinimalResolution)
        return 1;

      // Values of magnitude 1 or more keep 4 decimals.
      if (v >= 1)
        return 4;

      // Keeps about six significant digits below 1: 0.00123 has floor(log10) = -3, and -3 - 6 =
      // -9, so nine decimals. Decimal.Round takes at most 28.
      int meaningfulDecimalPart = (int)Math.Floor(Math.Log10((double)v));
      meaningfulDecimalPart -= 6;
      return Math.Min(Math.Abs(meaningfulDecimalPart), 28);
    }
  }
}
