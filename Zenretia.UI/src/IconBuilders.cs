using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace Zenretia.UI;

// The other names under which the PathIcons pieces build an icon from the path they hold: each hands on to IconFactory.

internal static class ImageHelper
{
    public static ImageSource GeneratedSourceImageStatic(string path) =>
        IconFactory.BuildIcon(path, EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
}

internal static class SvgExtProxy
{
    public static ImageSource SvgProxy(string path) =>
        IconFactory.BuildIcon(path, EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
}

internal static class ImageSpriteUnion
{
    public static ImageSource AddFromPath(IEnumerable<(string Path, string Color)> layers) =>
        IconFactory.BuildLayers(layers, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
}

internal static class PathIcon
{
    /// <summary>Filled polygons, each given by its colour and its points.</summary>
    public static ImageSource CreateImageSource(IEnumerable<(string Color, string Points)> polygons) =>
        IconFactory.BuildLayers(polygons.Select(p => ("M" + p.Points + "Z", p.Color)), EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));

    /// <summary>The geometry that the application's resources hold under the key; blank where they hold none.</summary>
    public static ImageSource CreateFromResourceKey(string key, double width = 16, double height = 16, double scaleMultiplier = 1.0) =>
        IconFactory.Fit(Application.Current?.TryFindResource(key) is Geometry geometry ? new GeometryDrawing(Brushes.Black, null, geometry) : null, width, height, scaleMultiplier);
}

internal static class UIUtil
{
    public static Brush ToBrush(Color color)
    {
        var brush = new SolidColorBrush(color);
        brush.Freeze();
        return brush;
    }

    public static Brush GetIconBrush() => UIThemeManager.IsDarkTheme ? Brushes.White : Brushes.Black;
}

public static partial class PathIcons
{
    private static readonly Regex NumberRegex = new(@"-?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?", RegexOptions.Compiled);

    internal static ImageSource Create(string data, bool isHighContrast, double width, double height) =>
        IconFactory.BuildIcon(data, isHighContrast, width, height);

    private static bool IsDarkTheme() => UIThemeManager.IsDarkTheme;

    private static Brush DarkThemeLineBrush() => Brushes.White;

    private static Brush LightThemeLineBrush() => Brushes.Black;

    // The line-type images are drawn by their pen alone.
    private static Brush LineFillBrush() => Brushes.Transparent;
}
