/*
 * Turns NTS geometries into a flat stream of path commands: each line string becomes a Start
 * followed by one LineTo per further vertex, and each ring also ends with Close. The Geometry
 * overload picks a handler by runtime type. It delegates rings, line strings and polygons to their
 * typed overloads and recurses through multi-part and collection geometries. All overloads are
 * iterators, so no checks, work or exceptions happen until the sequence is enumerated.
 */
using NetTopologySuite.Geometries;
using System.Runtime.CompilerServices;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

public static class GeometryPathifyExtensions
{
    /// <summary>
    /// Decomposes any NTS geometry into a sequence of primitive <see cref="PathNode"/> commands
    /// </summary>
    public static IEnumerable<PathNode> Pathify(this Geometry geometry)
    {
        // Null and empty inputs yield nothing, and empty children inside collections are skipped
        // the same way.
        if (geometry == null || geometry.IsEmpty)
        {
            yield break;
        }

        switch (geometry)
        {
            // LinearRing is a subtype of LineString, so this case must come first or rings would
            // lose their Close command.
            case LinearRing ring:
                // Reuse the specialized ring processor pass
                foreach (var node in ring.Pathify())
                {
                    yield return node;
                }
                break;

            case LineString lineString:
                // Reuse the specialized lineString processor pass
                foreach (var node in lineString.Pathify())
                {
                    yield return node;
                }
                break;

            case MultiLineString multiLineString:
                for (int i = 0; i < multiLineString.NumGeometries; i++)
                {
                    // The cast fixes the static type to LineString, so that overload runs for
                    // every child and emits no Close.
                    var childLine = (LineString)multiLineString.GetGeometryN(i);
                    foreach (var node in childLine.Pathify())
                    {
                        yield return node;
                    }
                }
                break;

            case Polygon polygon:
                // Reuse the specialized polygon processor pass
                foreach (var node in polygon.Pathify())
                {
                    yield return node;
                }
                break;

            case MultiPolygon multiPolygon:
                for (int i = 0; i < multiPolygon.NumGeometries; i++)
                {
                    var childPoly = (Polygon)multiPolygon.GetGeometryN(i);
                    foreach (var node in childPoly.Pathify())
                    {
                        yield return node;
                    }
                }
                break;

            // This case sits after the multi-part cases, which are also collections. Children are
            // typed as Geometry, so each goes back through this dispatcher, which lets nested
            // collections work; a Point child reaches the default case and throws.
            case GeometryCollection collection:
                for (int i = 0; i < collection.NumGeometries; i++)
                {
                    Geometry child = collection.GetGeometryN(i);
                    foreach (var node in child.Pathify())
                    {
                        yield return node;
                    }
                }
                break;

            default:
                throw new NotSupportedException($"Geometry type '{geometry.GetType().Name}' is not supported for rasterization pathing.");
        }
    }

    public static IEnumerable<PathNode> Pathify(this LineString lineString)
    {
        if (lineString == null || lineString.IsEmpty)
            yield break;

        // Extract the starting coordinate
        Vector2d current = lineString.GetCoordinateN(0).ToVectorD();

        // Start the sub-path
        yield return PathNode.Start(current);

        // A string of n points yields Start plus n-1 LineTo commands.
        for (int i = 1; i < lineString.NumPoints; i++)
        {
            Vector2d next = lineString.GetCoordinateN(i).ToVectorD();

            yield return PathNode.LineTo(next);

            // Update walker for the next iteration
            current = next;
        }
    }

    public static IEnumerable<PathNode> Pathify(this LinearRing ring)
    {
        if (ring == null || ring.IsEmpty)
            yield break;

        // Extract the starting coordinate
        Vector2d current = ring.GetCoordinateN(0).ToVectorD();
        // NTS rings are closed, so a square stored as 5 coordinates yields Start, then 4 LineTo
        // commands ending back at the first point, then Close.
        yield return PathNode.Start(current);

        for (int i = 1; i < ring.NumPoints; i++)
        {
            Vector2d next = ring.GetCoordinateN(i).ToVectorD();
            yield return PathNode.LineTo(next);
            current = next;
        }

        // Inject the CLOSE command to complete the winding geometry
        yield return PathNode.Close();
    }

    public static IEnumerable<PathNode> Pathify(this Polygon polygon)
    {
        if (polygon == null || polygon.IsEmpty)
            yield break;

        // 1. Process the outer exterior shell
        foreach (var node in polygon.Shell.Pathify())
        {
            yield return node;
        }

        // 2. Process every interior inner ring or "hole"
        int innerCount = polygon.NumInteriorRings;
        for (int i = 0; i < innerCount; i++)
        {
            foreach (var node in polygon.Holes[i].Pathify())
            {
                yield return node;
            }
        }
    }
}
