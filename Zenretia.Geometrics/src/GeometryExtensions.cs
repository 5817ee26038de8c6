/*
 * Converts between Vector2d and NetTopologySuite coordinates and points, and finds ring
 * orientation by summing signed turning angles, where a positive total means counter-clockwise.
 */
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

public static class GeometryExtensions
{
    public static bool IsCCW(this IEnumerable<Vector2d> vectors) => vectors.SumRotationRadians().IsCCW();

    /// <summary>
    /// The sum of the signed turns (radians) at every vertex of a ring: +2π counter-clockwise, -2π clockwise.
    /// </summary>
    public static double SumRotationRadians(this IEnumerable<Vector2d> vectors)
    {
        var points = vectors.ToList();
        // A closed ring repeats its first point at the end; without removing it, a zero-length
        // edge would make the turn at the closing vertex count as zero.
        if (points.Count > 1 && points[0] == points[^1])
            points.RemoveAt(points.Count - 1);

        var sum = 0.0;
        for (int i = 0; i < points.Count; i++)
        {
            // For vertex i+1, v0 is the incoming edge and v1 the outgoing, with indices wrapping
            // modulo the count; Atan2 of cross and dot gives a signed turn in (-π, π], so the
            // square (0,0),(1,0),(1,1),(0,1) turns +π/2 four times, summing 2π.
            var v0 = points[(i + 1) % points.Count] - points[i];
            var v1 = points[(i + 2) % points.Count] - points[(i + 1) % points.Count];
            sum += Math.Atan2(v0.Cross(v1), v0.Dot(v1));
        }
        return sum;
    }

    public static bool IsCCW(this double rotationRadians) => rotationRadians > 0;

    public static Coordinate ToCoordinate(this Vector2d vec)
    {
        return new Coordinate(vec.X, vec.Y);
    }

    public static Coordinate[] ToCoordinate(this IEnumerable<Vector2d> vectors)
    {
        return vectors.Select((value) => value.ToCoordinate()).ToArray();
    }

    public static Point ToGeometry(this Vector2d vec)
    {
        return new Point(vec.X, vec.Y);
    }

    public static MultiPoint ToGeometry(this IEnumerable<Vector2d> vectors)
    {
        return new MultiPoint(vectors.Select((value) => value.ToGeometry()).ToArray());
    }

    public static Vector2d ToVector2d(this Coordinate coord)
    {
        return new Vector2d(coord.X, coord.Y);
    }

    public static Vector2d ToVectorD(this Coordinate coord) => coord.ToVector2d();

    public static Point GetGeometry(this Coordinate coord)
    {
        return new Point(coord);
    }
}
