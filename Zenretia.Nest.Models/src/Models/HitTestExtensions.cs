/*
 * Filters parts by a bounding box and yields the matches lazily as the sequence is enumerated. The
 * Contains methods keep parts whose bounds lie wholly inside the box. The IntersectsWith methods
 * first accept full containment, then drop parts whose bounds miss the box, then clip the polygon
 * against the box in integer coordinates.
 */
using System.Collections.Generic;
using Clipper2Lib;
using Zenretia.Geometrics;

namespace Zenretia.Nest.Models;

public static class HitTestExtensions
{
    public static IEnumerable<MkPart> Contains(this BoundsD box, IEnumerable<MkPart> parts)
    {
        foreach (var part in parts)
        {
            if (!box.Contains(part.Bounds)) continue;
            yield return part;
        }
    }

    public static IEnumerable<MkPart> IntersectsWith(this BoundsD box, IEnumerable<MkPart> parts)
    {
        foreach (var part in parts)
        {
            if (box.Contains(part.Bounds))
            {
                yield return part;
                continue;
            }

            if (!box.IntersectsWith(part.Bounds)) continue;

            // Shifting the box by PlaceOffset brings it into the part's local frame, so the local
            // polygon is clipped without moving it.
            var clipped = Clipper.RectClip((box - part.PlaceOffset).ToRect64(), part.LocalPoly);
            if (clipped.Count <= 0) continue;
            // A part is kept only when the first clipped path has positive area.
            if (Clipper.Area(clipped[0]) <= 0) continue;

            yield return part;
        }
    }

    public static IEnumerable<MkPart> ContainsPlaces(this BoundsD box, IEnumerable<MkPart> places)
    {
        foreach (var part in places)
        {
            if (box.Contains(part.PolyBounds) is false) continue;

            yield return part;
        }
    }

    public static IEnumerable<MkPart> IntersectsWithPlaces(this BoundsD box, IEnumerable<MkPart> places)
    {
        foreach (var part in places)
        {
            if (box.Contains(part.PolyBounds))
            {
                yield return part;
                continue;
            }

            if (box.IntersectsWith(part.PolyBounds) is false) continue;

            // The box is scaled with no offset, so Poly is clipped in the box's own coordinates.
            var score = Clipper.RectClip(box.ToRect64(), part.Poly);
            if (score.Count <= 0) continue;
            if (Clipper.Area(score[0]) <= 0) continue;

            yield return part;
        }
    }

    /// <summary>
    /// Each edge is scaled by ExactScale before conversion; with a scale of 1000, a Left of 1.5
    /// would become 1500.
    /// </summary>
    private static Rect64 ToRect64(this BoundsD a) => new(
        (a.Left * MkPart.ExactScale).ToLong(),
        (a.Top * MkPart.ExactScale).ToLong(),
        (a.Right * MkPart.ExactScale).ToLong(),
        (a.Bottom * MkPart.ExactScale).ToLong());
}
