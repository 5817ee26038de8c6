using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
	public static ImageSource MoveLeftImage => CadImageCache291 ?? (CadImageCache291 = IconFactory.BuildIcon(StringDecoder.GetString("", 59112), EmbeddedArrayLoader.GetFlag(0) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
}
