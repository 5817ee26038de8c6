using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource ResetGradingYValue
    {
        get
        {
            if (CadImageCache167 == null)
            {
                CadImageCache167 = IconFactory.BuildIcon("M4 7H9L24 28H28V7H32V32H27L11 11H8V32H4V7", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
            }
            return CadImageCache167;
        }
    }

    public static ImageSource ResetGradingValue
    {
        get
        {
            if (CadImageCache168 == null)
            {
                CadImageCache168 = IconFactory.BuildIcon("M4 7H8V12H13V9H17V32H13V15H8V18H4Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
            }
            return CadImageCache168;
        }
    }

    public static ImageSource RulerImage
    {
        get
        {
            if (CadImageCache169 == null)
            {
                CadImageCache169 = IconFactory.BuildIcon("M4 7H10L32 32H26L4 7M20 15H23L25 21H18L20 15M9 25H15L15 22H18V25H23V29H13V22H9V25 ", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
            }
            return CadImageCache169;
        }
    }

    public static ImageSource DeltaImage
    {
        get
        {
            if (CadImageCache170 == null)
            {
                CadImageCache170 = IconFactory.BuildIcon("M1,1 L1,99 99,1", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
            }
            return CadImageCache170;
        }
    }

    public static ImageSource DimemsionAlignImage
    {
        get
        {
            if (CadImageCache171 == null)
            {
                CadImageCache171 = IconFactory.BuildIcon("M1,87 L25 87 25,1 99 1 99 87 75 87 75 99 99 99 99,55 75,55 25,55 25,99 1,99", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
            }
            return CadImageCache171;
        }
    }

    public static ImageSource DimemsionDistanceImage
    {
        get
        {
            if (CadImageCache172 == null)
            {
                CadImageCache172 = IconFactory.BuildIcon("M1,1 L1,99 99,99 99,1 68 1 68 6 30 6 30 1 1 1M0 1L100 1 100 100 0 100", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
            }
            return CadImageCache172;
        }
    }

    public static ImageSource DimemsionLengthImage
    {
        get
        {
            if (CadImageCache173 == null)
            {
                CadImageCache173 = IconFactory.BuildIcon("M4 70H8V90H38V70H42V96H4Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
            }
            return CadImageCache173;
        }
    }

    public static ImageSource DimemsionDifferenceImage
    {
        get
        {
            if (CadImageCache174 == null)
            {
                CadImageCache174 = IconFactory.BuildIcon("M4,1 L4,99 7,99 7,4 96,4 96,1 4,1z M99,0L99,3 47,1 96 79 68 100 100 105 100 7 50 10 100 13 99 0Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
            }
            return CadImageCache174;
        }
    }

    public static ImageSource LayerImage
    {
        get
        {
            if (CadImageCache175 == null)
            {
                CadImageCache175 = IconFactory.BuildIcon("M1,1 L11 1 36 29 26 29 M15 33 99 33 74 62 68 62 M78 66 99 66 99 96 1 96 1 4 7 4", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
            }
            return CadImageCache175;
        }
    }

    public static ImageSource FileTreeImage
    {
        get
        {
            if (CadImageCache176 == null)
            {
                CadImageCache176 = IconFactory.BuildIcon("M4 1H9L16 9H32V32H4V12H1V1ZM35 49H43L75 100H67L35 49Z", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
            }
            return CadImageCache176;
        }
    }
}
