using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Polygonize;
using SkiaSharp;
using Zenretia.Numerics;

namespace Zenretia.Cutting;

/// <summary>
/// The geometry that <see cref="CutCache"/> builds from a cut tree.
/// </summary>
public static class CutCacheExtensions
{
    /// <summary>
    /// The cuts of a block: the runs of positions that the knife passes while down.
    /// </summary>
    public static IEnumerable<LineString> OfCuts(this CutBlock block)
    {
        var run = new List<Coordinate>();
        CutPoint? position = null;
        foreach (var cmd in block.Cmds)
        {
            if (cmd.IsKnifeDown() && run.Count == 0 && position is CutPoint start)
            {
                run.Add(start.OfCoordinate());
            }
            else if (cmd.IsKnifeUp())
            {
                if (run.Count > 1)
                    yield return new LineString([.. run]);
                run.Clear();
            }
            if (cmd.Point() is CutPoint point)
            {
                if (run.Count > 0)
                    run.Add(point.OfCoordinate());
                position = point;
            }
        }
        if (run.Count > 1)
            yield return new LineString([.. run]);
    }

    /// <summary>
    /// The moves with the knife up from <paramref name="start"/> through the blocks in order.
    /// </summary>
    public static IEnumerable<LineString> OfRoute(this IEnumerable<CutBlock> blocks, Vector2d start)
    {
        var position = new Coordinate(start.X, start.Y);
        var isKnifeDown = false;
        foreach (var cmd in blocks.SelectMany(x => x.Cmds))
        {
            if (cmd.IsKnifeDown())
                isKnifeDown = true;
            else if (cmd.IsKnifeUp())
                isKnifeDown = false;
            if (cmd.Point() is CutPoint point)
            {
                var next = point.OfCoordinate();
                if (!isKnifeDown && !next.Equals2D(position))
                    yield return new LineString([position, next]);
                position = next;
            }
        }
    }

    public static MultiLineString OfLines(this IEnumerable<LineString> lines) =>
        new([.. lines]);

    /// <summary>
    /// The area that the cuts close, or the cuts themselves where they close none.
    /// </summary>
    public static Geometry OfGeometry(this MultiLineString lines)
    {
        var polygonizer = new Polygonizer();
        polygonizer.Add(lines.Union());
        var polygons = polygonizer.GetPolygons();
        return polygons.Count == 0 ? lines : lines.Factory.BuildGeometry(polygons).Union();
    }

    public static SKPath OfGeometry(this Geometry geometry)
    {
        var path = new SKPath();
        for (var i = 0; i < geometry.NumGeometries; i++)
        {
            var part = geometry.GetGeometryN(i);
            Geometry[] rings = part is Polygon polygon ? [polygon.Shell, .. polygon.Holes] : [part];
            foreach (var ring in rings)
            {
                var points = ring.Coordinates.Select(x => new SKPoint((float)x.X, (float)x.Y)).ToArray();
                if (points.Length == 0)
                    continue;
                path.MoveTo(points[0]);
                foreach (var point in points.Skip(1))
                    path.LineTo(point);
                if (ring is LinearRing)
                    path.Close();
            }
        }
        return path;
    }

    public static IEnumerable<CutPoint> OfOutline(this CutPiece piece) => piece.GetPoints();

    public static Coordinate OfCoordinate(this CutPoint point) => new(point.X, point.Y);

    public static Vector2d OfCenter(this IList<Coordinate> coordinates) =>
        new(coordinates.Average(x => x.X), coordinates.Average(x => x.Y));
}
