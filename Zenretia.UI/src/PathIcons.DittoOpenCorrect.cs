using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource CloseBoxImage => CadImageCache260 ??= IconFactory.BuildIcon("M 0 146.37464 L 533 146.37464 L 533 533 L 0 533 L 0 52 L 0 20 C 128 10 256 93 420 110 C 286 93 128 10 0 20 L 0 52 L 0 146.37464 z", true, 9f, 10f);

    public static ImageSource DittoOpenImage => CadImageCache261 ??= IconFactory.BuildIcon("M 19 0 L 19.000122 -8.8822692e-16 L 26 0 L 54 0 C 129.42014 5.1493266e-16 187.00764 60.103767 233 123 C 170.89502 38.287214 122.38105 15.999988 73 15.999987 C 61.777486 15 50.484306 16 26 16.000003 L 26 54 L 233 54 L 233 70 L 26 70 L 26 108 C 63.387477 108 81.020732 112 95 117 C 53.857422 105 25.167021 101 0 101 L 0 80 L 0 47.416656 L 0 19 L 19 0 z", true, 9f, 10f);

    public static ImageSource DittoImageCorrectionImage => CadImageCache262 ??= IconFactory.BuildIcon("M 100 0 C 138 0 155 12 185 38 C 144 5 128 10 100 10 C 72 10 30 47 30 100 C 30 153 57 172 84 184 C 111 196 139 189 172 180 C 105 205 25 149 25 99 C 25 49 62 0 100 0 z M 108 32 C 168 32 196 74 196 105 C 196 136 168 178 108 178 C 48 178 20 136 20 105 C 20 74 48 32 108 32 z", true, 9f, 10f);
}
