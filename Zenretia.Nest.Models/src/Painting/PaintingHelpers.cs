using NetTopologySuite.Geometries;
using SkiaSharp;
using Topten.RichTextKit;
using Zenretia.Geometrics;
using Zenretia.Geometrics.Painting;
using Zenretia.Numerics;

namespace Zenretia.Nest.Painting;

/// <summary>The paints the marker painter draws with.</summary>
public static class SKPaintFactory
{
    public static SKPaint Fill(SKColor color, float width) =>
        new() { Style = SKPaintStyle.Fill, Color = color, StrokeWidth = width, IsAntialias = true };

    public static SKPaint Stroke(SKColor color, float width) =>
        new() { Style = SKPaintStyle.Stroke, Color = color, StrokeWidth = width, IsAntialias = true };

    /// <summary>A hairline dashed in screen pixels, whatever the scale of the canvas.</summary>
    public static SKPaint Dash(SKCanvas canvas, SKColor color, float on, float off)
    {
        var paint = Stroke(color, 0);
        paint.PathEffect = SKPathEffect.CreateDash([ScaledWidth(canvas, on), ScaledWidth(canvas, off)], 0);
        return paint;
    }

    /// <summary>The canvas length that a width of <paramref name="pixels"/> screen pixels takes.</summary>
    public static float ScaledWidth(SKCanvas canvas, float pixels)
    {
        var m = canvas.TotalMatrix;
        var scale = MathF.Sqrt(MathF.Abs(m.ScaleX * m.ScaleY - m.SkewX * m.SkewY));
        return scale > 0 ? pixels / scale : pixels;
    }
}

public static class MkColors
{
    /// <summary>A steady colour for a piece name: its hue comes from the name.</summary>
    public static SKColor FromName(string name)
    {
        var hash = 17;
        foreach (var c in name ?? string.Empty)
            hash = unchecked(hash * 31 + c);
        return SKColor.FromHsl((hash & 0x7fffffff) % 360, 55, 60);
    }
}

public static class SKColorExtensions
{
    public static SKColor Lighten(this SKColor color, float amount) => Blend(color, SKColors.White, amount);

    public static SKColor Darken(this SKColor color, float amount) => Blend(color, SKColors.Black, amount);

    static SKColor Blend(SKColor color, SKColor to, float amount)
    {
        var t = Math.Clamp(amount, 0f, 1f);
        byte Mix(byte a, byte b) => (byte)Math.Round(a + (b - a) * t);
        return new SKColor(Mix(color.Red, to.Red), Mix(color.Green, to.Green), Mix(color.Blue, to.Blue), color.Alpha);
    }
}

public static class TextPainter
{
    public static void DrawText(SKCanvas canvas, float size, float x, float y, float angle, string text, SKColor color)
    {
        using var font = new SKFont(SKTypeface.Default, size);
        using var paint = new SKPaint { Color = color, IsAntialias = true };
        using var restore = new SKAutoCanvasRestore(canvas);
        canvas.Translate(x, y);
        canvas.RotateDegrees(angle);
        canvas.DrawText(text, 0, 0, font, paint);
    }
}

public static class SKCanvasExtensions
{
    /// <summary>Concatenates <paramref name="matrix"/> until the returned scope ends.</summary>
    public static SKAutoCanvasRestore PushMatrix(this SKCanvas canvas, SKMatrix matrix)
    {
        var restore = new SKAutoCanvasRestore(canvas);
        canvas.Concat(in matrix);
        return restore;
    }
}

public static class ViewTransform
{
    /// <summary>The transform that fits <paramref name="source"/> into <paramref name="target"/>, centred.</summary>
    public static Matrix3x2d Fit(BoundsD source, BoundsD target, bool keepAspect, double margin)
    {
        var sx = (target.Width - 2 * margin) / source.Width;
        var sy = (target.Height - 2 * margin) / source.Height;
        if (keepAspect) sx = sy = Math.Min(sx, sy);
        var dx = target.MidX - source.MidX * sx;
        var dy = target.MidY - source.MidY * sy;
        return Matrix3x2d.CreateScale(sx, sy) * Matrix3x2d.CreateTranslation(dx, dy);
    }
}

public static class PaintingExtensions
{
    public static TimeSpan Seconds(this int seconds) => TimeSpan.FromSeconds(seconds);

    public static float Radians(this int degrees) => degrees * MathF.PI / 180f;

    extension(LineSegment segment)
    {
        public Vector2d Start => new(segment.P0.X, segment.P0.Y);
        public Vector2d End => new(segment.P1.X, segment.P1.Y);
    }

    public static SKPath GetSKPath(this IEnumerable<Geometry> geometries)
    {
        using var builder = new SKPathBuilder();
        builder.AddGeometries(geometries);
        return builder.Detach();
    }

    public static SKPath GetSKPath(this IEnumerable<LineSegment> segments)
    {
        using var builder = new SKPathBuilder();
        foreach (var s in segments)
        {
            builder.MoveTo((float)s.P0.X, (float)s.P0.Y);
            builder.LineTo((float)s.P1.X, (float)s.P1.Y);
        }
        return builder.Detach();
    }

    /// <summary>The outlines of the laid out glyphs of the block.</summary>
    public static SKPath GetPath(this TextBlock block)
    {
        using var builder = new SKPathBuilder();
        foreach (var run in block.FontRuns)
        {
            using var font = new SKFont(run.Typeface, run.Style.FontSize);
            var glyphs = run.Glyphs;
            var positions = run.GlyphPositions;
            for (var i = 0; i < glyphs.Length; i++)
            {
                using var glyph = font.GetGlyphPath(glyphs[i]);
                if (glyph is null) continue;
                var p = positions[i];
                builder.AddPath(glyph, SKMatrix.CreateTranslation(run.XCoord + p.X, run.Line.YCoord + run.Line.BaseLine + p.Y));
            }
        }
        return builder.Detach();
    }

    public static SKPath ToSKPath(this TextBlock block) => block.GetPath();
}

public static class ValueEx
{
    /// <summary>Centimetres in millimetres.</summary>
    public static float ToCM(float centimetres) => centimetres * 10f;
}

public static class MkEx
{
    public const float k_Epsilon = 1e-6f;
}

public static class NumberRounder
{
    public static int Round(double value) => (int)Math.Round(value, MidpointRounding.AwayFromZero);
}

public static class BundleSizeCalculator
{
    /// <summary>Garments of the named size in the bundle.</summary>
    public static double Calculate(IEnumerable<Models.MkSize> sizes, string name) =>
        sizes.Where(s => s.Name == name).Sum(s => (double)s.Quantity);
}
