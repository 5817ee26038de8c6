using Clipper2Lib;
using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Nest;

/// <summary>The forms of bounds, points and paths the marker model reads under its own names.</summary>
public static class MkGeometryExtensions
{
    extension(BoundsD b)
    {
        public double Left => b.MinX;
        public double Top => b.MinY;
        public double Right => b.MaxX;
        public double Bottom => b.MaxY;
        public double CenterY => b.MidY;
        public Vector2d MinPoint => b.Min;

        public Vector2d Origin() => b.Min;

        public BoundsD Inflate(double d) => b.Margin(d);

        public bool HasIntersect(BoundsD other) => b.IntersectsWith(other);

        public SKRect ToSKRect() => new((float)b.MinX, (float)b.MinY, (float)b.MaxX, (float)b.MaxY);

        public Rect64 ToRect64() => new(
            (long)Math.Round(b.MinX), (long)Math.Round(b.MinY), (long)Math.Round(b.MaxX), (long)Math.Round(b.MaxY));

        public Path64 ToPath64() => b.ToRect64().AsPath();
    }

    public static bool IsNearZero(this double value) => Math.Abs(value) < 1e-9;

    public static long ToLong(this double value) => (long)Math.Round(value);

    /// <summary>Millimetres in the units of the parts' exact paths.</summary>
    public static double Mm(this double millimetres) => millimetres * Zenretia.Nest.Models.MkPart.ExactScale;

    public static BoundsD Union(this IEnumerable<BoundsD> items) => items.GetBounds();

    public static Rect64 Bounds(this Paths64 paths) => Clipper.GetBounds(paths);

    public static Rect64 Inflate(this Rect64 rect, long dx, long dy) => new(rect.left - dx, rect.top - dy, rect.right + dx, rect.bottom + dy);

    public static NetTopologySuite.Geometries.Point ToPoint(this Vector2d v) => new(v.X, v.Y);

    extension(ref BoundsD b)
    {
        public void Expand(BoundsD other) => b.Union(other);
    }
}

public static class Point64Extensions
{
    /// <summary>A zero offset: no move, no direction.</summary>
    public static bool IsInvalid(this Point64 point) => point.X == 0 && point.Y == 0;

    public static double DistanceSquared(this Point64 a, Point64 b)
    {
        double dx = a.X - b.X, dy = a.Y - b.Y;
        return dx * dx + dy * dy;
    }
}
