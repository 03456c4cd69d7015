/*
 * Stores per-mode text in a ValueModeAttribute and reads it through extension methods on
 * ValueMode, next to switches that pick an icon, the next mode in a cycle and the matching
 * CurrentMode. CurvePlot calls these to fill its toolbar tooltips, icons and Y axis label whenever
 * the selected mode changes. The text methods cast the result of GetAttribute to
 * ValueModeAttribute, so each mode they are called on needs that attribute.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using ExtendedEnums;
using R2PlusResultProperties;

namespace Robo2PlusGUI
{
    /// <summary>
    /// Holds three texts per mode: Description for tooltips and drop-down entries, ShortDescription
    /// for the guide line tooltip, and YAxisLabel for the Y axis label.
    /// </summary>
    public class ValueModeAttribute : EnumAttribute
    {
        public string Description { get; set; }
        public string ShortDescription { get; set; }
        public string YAxisLabel { get; set; }
    }
    
    public static class ValueModeExtension
    {
        /// <summary>
        /// Description for Tooltips.
        /// </summary>
        public static string GetDescription(this ValueMode valueMode)
        {
            // Throws if the mode has no attribute or one of another type, since the result of
            // GetAttribute is cast and dereferenced directly.
            string description = ((ValueModeAttribute)valueMode.GetAttribute()).Description;
            return description;
        }

        public static string GetShortDescription(this ValueMode valueMode)
        {
            string shortDescription = ((ValueModeAttribute)valueMode.GetAttribute()).ShortDescription;
            return shortDescription;
        }

        public static string GetLabelYAxis(this ValueMode valueMode)
        {
            string description = ((ValueModeAttribute)valueMode.GetAttribute()).YAxisLabel;
            return description;
        }

        /// <summary>
        /// Modes with no icon of their own get the area-under-curve icon.
        /// </summary>
        public static Bitmap GetIcon(this ValueMode value)
        {
            // The Maximum and Minimum icons come from the Robo2DataDisplay resources, the others
            // from this project's resources.
            switch (value)
            {
                case ValueMode.Maximum:
                    return Robo2DataDisplay.Properties.Resources.IVPlot_Max;
                case ValueMode.Minimum:
                    return Robo2DataDisplay.Properties.Resources.IVPlot_Min;
                case ValueMode.AreaUnderTheCurve:
                    return Robo2PlusGUI.Properties.Resources.DRPlot_AreaUnderTheCurve;
                case ValueMode.Average:
                    return Robo2PlusGUI.Properties.Resources.Plot_Average;
                case ValueMode.Extremum:
                    return Robo2PlusGUI.Properties.Resources.Plot_Extremum;
                default:
                    return Robo2PlusGUI.Properties.Resources.DRPlot_AreaUnderTheCurve;
            }
        }

        /// <summary>
        /// Average, Extremum and any other value go to Maximum, so repeated calls starting from
        /// Average yield Maximum, Minimum, AreaUnderTheCurve, Maximum.
        /// </summary>
        public static ValueMode GetNextMode(this ValueMode value)
        {
            switch (value)
            {
                case ValueMode.Maximum:
                    return ValueMode.Minimum;
                case ValueMode.Minimum:
                    return ValueMode.AreaUnderTheCurve;
                default:
                    return ValueMode.Maximum;
            }
        }

        /// <summary>
        /// Each value mode maps to the current mode of the same name.
        /// </summary>
        public static CurrentMode TranslateToCurrentMode(this ValueMode value)
        {
            // Min is the result for any value that none of the checks below match.
            CurrentMode currentMode = CurrentMode.Min;

            if (value == ValueMode.Maximum)
            {
                currentMode = CurrentMode.Max;
            }
            else if (value == ValueMode.Minimum)
            {
                currentMode = CurrentMode.Min;
            }
            else if (value == ValueMode.AreaUnderTheCurve)
            {
                currentMode = CurrentMode.AUC;
            }
            else if (value == ValueMode.Average)
            {
                currentMode = CurrentMode.Average;
            }
            else if (value == ValueMode.Extremum)
            {
                currentMode = CurrentMode.Extremum;
            }
            return currentMode;
        }
    }
}
