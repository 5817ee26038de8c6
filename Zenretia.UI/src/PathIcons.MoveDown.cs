namespace Zenretia.UI;

using System.Windows.Media;
using Zenretia.Numerics.Gallery;

public static partial class PathIcons
{
	public static ImageSource MoveDownImage =>
		CadImageCache294 ??= PathIconGallery.Vehicle.MoveDown.ToGrayscaleImage( true );
}
