using System;

using Clipper2Lib;

using Zenretia.Nesting.Genetics;

namespace Zenretia.Nesting;

public static class NestMath
{
    public const long ClipperScale = 1000;
    public const double MinArea = ClipperScale * 100;

    private const double R2D = 180.0 / Math.PI;
    private const double D2R = Math.PI / 180.0;
    internal static double ToDegrees(this double a)
        => a * R2D;

    internal static double ToRadians(this double a)
        => a * D2R;

    internal static double NormalizeAngle(double a)
    {
        a %= 360.0;
        if (a < 0)
            a += 360.0;
        return a;
    }

    public static readonly double TOL = 1e-9;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static Int64 ToScale64(this double x)
    {
        return (Int64)Math.Round(x * ClipperScale, MidpointRounding.AwayFromZero);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static double ToScaleD(this long x) => x / (double)ClipperScale;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static Point64 ToScale64(this PointD p) => new Point64(p.x.ToScale64(), p.y.ToScale64());

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static PointD ToScaleD(this Point64 point) => new PointD(point.X.ToScaleD(), point.Y.ToScaleD());

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static Path64 ToScale64(this PathD path)
    {
        var path2 = new Path64(path.Count);
        for (int i = 0; i < path.Count; ++i)
            path2.Add(path[i].ToScale64());

        return path2;
    }

    public static PathD ToScaleD(this Path64 path)
    {
        var path2 = new PathD(path.Count);
        for (int i = 0; i < path.Count; ++i)
            path2.Add(path[i].ToScaleD());
        return path2;
    }

    public static Paths64 ToScale64(this PathsD paths)
    {
        var paths2 = new Paths64(paths.Count);
        for (int i = 0; i < paths.Count; ++i)
            paths2.Add(paths[i].ToScale64());
        return paths2;
    }

    public static PathsD ToScaleD(this Paths64 paths)
    {
        var paths2 = new PathsD(paths.Count);
        foreach (var path in paths)
            paths2.Add(path.ToScaleD());
        return paths2;
    }

}
