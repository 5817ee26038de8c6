using System.Windows;
using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
	public static ImageSource DialogIconImage => CadImageCache065 ??= new PathIcon("e64f", clipToBoundingBox: true, null, new Size(128.0, 128.0)).ToDrawingImage(null);

	public static ImageSource CloseImage => CadImageCache066 ??= new PathIcon("e774", clipToBoundingBox: true, null, new Size(128.0, 128.0)).ToDrawingImage(null);

	public static ImageSource DrawImage => CadImageCache067 ??= new PathIcon("ea61", clipToBoundingBox: true, null, new Size(128.0, 128.0)).ToDrawingImage(null);

	public static ImageSource PerpendicularLineImage => CadImageCache068 ??= new PathIcon("e7cf", clipToBoundingBox: true, null, new Size(128.0, 128.0)).ToDrawingImage(null);
}
