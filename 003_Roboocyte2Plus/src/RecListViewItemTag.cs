/*
 * Carries the data behind one entry of the recording list: the recording's fields, its ROI fields,
 * its position in the parent and flat lists, and markers for IV-curve and series headers with
 * their computed IV values. It stores data only; the constructor creates RecordingInfoFields and
 * AllRoiFields so they are set from the start.
 */
using System;
using System.Collections.Generic;
using LidorSystems.IntegralUI.Lists;

namespace Roboocyte2Plus
{
  class RecListViewItemTag
  {
    public RecordingInfoFields RecordingInfoFields { get; set; }
    public Int32 ParentListIndex { get; set; }
    public Int32 FlatListIndex { get; set; }

    public Int32 RoiIndex { get; set; }

    public Boolean IsIVCurveHeader { get; set; }

    public String ProtocolName { get; set; }
    public Boolean HasIVCurveHeader { get; set; }
    public Int32 IVCurveHeaderListIndex { get; set; }

    public Int32 IVCurveVoltage { get; set; }
    public Int32 IVCurveCurrentMinimum { get; set; }
    public Int32 IVCurveCurrentMaximum { get; set; }
    public Int32 IVCurveCurrentAverage { get; set; }
    public Double IVCurveCurrentArea { get; set; }
    

    public Boolean IsSeriesHeader { get; set; }
    public Boolean HasSeriesHeader { get; set; }
    public Int32 SeriesHeaderListIndex { get; set; }

    public String RecordingTagString { get; set; }

    public AllRoiFields AllRoiFields { get; set; }

    /// <summary>
    /// Not set by the constructor, so it stays null until assigned.
    /// </summary>
    public List<RecordingInfoFields> LeakSubtractionInfos { get; set; }

    public RecListViewItemTag()
    {
      RecordingInfoFields = new RecordingInfoFields();
      AllRoiFields = new AllRoiFields();
    }


  }
}
