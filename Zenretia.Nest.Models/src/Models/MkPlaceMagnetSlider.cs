using Clipper2Lib;
using Zenretia.Nest.Nesting;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models;

/// <summary>
/// Slides a place along a direction until it meets another place or the edge of the given bounds (in the
/// units of the parts' exact paths).
/// </summary>
public class MkPlaceMagnetSlider(NestPlacer placer, Rect64 bounds, Vector2d direction)
{
    const double Precision = 0.01;

    public NestPlacer Placer { get; } = placer;

    public Rect64 Bounds { get; } = bounds;

    public Vector2d Direction { get; } = direction;

    /// <summary>
    /// How many times the direction (in millimetres) the place can slide before it meets another place or
    /// leaves the bounds; NaN where it overlaps or overhangs already.
    /// </summary>
    public double GetMaxMagnetSlideDistance(IEnumerable<MkPart> places, MkPart place)
    {
        var path = place.PlaceExactPath64;
        var others = places.Where(p => !ReferenceEquals(p, place)).Select(p => p.PlaceExactPath64).ToList();
        if (!Fits(path, others, 0)) return double.NaN;

        var step = Math.Max(Math.Abs(Direction.X), Math.Abs(Direction.Y));
        if (step <= 0) return 0;
        var limit = Math.Max(Bounds.Width, Bounds.Height) / (double)MkPart.ExactScale / step;

        double lo = 0, hi = Precision;
        while (hi < limit && Fits(path, others, hi)) { lo = hi; hi *= 2; }
        if (hi >= limit) hi = limit;
        while (hi - lo > Precision)
        {
            var mid = (lo + hi) / 2;
            if (Fits(path, others, mid)) lo = mid; else hi = mid;
        }
        return lo;
    }

    bool Fits(Path64 path, List<Path64> others, double t)
    {
        var moved = Clipper.TranslatePath(path,
            (long)Math.Round(Direction.X * t * MkPart.ExactScale), (long)Math.Round(Direction.Y * t * MkPart.ExactScale));
        var b = Clipper.GetBounds(moved);
        if (b.left < Bounds.left || b.top < Bounds.top || b.right > Bounds.right || b.bottom > Bounds.bottom) return false;

        foreach (var other in others)
        {
            if (!MkPart.RectsOverlap(b, Clipper.GetBounds(other))) continue;
            if (Clipper.Intersect([moved], [other], FillRule.NonZero).Any(p => Math.Abs(Clipper.Area(p)) > 0)) return false;
        }
        return true;
    }
}
