using Zenretia.Numerics;
using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
	public static ImageSource MoveHorizontalImage => CadImageCache297 ??= PathIcon2d.Create(GeometryConstants.Move1d, true, 9, 10);
}
