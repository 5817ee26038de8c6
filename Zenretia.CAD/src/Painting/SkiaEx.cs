using System;
using SkiaSharp;

namespace Zenretia.CAD.Painting;

/// <summary>
/// SkiaSharp helpers of the painters: shared paints, the canvas scale (pixels per model unit),
/// saved canvas states and the small point markers drawn at a fixed size in pixels.
/// </summary>
public static partial class SkiaEx
{
    public static SKPaint GetAntialiasFillSKPaint(SKColor color) =>
        new() { Style = SKPaintStyle.Fill, IsAntialias = true, Color = color };

    /// <summary>
    /// Pixels per model unit of the canvas' current matrix.
    /// </summary>
    public static float GetScale(this SKCanvas canvas)
    {
        var m = canvas.TotalMatrix;
        var scale = MathF.Sqrt(m.ScaleX * m.ScaleX + m.SkewY * m.SkewY);
        return scale > 0 ? scale : 1f;
    }

    /// <summary>
    /// The length in model units of the given number of pixels.
    /// </summary>
    public static float GetPixelSize(this SKCanvas canvas, float pixels) => pixels / canvas.GetScale();

    public static float ConvertPixelsToMM(this SKCanvas canvas, float pixels) => canvas.GetPixelSize(pixels);

    /// <summary>
    /// Saves the canvas; disposing the result restores it.
    /// </summary>
    public static SKAutoCanvasRestore Snapshot(this SKCanvas canvas) => new(canvas, true);

    /// <summary>
    /// Saves the canvas and applies the matrix before the current one; disposing the result
    /// restores it.
    /// </summary>
    public static SKAutoCanvasRestore Snapshot(this SKCanvas canvas, SKMatrix matrix)
    {
        var state = new SKAutoCanvasRestore(canvas, true);
        canvas.Concat(in matrix);
        return state;
    }

    public static SKAutoCanvasRestore PushMatrix(this SKCanvas canvas, SKMatrix matrix) => canvas.Snapshot(matrix);

    /// <summary>
    /// A square of side <paramref name="size"/> centred on the point.
    /// </summary>
    public static void DrawRectMarker(this SKCanvas canvas, SKPoint point, float size, SKPaint paint) =>
        canvas.DrawRect(SKRect.Create(point.X - size / 2, point.Y - size / 2, size, size), paint);

    /// <summary>
    /// A circle of diameter <paramref name="size"/> centred on the point.
    /// </summary>
    public static void DrawCircleMarker(this SKCanvas canvas, SKPoint point, float size, SKPaint paint) =>
        canvas.DrawCircle(point, size / 2, paint);

    /// <summary>
    /// A square of diagonal <paramref name="size"/> standing on its corner.
    /// </summary>
    public static void DrawDiamondMarker(this SKCanvas canvas, SKPoint point, float size, SKPaint paint)
    {
        var h = size / 2;
        DrawPolygon(canvas, paint, new(point.X, point.Y - h), new(point.X + h, point.Y), new(point.X, point.Y + h), new(point.X - h, point.Y));
    }

    /// <summary>
    /// Two diagonals of a square of side <paramref name="size"/>.
    /// </summary>
    public static void DrawCrossMarker(this SKCanvas canvas, SKPoint point, float size, SKPaint paint)
    {
        var h = size / 2;
        DrawLines(canvas, paint, new(point.X - h, point.Y - h), new(point.X + h, point.Y + h), new(point.X - h, point.Y + h), new(point.X + h, point.Y - h));
    }

    /// <summary>
    /// A horizontal and a vertical stroke of length <paramref name="size"/>.
    /// </summary>
    public static void DrawPlusMarker(this SKCanvas canvas, SKPoint point, float size, SKPaint paint)
    {
        var h = size / 2;
        DrawLines(canvas, paint, new(point.X - h, point.Y), new(point.X + h, point.Y), new(point.X, point.Y - h), new(point.X, point.Y + h));
    }

    /// <summary>
    /// A triangle with its tip on (x, y), pointing along <paramref name="degrees"/>, as long as
    /// <paramref name="size"/>.
    /// </summary>
    public static void DrawArrowHead(this SKCanvas canvas, float x, float y, float degrees, float size, SKPaint paint)
    {
        var a = degrees * MathF.PI / 180f;
        var back = new SKPoint(x - size * MathF.Cos(a), y - size * MathF.Sin(a));
        var side = new SKPoint(size / 3 * MathF.Sin(a), -size / 3 * MathF.Cos(a));
        DrawPolygon(canvas, paint, new(x, y), back + side, back - side);
    }

    // Skia draws points as strokes whatever the paint's style.
    static void DrawLines(SKCanvas canvas, SKPaint paint, params SKPoint[] points) =>
        canvas.DrawPoints(SKPointMode.Lines, points, paint);

    static void DrawPolygon(SKCanvas canvas, SKPaint paint, params SKPoint[] points)
    {
        using var builder = new SKPathBuilder();
        builder.AddPoly(points, true);
        using var path = builder.Detach();
        canvas.DrawPath(path, paint);
    }
}
