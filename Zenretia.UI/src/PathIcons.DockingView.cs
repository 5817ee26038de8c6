using System.Windows.Media; 

namespace Zenretia.UI 
{ 
  /// <summary>
  /// Provides a collection of path icons. 
  /// </summary>
  public static partial class PathIcons 
  {
    public static ImageSource DockingSettingImage
    {
      get
      {
        ImageSource cached = CadImageCache177; 
        ImageSource image = cached; 
        if (image == null)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 57520), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)); 
          CadImageCache177 = image; 
        }
        return image; 
      }
    }
    public static ImageSource TextBoxImage
    {
      get
      {
        ImageSource cached = CadImageCache178; 
        ImageSource image = cached; 
        if (image == null)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 60123), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)); 
          CadImageCache178 = image; 
        }
        return image; 
      }
    }
    public static ImageSource ViewImage
    {
      get
      {
        ImageSource cached = CadImageCache179; 
        ImageSource image = cached; 
        if (image == null)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 60488), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)); 
          CadImageCache179 = image; 
        }
        return image; 
      }
    }
    public static ImageSource DragZoomImage
    {
      get
      {
        ImageSource cached = CadImageCache180; 
        ImageSource image = cached; 
        if (image == null)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63159), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)); 
          CadImageCache180 = image; 
        }
        return image; 
      }
    }
    public static ImageSource FolderOpenImage
    {
      get
      {
        ImageSource cached = CadImageCache181; 
        ImageSource image = cached; 
        if (image == null)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63609), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)); 
          CadImageCache181 = image; 
        }
        return image; 
      }
    }
  }
}
