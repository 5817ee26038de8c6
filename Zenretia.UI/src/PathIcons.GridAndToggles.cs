using System.Windows.Media;

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		public static ImageSource GridLengthImage
		{
			get
			{
				return CadImageCache230 ??= IconFactory.BuildIcon("M3,3 L17,3 L17,6 L15,6 L15,5 L5,5 L5,8 L3,8 Z M9.5,6 L10.5,6 L10.5,14 L9.5,14 Z M2,9 L7,9 L7,16 L2,16 Z M13,9 L18,9 L18,16 L13,16 Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
			}
		}

		public static ImageSource GridAngleImage
		{
			get
			{
				return CadImageCache231 ??= IconFactory.BuildIcon("M4,3 L4,13 Q7,16 10,16 L10,14 Q8.5,14 6,11.5 L6,3 Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
			}
		}

		public static ImageSource TrashImage
		{
			get
			{
				return CadImageCache232 ??= IconFactory.BuildIcon("M5,3 L5,2 L6,2 L6,3 L14,3 L14,2 L15,2 L15,3 L17,3 L17,4 L3,4 L3,3 Z M4,5 L16,5 L16,17 L4,17 Z M7,7 L7,15 L8,15 L8,7 Z M9,7 L9,15 L10,15 L10,7 Z M11,7 L11,15 L12,15 L12,7 Z M13,7 L13,15 L14,15 L14,7 Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
			}
		}

		public static ImageSource DigitVoiceImage
		{
			get
			{
                return CadImageCache233 ??= IconFactory.BuildIcon("M2,6 L18,6 L18,7 L15,7 L15,16 L5,16 L5,7 L2,7 Z M9.5,8 L10.5,8 L10.5,14 L9.5,14 Z M7,10 L8,10 L8,12 L7,12 Z M11,10 L12,10 L12,12 L11,12 Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
			}
		}

		public static ImageSource ToggleTurnPointImage
		{
			get
			{
				return CadImageCache234 ??= IconFactory.BuildIcon("M2,2 L18,2 L18,18 L2,18 Z M3,3 L3,10 L10,10 L10,3 Z M10.5,10.5 L10.5,18 L17,18 L17,10.5 Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
			}
		}

		public static ImageSource ToggleCurveImage
		{
			get
			{
				return CadImageCache235 ??= IconFactory.BuildIcon("M2,3 L2,3 Q8,12 10,10 T18,10 L18,9 Q12,9 10,11 T2,12 Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
			}
		}

		public static ImageSource ToggleSurfaceImage
		{
			get
			{
				return CadImageCache236 ??= IconFactory.BuildIcon("M2,2 L13,2 L13,18 L2,18 Z M9.5,8 L18,8 L18,8.5 L17.5,8.5 L17.5,18 L16.5,18 L16.5,8.5 L9.5,8.5 Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
			}
		}

		public static ImageSource PltoChangeTextImage
		{
			get
			{
				return CadImageCache237 ??= IconFactory.BuildIcon("M2,2 L18,2 L18,18 L2,18 Z M3,3 L3,17 L17,17 L17,3 Z M7.5,7.5 L12.5,7.5 L12.5,12.5 L7.5,12.5 Z M9.5,8.5 L9.5,11.5 L10.5,11.5 L10.5,8.5 Z M11.5,9.5 L8.5,9.5 L8.5,10.5 L11.5,10.5 Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
			}
		}

		public static ImageSource PlotPageAddImage
		{
			get
			{
				return CadImageCache238 ??= IconFactory.BuildIcon("M2,2 L18,2 L18,18 L2,18 Z M3,3 L3,17 L17,17 L17,3 Z M9.5,8 L10.5,8 L10.5,16 L9.5,16 Z M8,9.5 L8,10.5 L16,10.5 L16,9.5 Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
			}
		}
	}
}
