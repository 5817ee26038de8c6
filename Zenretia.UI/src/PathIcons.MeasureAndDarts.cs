using System.Reactive.Linq;
using System.Windows;
using System.Windows.Media;
using ReactiveUI;
using WAct = ActiproSoftware.Windows.Controls.Docking;
using Zenretia.SystemEx.Drawing;
using Zenretia.Windows.Shapes;
using Zenretia.ComponentModel;
using Zenretia.Windows.Controls;
using Zenretia.Actipro.Controls.Shapes;

namespace Zenretia.UI
  {
  public static partial class PathIcons
    {
    public static ImageSource DistanceMeasureImage
      {
      get {return CadImageCache098??=SystemIcons.ImageFromGeometry(Path.Data13, true, 9, 10);}
      }
    public static ImageSource AngleMeasureImage
      {
      get {return CadImageCache099??=SystemIcons.ImageFromGeometry(Path.Data12, true, 9, 10);}
      }
    public static ImageSource DartCreateImage
      {
      get {return CadImageCache100??=SystemIcons.ImageFromGeometry(Path.Data14, true, 9, 10);}
      }
    public static ImageSource DartBlendImage
      {
      get {return CadImageCache101??=SystemIcons.ImageFromGeometry(Path.Data15, true, 9, 10);}
      }
    public static ImageSource DartFillImage
      {
      get {return CadImageCache102??=SystemIcons.ImageFromGeometry(Path.Data16, true, 9, 10);}
      }
    public static ImageSource DartInsertImage
      {
      get {return CadImageCache103??=SystemIcons.ImageFromGeometry(Path.Data17, true, 9, 10);}
      }
    }
  }
