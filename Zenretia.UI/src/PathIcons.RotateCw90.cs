using System.Windows.Media;

namespace Zenretia.UI;

/// <summary>
/// 	Provides access to commonly used path icons.
/// </summary>
public static partial class PathIcons
{

	/// <summary>
	/// Gets an image representing a clockwise 90-degree rotation of an abstract
	/// shape, commonly used as an icon within the user interface for operations
	/// related to rotation.
	/// </summary>
	public static ImageSource RotateCW90Image => CadImageCache203 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 63271), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
}
