using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

/// <summary>
/// Builds the icons of <see cref="Zenretia.UI.PathIcons"/> from what the code hands in: path markup or the
/// markup of a DrawingImage. A path that is hidden, undecoded, or names an image file the repository does not hold
/// gives a blank icon of the asked size.
/// </summary>
internal static class IconFactory
{
    public static ImageSource BuildIcon(string data, bool isHighContrast, double width, double height) =>
        Fit(Parse(data, isHighContrast ? SystemColors.WindowTextBrush : Brushes.Black), width, height);

    /// <summary>Draws (path, colour) layers in order; a layer whose path or colour is hidden is left out.</summary>
    public static ImageSource BuildLayers(IEnumerable<(string Path, string Color)> layers, double width, double height)
    {
        var group = new DrawingGroup();
        foreach (var (path, color) in layers)
        {
            if (ParseBrush(color) is { } brush && Parse(path, brush) is { } layer)
                group.Children.Add(layer);
        }
        return Fit(group, width, height);
    }

    /// <summary>Scales the drawing to fill the width and height (times <paramref name="scale"/>), centred.</summary>
    public static ImageSource Fit(Drawing? drawing, double width, double height, double scale = 1.0)
    {
        var group = new DrawingGroup();
        group.Children.Add(new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(new Rect(0, 0, width, height))));
        if (drawing is { Bounds.IsEmpty: false })
        {
            var bounds = drawing.Bounds;
            var s = scale * Math.Min(width / bounds.Width, height / bounds.Height);
            var fitted = new DrawingGroup
            {
                Transform = new MatrixTransform(s, 0, 0, s, (width - bounds.Width * s) / 2 - bounds.X * s, (height - bounds.Height * s) / 2 - bounds.Y * s),
            };
            fitted.Children.Add(drawing);
            group.Children.Add(fitted);
        }
        var image = new DrawingImage(group);
        image.Freeze();
        return image;
    }

    public static Drawing? Parse(string data, Brush brush)
    {
        try
        {
            if (data.TrimStart().StartsWith('<'))
                return (XamlReader.Parse(data.Trim()) as DrawingImage)?.Drawing;
            return data.Length == 0 ? null : new GeometryDrawing(brush, null, Geometry.Parse(data));
        }
        catch (Exception e) when (e is FormatException or XamlParseException)
        {
            return null;
        }
    }

    private static Brush? ParseBrush(string color)
    {
        try
        {
            return (Brush?)new BrushConverter().ConvertFromInvariantString(color);
        }
        catch (FormatException)
        {
            return null;
        }
    }
}
