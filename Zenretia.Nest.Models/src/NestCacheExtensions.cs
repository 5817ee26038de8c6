using Clipper2Lib;
using Zenretia.Nest.Models;
using Zenretia.Nest.Nesting;
using Zenretia.Nesting;

namespace Zenretia.Nest;

/// <summary>The nesting cache of 012 under the names the marker model calls it by.</summary>
public static class NestCacheExtensions
{
    public static NestShape GetNestShapeDictionary(this NestCache cache, ShapeKey key) => cache.GetShape64(key);

    public static NestShape Get(this NestCache cache, ShapeKey key) => cache.GetShape64(key);

    public static void Remove(this NestCache cache, ShapeKey key) => cache.ClearShape(key);

    public static void Remove(this NestCache cache, long shapeUid) => cache.ClearPieceShape(shapeUid);

    /// <summary>The no-fit polygon of <paramref name="moving"/> around <paramref name="fixedPart"/>, both at their own origins.</summary>
    public static Paths64 NoFitPolygon(this NestCache cache, ShapeKey fixedPart, ShapeKey moving) => cache.GetNfp(fixedPart, moving);

    public static NestPlacer GetPlacer(this NestCache cache, bool magnetic) => new(cache, magnetic);

    public static NestShape Offset(this NestShape shape, Point64 offset) => shape.Translate(offset);

    public static NestShape Mov(this NestShape shape, Point64 offset) => shape.Translate(offset);

    public static NestShape BuildShape64(this NestCache cache, ShapeKey key) => cache.GetShape64(key);
}

/// <summary>The shapes of 012 under the names the marker model reads them by.</summary>
public static class NestShapeExtensions
{
    extension(NestShape shape)
    {
        public Path64 Path => shape.Boundary;
        public Path64 Path64 => shape.Boundary;
        public Rect64 Rect64 => shape.Bounds;
        public Rect64 Bounds64 => shape.Bounds;
        public double PathsArea => shape.Area;
        public Point64 Origin => new(shape.Bounds.left, shape.Bounds.top);
        public Path64 HullPath64 => new(shape.Boundary.ToPolygon().ConvexHull().Coordinates.Select(c => c.ToPoint64()));

        public long GetWidth() => shape.Bounds.Width;
    }

    public static Rect64 BoundsRect64(this IEnumerable<Rect64> rects) => rects.GetRect64();

    public static Rect64 CopyAndTranslate(this Rect64 rect, long dx, long dy) => rect.Translate(dx, dy);

    public static Rect64 ToRect(this Path64 path) => Clipper.GetBounds(path);

    public static Paths64 Intersect(this Path64 a, Path64 b) => Clipper.Intersect([a], [b], FillRule.NonZero);

    public static long UnitToFromUnit64(this double millimetres) => (long)Math.Round(millimetres * MkPart.ExactScale);

    public static bool IsApproximatelyEqual(this double a, double b) => Math.Abs(a - b) <= 1e-9;

    extension(NestWeights w)
    {
        public double WTighten => w.Efficiency;
        public double WBound => w.MinX;
        public double WNfp => w.Centroid;
        public double WCell => w.Borderland;
    }

    public static void Enqueue(this NfpCachingWorker worker, IEnumerable<ShapeKey> keys) => worker.EnqueueSizeGroup(keys);
}

public static class ExtRect64
{
    public static Rect64 GetRect64(NestShape shape) => shape.Bounds;
}
