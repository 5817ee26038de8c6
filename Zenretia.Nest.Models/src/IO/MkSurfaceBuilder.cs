using NetTopologySuite.Geometries;
using Zenretia.Nest.Models;
using Zenretia.Numerics;

namespace Zenretia.Nest.IO;

/// <summary>The outline of a piece as the surface of its shape.</summary>
public static class MkSurfaceBuilder
{
    public static MkSurface MakeSurface(Polygon polygon) => new(polygon);

    /// <summary>The polygon of a closed ring, its shell counter-clockwise.</summary>
    public static Polygon CreatePolygon(LinearRing ring) => new(ring.IsCCW ? ring : (LinearRing)ring.Reverse());

    /// <summary>A straight line of two points.</summary>
    public static bool IsFlat(Geometry geometry) => geometry is LineString { NumPoints: 2 };

    /// <summary>The line from the first to the last point.</summary>
    public static Geometry Flatten(Geometry geometry)
    {
        var c = geometry.Coordinates;
        return c.Length < 2 ? geometry : geometry.Factory.CreateLineString([c[0], c[^1]]);
    }
}

/// <summary>Points of the pattern model as the marker model's coordinates.</summary>
public static class Convertor
{
    public static Coordinate GetCoordinate(Vector2d v) => new(v.X, v.Y);
}

public static class ImportGeometryExtensions
{
    public static bool IsEmptyExactly(this Geometry geometry) => geometry is null || geometry.IsEmpty;

    public static IEnumerable<LineSegment> ToLineSegments(this LineString line)
    {
        var c = line.Coordinates;
        for (var i = 0; i + 1 < c.Length; i++)
            yield return new LineSegment(c[i], c[i + 1]);
    }

    public static IEnumerable<LineSegment> ToSegments(this LineString line) => line.ToLineSegments();
}
