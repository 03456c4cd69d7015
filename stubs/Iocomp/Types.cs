// Stand-in for the commercial Iocomp plotting library (Iocomp.Types): the enums the callers use.
namespace Iocomp.Types
{
    public enum PrecisionStyle { Decimals }
    public enum PlotTrackingStyle { Vertical }
    public enum ScaleType { Linear, Log10 }
    public enum PlotPenStyle { Solid, Dash }
    public enum PlotMarkerStyle { Circle, Diamond }
}
