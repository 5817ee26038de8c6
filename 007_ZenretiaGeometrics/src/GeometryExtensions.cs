using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

public static class GeometryExtensions
{
    public static bool IsCCW(this IEnumerable<Vector2d> vectors) => vectors.SumRotationRadians().IsCCW();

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

    public static Point GetGeometry(this Coordinate coord)
    {
        return new Point(coord);
    }
}
