using System.Windows.Media;

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		public static ImageSource GroupImage
		{
			get
			{
				ImageSource? imageSource = CadImageCache309;
				if (imageSource == null)
				{
					imageSource = IconFactory.BuildIcon(StringDecoder.Decrypt("\ue4ed", 60087), EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
					CadImageCache309 = imageSource;
				}

				return imageSource;
			}
		}
	}
}
