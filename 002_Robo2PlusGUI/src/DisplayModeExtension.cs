/*
 * Gives each plot display mode a tooltip description, a toolbar icon and a next mode, so that one
 * toolbar button can cycle through the three modes. The description is read from the
 * DisplayModeAttribute on the enum member, while the icon and the next mode come from switch
 * statements.
 */
using System;
using System.Drawing;
using ExtendedEnums;

namespace Robo2PlusGUI
{
    /// <summary>
    /// A description and icon to show in the toolbar
    /// </summary>
    internal enum DisplayMode
    {
        [DisplayModeAttribute(Description = "Show data points alone")]
        OnlyDataPoints,
        
        [DisplayModeAttribute(Description = "Show data points with connecting lines")]
        DataPointsWithTrace,
        
        [DisplayModeAttribute(Description = "Show data points with fit")]
        DataPointsWithFit
    }


    /// <summary>
    /// Holds the per-member Description text, which GetDescription reads back through GetAttribute
    /// and casts to this type.
    /// </summary>
    internal class DisplayModeAttribute : EnumAttribute
    {
        public string Description { get; set; }

        public DisplayModeAttribute()
        {
        }
    }


    //Define an extension method in a non-nested static class.
    internal static class DisplayModeExtension
    {
        public static String GetDescription(this DisplayMode displayMode)
        {
            string description =
          ((DisplayModeAttribute)displayMode.GetAttribute()).Description;

            return description;
        }

        public static Bitmap GetIcon(this DisplayMode value)
        {
            // The default branch covers DataPointsWithFit and also any integer cast to DisplayMode
            // that is not one of the three members.
            switch (value)
            {
                case DisplayMode.OnlyDataPoints:
                    return Properties.Resources.DRPlot_DataPoints;

                case DisplayMode.DataPointsWithTrace:
                    return Properties.Resources.DRPlot_DataPointsWithTrace;

                default:
                    return Properties.Resources.DRPlot_DataPointsAndFit;

            }
        }

        public static DisplayMode GetNextMode(this DisplayMode value)
        {

            // Cycles in declaration order and wraps around: OnlyDataPoints to DataPointsWithTrace
            // to DataPointsWithFit, then back to OnlyDataPoints, so three clicks return to the
            // start. Undefined values also fall to OnlyDataPoints.
            switch (value)
            {
                case DisplayMode.OnlyDataPoints:
                    return DisplayMode.DataPointsWithTrace;

                case DisplayMode.DataPointsWithTrace:
                    return DisplayMode.DataPointsWithFit;

                default:
                    return DisplayMode.OnlyDataPoints;

            }

        }
    }  
}
