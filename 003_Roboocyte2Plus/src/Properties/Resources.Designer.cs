using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Roboocyte2Plus.Properties
{
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [DebuggerNonUserCode]
  internal class Resources
  {
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          ResourceManager manager = new ResourceManager("Roboocyte2Plus.Properties.Resources", typeof(Resources).Assembly);
          resourceMan = manager;
        }
        return resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    internal static Bitmap correction_cursor_16x16
    {
      get
      {
        object obj = ResourceManager.GetObject("correction_cursor_16x16", resourceCulture);
        return (Bitmap)obj;
      }
    }

    internal static Bitmap expand_all_16x16
    {
      get
      {
        object obj = ResourceManager.GetObject("expand_all_16x16", resourceCulture);
        return (Bitmap)obj;
      }
    }

    internal static Bitmap FileOpen
    {
      get
      {
        object obj = ResourceManager.GetObject("FileOpen", resourceCulture);
        return (Bitmap)obj;
      }
    }

    internal static Bitmap OpenFolder
    {
      get
      {
        object obj = ResourceManager.GetObject("OpenFolder", resourceCulture);
        return (Bitmap)obj;
      }
    }

    internal static Bitmap retrieve_cursor_16x16
    {
      get
      {
        object obj = ResourceManager.GetObject("retrieve_cursor_16x16", resourceCulture);
        return (Bitmap)obj;
      }
    }

    internal static Bitmap Roboocyte2__Logo
    {
      get
      {
        object obj = ResourceManager.GetObject("Roboocyte2__Logo", resourceCulture);
        return (Bitmap)obj;
      }
    }

    internal static Icon Roboocyte2_plus
    {
      get
      {
        object obj = ResourceManager.GetObject("Roboocyte2_plus", resourceCulture);
        return (Icon)obj;
      }
    }

    internal static Bitmap ROI
    {
      get
      {
        object obj = ResourceManager.GetObject("ROI", resourceCulture);
        return (Bitmap)obj;
      }
    }

    internal static Bitmap select_all_16x16
    {
      get
      {
        object obj = ResourceManager.GetObject("select_all_16x16", resourceCulture);
        return (Bitmap)obj;
      }
    }

    internal static Bitmap zoomtofit_16x16
    {
      get
      {
        object obj = ResourceManager.GetObject("zoomtofit_16x16", resourceCulture);
        return (Bitmap)obj;
      }
    }
  }
}
