using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
	public static ImageSource POMTableImage
	{
		get
		{
			ImageSource? val = CadImageCache132;
			if (val == null)
			{
				val = ImageDrawingEx.Background(ResourceExtractor.GetIconDrawing("AlignCenter"), Colors.FloralWhite, 3.0, 3.0).ConvertToImageSource();
				CadImageCache132 = val;
			}
			return CadImageCache132;
		}
	}

	public static ImageSource GradingModeImage
	{
		get
		{
			ImageSource? val = CadImageCache133;
			if (val == null)
			{
				val = ImageDrawingEx.Background(ResourceExtractor.GetIconDrawing("Course"), Colors.FloralWhite, 3.0, 3.0).ConvertToImageSource();
				CadImageCache133 = val;
			}
			return CadImageCache133;
		}
	}

	public static ImageSource EditModeImage
	{
		get
		{
			ImageSource? val = CadImageCache134;
			if (val == null)
			{
				val = ImageDrawingEx.Background(ResourceExtractor.GetIconDrawing("Editor"), Colors.FloralWhite, 3.0, 3.0).ConvertToImageSource();
				CadImageCache134 = val;
			}
			return CadImageCache134;
		}
	}
}
