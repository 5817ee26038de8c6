using System.Windows.Media;



namespace Zenretia.UI;



public static partial class PathIcons
{
	public static ImageSource? DesignLibraryImage
	{
		get
		{
			ImageSource? image = CadImageCache137;
			if (image == null)
			{
				image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 58726), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
				CadImageCache137 = image;
			}
			return image;
		}
	}

	public static ImageSource? ResetImage
	{
		get
		{
			ImageSource? image = CadImageCache138;
			if (image == null)
			{
				image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 61218), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
				CadImageCache138 = image;
			}
			return image;
		}
	}
}
