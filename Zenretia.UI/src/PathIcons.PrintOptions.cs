using System.Windows.Media;

namespace Zenretia.UI
{
  public static partial class PathIcons
  {
    public static ImageSource PrintDirVertical
    {
      get
      {
        ImageSource image = CadImageCache247;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 62780), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache247 = image;
        }
        return image;
      }
    } // PrintDirVertical

    public static ImageSource PrintOnePage
    {
      get
      {
        ImageSource image = CadImageCache248;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 57838), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache248 = image;
        }
        return image;
      }
    } // PrintOnePage

    public static ImageSource PrintRealSize
    {
      get
      {
        ImageSource image = CadImageCache249;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 62376), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache249 = image;
        }
        return image;
      }
    } // PrintRealSize

    public static ImageSource PrintUnfold
    {
      get
      {
        ImageSource image = CadImageCache250;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 57536), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache250 = image;
        }
        return image;
      }
    } // PrintUnfold

    public static ImageSource PrintFold
    {
      get
      {
        ImageSource image = CadImageCache251;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 61494), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache251 = image;
        }
        return image;
      }
    } // PrintFold

    public static ImageSource PrintSortBySize
    {
      get
      {
        ImageSource image = CadImageCache252;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 61123), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache252 = image;
        }
        return image;
      }
    } // PrintSortBySize

    public static ImageSource PrintSortByName
    {
      get
      {
        ImageSource image = CadImageCache253;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 57962), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache253 = image;
        }
        return image;
      }
    } // PrintSortByName

    public static ImageSource CloseCircleImage
    {
      get
      {
        ImageSource image = CadImageCache254;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63103), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache254 = image;
        }
        return image;
      }
    } // CloseCircleImage

    public static ImageSource PrintUpsidePageImage
    {
      get
      {
        ImageSource image = CadImageCache255;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 62501), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache255 = image;
        }
        return image;
      }
    } // PrintUpsidePageImage

    public static ImageSource PrintDownsidePageImage
    {
      get
      {
        ImageSource image = CadImageCache256;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 59083), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache256 = image;
        }
        return image;
      }
    } // PrintDownsidePageImage

    public static ImageSource PrintGuideImage
    {
      get
      {
        ImageSource image = CadImageCache257;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 61802), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache257 = image;
        }
        return image;
      }
    } // PrintGuideImage

    public static ImageSource PrintGuide2Image
    {
      get
      {
        ImageSource image = CadImageCache258;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 58970), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache258 = image;
        }
        return image;
      }
    } // PrintGuide2Image

    public static ImageSource PrintGuide3Image
    {
      get
      {
        ImageSource image = CadImageCache259;
        bool notCreated = !(image != null);
        if (notCreated)
        {
          image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 60166), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
          CadImageCache259 = image;
        }
        return image;
      }
    } // PrintGuide3Image

  } // PathIcons

} // Zenretia.UI
