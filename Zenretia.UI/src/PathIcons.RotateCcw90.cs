using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
  public static ImageSource RotateCCW90Image
  { 
    get
    { 
      if(CadImageCache204 is null) 
        CadImageCache204 = IconFactory.BuildIcon(StringDecoder.GetString("", 60427), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)); 
      return CadImageCache204; 
    } 
  }
}
