namespace Zenretia.UI;

public static partial class PathIcons
{
	public static global::System.Windows.Media.ImageSource SquarePercentImage
	{
		get
		{
			global::System.Windows.Media.ImageSource? obj = CadImageCache285;
			if (obj == null)
			{
				obj = IconFactory.BuildIcon("jWilliam.SquarePercent64.png", EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
				CadImageCache285 = obj;
			}
			return obj;
		}
	}
}
