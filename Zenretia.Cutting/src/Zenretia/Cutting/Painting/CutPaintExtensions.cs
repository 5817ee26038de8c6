using NetTopologySuite.Geometries;
using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Cutting.Painting;

/// <summary>
/// Drawing helpers of <see cref="CutPainter"/>; drawing units are CUT units.
/// </summary>
public static class CutPaintExtensions
{
    /// <summary>
    /// The stroke width that draws <paramref name="pixels"/> device pixels wide at the canvas's scale.
    /// </summary>
    public static float StrokeWidth(this SKCanvas canvas, float pixels)
    {
        var scale = canvas.TotalMatrix.ScaleX;
        return scale == 0 ? pixels : pixels / Math.Abs(scale);
    }

    /// <summary>
    /// Draws an arrow head at <paramref name="tip"/> pointing along <paramref name="direction"/>.
    /// </summary>
    public static void DrawArrow(this SKCanvas canvas, SKPoint tip, SKPoint direction, float size, SKPaint paint)
    {
        var unit = SKPoint.Normalize(direction);
        var back = tip - unit.Scale(size);
        var side = new SKPoint(-unit.Y, unit.X).Scale(size / 2);
        canvas.DrawLine(tip, back + side, paint);
        canvas.DrawLine(tip, back - side, paint);
    }

    public static SKPoint Scale(this SKPoint point, float factor) => new(point.X * factor, point.Y * factor);

    public static SKPoint ToPixel(this Coordinate coordinate) => new((float)coordinate.X, (float)coordinate.Y);

    public static BoundsD BoundsD(this IEnumerable<CutPoint> points) => points.Select(x => x.ToVec2d()).GetBounds();

    public static SKPoint ToPixel(this Vector2d vector) => new((float)vector.X, (float)vector.Y);
}
