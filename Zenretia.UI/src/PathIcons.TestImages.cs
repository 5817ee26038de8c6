using System.Windows;
using System.Windows.Media;

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		public static ImageSource TestImage3
		{
			get
			{
				ImageSource retVal = CadImageCache212;
				if (retVal == null)
				{
					retVal = IconFactory.BuildIcon(StringDecoder.Decrypt("M \r 8 \r 12 \r 17 \r 18 \r 10 \r 9 \r ", 62757), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
					CadImageCache212 = retVal;
				};
				return retVal;
			}
		}
		public static ImageSource TestImage4
		{
			get
			{
				ImageSource retVal = CadImageCache213;
				if (retVal == null)
				{
					retVal = IconFactory.BuildIcon(StringDecoder.Decrypt("f \0 l \r x n o r m a l   u v 1 . p n g h \0 n \r o r m a l G l o w u v 1 . p n g h \0 n \r g l o w 3 . p n g h \0 r \0 e 1 \r r e f l e c t i o n u v 1 . p n g h \0 x ( P n a l s _ O d i n _ N e r n . t x t ", 61037), EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
					CadImageCache213 = retVal;
				};
				return retVal;
			}
		}
	}
}
