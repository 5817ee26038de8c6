using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
	/// <summary>
	/// Returns the image used for DART move paths.
	/// </summary>
	public static ImageSource DartMoveImage
	{
		get
		{
			return CadImageCache104 ?? (CadImageCache104 = IconFactory.BuildIcon(StringDecoder.Decrypt("DartMove.bmp", 63150), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)));
		}
	}

	/// <summary>
	/// Returns the image used for Oneway Pleat paths.
	/// </summary>
	public static ImageSource OnewayPleatImage
	{
		get
		{
			return CadImageCache105 ?? (CadImageCache105 = IconFactory.BuildIcon(StringDecoder.Decrypt("OnewayPleat.bmp", 61128), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)));
		}
	}
}
