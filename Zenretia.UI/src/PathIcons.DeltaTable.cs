using System.Windows.Media;

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		#region Properties

		public static ImageSource DeltaTableImage
		{
			get
			{
				var imageSource = PathIcons.CadImageCache163;
				switch (imageSource is null ? 0 : 1)
				{
					case 0:
						imageSource = IconFactory.BuildIcon(StringDecoder.Decrypt("", 59323), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
						PathIcons.CadImageCache163 = imageSource;
						break;
				}
				return imageSource;
			}
		}

		public static ImageSource MeasureDeltaImage
		{
			get
			{
				var imageSource = PathIcons.CadImageCache164;
				switch (imageSource is null ? 0 : 1)
				{
					case 0:
						imageSource = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63572), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
						PathIcons.CadImageCache164 = imageSource;
						break;
				}
				return imageSource;
			}
		}

		public static ImageSource EditingImage
		{
			get
			{
				var imageSource = PathIcons.CadImageCache165;
				switch (imageSource is null ? 0 : 1)
				{
					case 0:
						imageSource = IconFactory.BuildIcon(StringDecoder.Decrypt("", 61857), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
						PathIcons.CadImageCache165 = imageSource;
						break;
				}
				return imageSource;
			}
		}

		public static ImageSource ResetGradingXValue
		{
			get
			{
				var imageSource = PathIcons.CadImageCache166;
				switch (imageSource is null ? 0 : 1)
				{
					case 0:
						imageSource = IconFactory.BuildIcon(StringDecoder.Decrypt("", 59088), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
						PathIcons.CadImageCache166 = imageSource;
						break;
				}
				return imageSource;
			}
		}
		#endregion
	}
}
