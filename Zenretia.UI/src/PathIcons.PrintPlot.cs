using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
	public static ImageSource PrintImage
	{
		get
		{
			object? obj = CadImageCache023;
			if (obj == null)
			{
				obj = IconFactory.BuildIcon(StringDecoder.Decrypt("", 57630), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
				CadImageCache023 = (ImageSource?)obj;
			}

			return (ImageSource)obj;
		}
	}

	public static ImageSource PlotImage
	{
		get
		{
			object? obj = CadImageCache024;
			if (obj == null)
			{
				obj = IconFactory.BuildIcon(StringDecoder.Decrypt("", 57392), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
				CadImageCache024 = (ImageSource?)obj;
			}

			return (ImageSource)obj;
		}
	}

	public static ImageSource ExportImagesImage
	{
		get
		{
			object? obj = CadImageCache025;
			if (obj == null)
			{
				obj = IconFactory.BuildIcon(StringDecoder.Decrypt("", 60167), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
				CadImageCache025 = (ImageSource?)obj;
			}

			return (ImageSource)obj;
		}
	}

	public static ImageSource RectPackingImage
	{
		get
		{
			object? obj = CadImageCache026;
			if (obj == null)
			{
				obj = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63208), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
				CadImageCache026 = (ImageSource?)obj;
			}

			return (ImageSource)obj;
		}
	}
}
