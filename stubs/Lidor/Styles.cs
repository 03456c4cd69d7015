// Stand-in for LidorSystems IntegralUI (styles, enums and event types of its TreeListView); look-only values are plain properties.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LidorSystems.IntegralUI
{
  public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);

  public class ObjectEventArgs : EventArgs
  {
    public ObjectEventArgs(object obj) { Object = obj; }
    /// <summary>The node (AfterCheck, AfterSelect) or the new value (ValueChanged).</summary>
    public object Object { get; }
  }
}

namespace LidorSystems.IntegralUI.Style
{
  public enum CornerShape { Sharp, Square }
  public enum FillStyle { Solid, Gradient }
  public enum VisualStyle { Plain }

  public class BorderCornerShape
  {
    public void SetCornerShape(CornerShape shape) { }
  }
}

namespace LidorSystems.IntegralUI.Lists.Style
{
  using LidorSystems.IntegralUI.Style;

  public class ListFormatStyle
  {
    public BorderCornerShape BorderCornerShape { get; } = new BorderCornerShape();
  }

  public class ListColumnFormatStyle
  {
    public BorderCornerShape HeaderBorderCornerShape { get; } = new BorderCornerShape();
    /// <summary>Alignment of the cell text of every column sharing this style.</summary>
    public HorizontalAlignment ContentAlign { get; set; }
    public object Clone() { return MemberwiseClone(); }
  }

  public class ListColumnColorStyle
  {
    public Color HeaderColor { get; set; }
    public Color HeaderFadeColor { get; set; }
    public Color HeaderBorderColor { get; set; }
    public Color HeaderTextColor { get; set; }
    public Color BorderColor { get; set; }
    public Color BackColor { get; set; }
    public Color BackFadeColor { get; set; }
    public FillStyle BackgroundFillStyle { get; set; }
    public object Clone() { return MemberwiseClone(); }
  }

  /// <summary>Row colours; BackColor is painted as the row background.</summary>
  public class ListItemColorStyle
  {
    public Color BackColor { get; set; }
    public FillStyle FillStyle { get; set; }
  }
}
