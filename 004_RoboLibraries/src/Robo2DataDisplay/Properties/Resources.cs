/*
 * Loads the plot toolbar bitmaps by name through a single ResourceManager over this assembly's
 * Properties.Resources resources. The manager is created on first use and kept in resourceMan.
 */
using System.Drawing;
using System.Resources;

namespace Robo2DataDisplay.Properties
{
    /// <summary>
    /// Toolbar images of the plot panels, read from Resources.resx (blank placeholders). Public, because part 2's
    /// plots use them too.
    /// </summary>
    public static class Resources
    {
        static ResourceManager resourceMan;

        static Bitmap Get(string name)
        {
            if (resourceMan == null)
            {
                resourceMan = new ResourceManager("Robo2DataDisplay.Properties.Resources", typeof(Resources).Assembly);
            }
            // GetObject returns null for a name that is not in the resources, and the cast passes
            // null through, so a missing image gives a null property rather than an exception.
            return (Bitmap)resourceMan.GetObject(name);
        }

        /// <summary>
        /// Each property access asks the ResourceManager again; no bitmap is cached here.
        /// </summary>
        public static Bitmap IOToolBarZoomBox { get { return Get("IOToolBarZoomBox"); } }
        public static Bitmap ToolbarResetAxis { get { return Get("ToolbarResetAxis"); } }
        public static Bitmap IVPlot_ZeroGuidelines { get { return Get("IVPlot_ZeroGuidelines"); } }
        public static Bitmap ToolbarShowHide { get { return Get("ToolbarShowHide"); } }
        public static Bitmap IOToolBarXAxisZoom { get { return Get("IOToolBarXAxisZoom"); } }
        public static Bitmap IOToolBarYAxisZoom { get { return Get("IOToolBarYAxisZoom"); } }
        public static Bitmap PlotMarkerOn_16x16 { get { return Get("PlotMarkerOn_16x16"); } }
        public static Bitmap PlotMarkerOff_16x16 { get { return Get("PlotMarkerOff_16x16"); } }
        public static Bitmap IVPlot_Max { get { return Get("IVPlot_Max"); } }
        public static Bitmap IVPlot_Min { get { return Get("IVPlot_Min"); } }
    }
}
