namespace Zenretia.Nest.Models;

using System.Runtime.CompilerServices;
using Clipper2Lib;
using Dxf;
using Geometrics;
using Numerics;

public static class MkOverlap
{
    public const double MinOverlapDepth = 0.002;

    public static void UpdateOverlap(this MkMarker marker)
    {
        foreach (var part in marker.EachParts())
            part.UpdateIsOverlapped();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    static bool IsFaster(Rect64 one, Rect64 another) =>
        Math.Max(one.left, another.left) < Math.Min(one.right, another.right) &&
        Math.Max(one.top, another.top) < Math.Min(one.bottom, another.bottom);

    static readonly double _overlapTolerance = 0.01.Mm();

    static bool IsOverlappedWith2(MkPart a, MkPart b)
    {
        if (!IsFaster(a.PaddedBoundsTo(), b.PaddedBoundsTo())) return false;
        var apath = new Paths64 { a.ToPath64() };
        var bpath = new Paths64 { b.ToPath64() };
        var splat = Clipper.Intersect(apath, bpath, FillRule.NonZero);
        if (splat.Count == 0) return false;
        if (splat.Bounds().Area() <= 0) return false;

        var cinance = Clipper.InflatePaths(splat, -_overlapTolerance, JoinType.Miter, EndType.Polygon);
        return cinance.Count > 0 && cinance.Bounds().Area() > 0;
    }

    public static bool IsOverlappedWith(MkPart a, MkPart b)
    {
        if (a == b) return false;
        if (!a.UnitIsSuccess()) return false; if (!b.UnitIsSuccess()) return false;
        if (a.ParentMarker() != b.ParentMarker()) return false;
        return IsOverlappedWith2(a, b);
    }

    public static bool GetIsOverlapped(this MkPart part)
    {
        if (!part.UnitIsSuccess()) return false;
        foreach (var other in part.ParentMarker().EachParts())
            if (other != part && IsOverlappedWith2(part, other))
                return true;
        return false;
    }

    public static bool HasExactCrossing(this MkPart subject)
    {
        var sa = subject.PaddedBoundsTo();
        foreach (var candidate in subject.ParentMarker().EachParts())
        {
            if (candidate == subject) continue;
            var ca = candidate.PaddedBoundsTo();
            if (Math.Max(sa.top, ca.top) >= Math.Min(sa.bottom, ca.bottom)) continue;
            if (Math.Max(sa.left, ca.left) >= Math.Min(sa.right, ca.right)) continue;

            var af = new Paths64 { subject.ToPath64() };
            var bf = new Paths64 { candidate.ToPath64() };
            var p = Clipper.Intersect(af, bf, FillRule.NonZero);
            if (p.Count <= 0) continue;
            if (p.Bounds().Area() <= 0) continue;

            return true;
        }
        return false;
    }
}
