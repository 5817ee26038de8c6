using System.Windows.Media;
using Zenretia.UI.DiagramLack;

namespace Zenretia.UI;

public static partial class PathIcons
{
	public static ImageSource? AreaImage
	{
		get
		{
			ImageSource? imageSource = CadImageCache302;
			if (imageSource == null)
			{
				imageSource = ImageUtil.CreateImageSourceFromGeometry("", valid: true, resize: true, keepAspectRatio: true);
				CadImageCache302 = imageSource;
			}
			return imageSource;
		}
	}
}
