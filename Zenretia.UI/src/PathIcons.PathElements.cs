using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{

	public static ImageSource PieceImage
	{
		get
		{
			if (CadImageCache048 == null)
			{
				CadImageCache048 = IconFactory.BuildIcon("Resources\\Path.png", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
			}

			return CadImageCache048;
		}
	}

	public static ImageSource EntityImage
	{
		get
		{
			if (CadImageCache049 == null)
			{
				CadImageCache049 = IconFactory.BuildIcon("Resources\\PathEntity.png", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
			}

			return CadImageCache049;
		}
	}

	public static ImageSource SectionImage
	{
		get
		{
			if (CadImageCache050 == null)
			{
				CadImageCache050 = IconFactory.BuildIcon("Resources\\PathSection.png", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
			}

			return CadImageCache050;
		}
	}

	public static ImageSource SegmentImage
	{
		get
		{
			if (CadImageCache051 == null)
			{
				CadImageCache051 = IconFactory.BuildIcon("Resources\\PathSegment.png", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
			}

			return CadImageCache051;
		}
	}

	public static ImageSource PointImage
	{
		get
		{
			if (CadImageCache052 == null)
			{
				CadImageCache052 = IconFactory.BuildIcon("Resources\\PathPoint.png", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(11), EmbeddedArrayLoader.GetSize(10));
			}

			return CadImageCache052;
		}
	}

	public static ImageSource NodeImage
	{
		get
		{
			if (CadImageCache053 == null)
			{
				CadImageCache053 = IconFactory.BuildIcon("Resources\\PathNode.png", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
			}

			return CadImageCache053;
		}
	}

	public static ImageSource IntersectionImage
	{
		get
		{
			if (CadImageCache054 == null)
			{
				CadImageCache054 = IconFactory.BuildIcon("Resources\\PathIntersection.png", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
			}

			return CadImageCache054;
		}
	}

	public static ImageSource DivideImage
	{
		get
		{
			if (CadImageCache055 == null)
			{
				CadImageCache055 = IconFactory.BuildIcon("Resources\\PathDivide.png", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
			}

			return CadImageCache055;
		}
	}
}
