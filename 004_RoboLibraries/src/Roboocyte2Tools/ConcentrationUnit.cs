using System;

namespace Roboocyte2Tools.LiquidSetup
{
    /// <summary>Concentration units; the value is the power of ten of one mol/l in that unit.</summary>
    public enum ConcentrationUnit
    {
        M = 0,
        mM = 3,
        uM = 6,
        nM = 9
    }

    public static class ConcentrationUnitUtilities
    {
        /// <summary>The unit of a name as the database holds it: M, mM, µM or uM, nM.</summary>
        public static ConcentrationUnit GetUnitFromName(string name)
        {
            switch (name) {
                case "M": return ConcentrationUnit.M;
                case "mM": return ConcentrationUnit.mM;
                case "µM":
                case "uM": return ConcentrationUnit.uM;
                case "nM": return ConcentrationUnit.nM;
                default: throw new ArgumentException("Unknown concentration unit: " + name);
            }
        }

        /// <summary>The concentration in the target unit, e.g. 10 µM gives 0.01 mM.</summary>
        public static decimal GetValueForUnit(Tuple<decimal, ConcentrationUnit> value, ConcentrationUnit target)
        {
            return value.Item1 * (decimal)Math.Pow(10, (int)target) / (decimal)Math.Pow(10, (int)value.Item2);
        }
    }
}
