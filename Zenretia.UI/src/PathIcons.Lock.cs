using System.Windows.Media;
using Zenretia.Common;
using Zenretia.Windows;

namespace Zenretia.UI
{
	/// <summary>
	/// Wrapper to make holding reference to imagesource easier.
	/// </summary>
	public static partial class PathIcons
	{
		public static ImageSource LockImage
		{
			get
			{
				ImageSource lockImage = CadImageCache311;
				if (lockImage == null)
				{
					string lockResource = StringDecoder.Decrypt("", 60953);

					lockImage = IconFactory.BuildIcon(
						lockResource,
						EmbeddedArrayLoader.GetIntValue(0) != 0,
						EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
					CadImageCache311 = lockImage;
				}
				return lockImage;
			}
		}
	}
}
