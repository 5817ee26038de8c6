/*
 * Finds which input entities lie along the outer outline of their combined shape.
 * GetBoundaryEntities gathers path segments, circles and arcs as candidates, then asks
 * ToPolygonPositions for the outline positions. That helper turns the entities into paths, has
 * SnapPathEndpoints move matching end vertices onto one point, unions the paths as
 * NetTopologySuite line strings, polygonizes them and reads back exterior rings. Each outline edge
 * is then sampled and matched to a candidate, and the owners of the matches are grouped into
 * chains to pick the result. SnapPathEndpoints changes vertex positions in place on the paths it
 * is given.
 */
namespace Zenretia.CAD.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Zenretia.Geometrics;
    using Zenretia.Numerics;
    using NetTopologySuite.Geometries;
    using NetTopologySuite.Operation.Polygonize;
    using NetTopologySuite.Operation.Union;
    using NetTopologySuite.Operation.Predicate;

    /// <summary>
    /// A static class whose methods provide commonly used entity operations.
    /// </summary>
    public static partial class CExtensions
    {
        /// <summary>
        /// Makes the boundary of the current set of entities, if possible.
        /// </summary>
        /// <param name="entities">The list of entities from which to generate the boundary.</param>
        /// <returns>The entities that lie along the boundary of the combined geometry.</returns>
        public static List<CEntity> GetBoundaryEntities(this List<CEntity> entities)
        {
            // Any exception thrown during the search, including one rethrown by
            // ToPolygonPositions, ends in an empty list rather than reaching the caller.
            try
            {
                // Candidates are CObject because they mix path segments with whole circles and
                // arcs, so one outline edge can match a single segment of a path.
                var boundary = new List<CObject>();

                // Collect the segments of paths, circles and arcs as boundary candidates.

                foreach (var entity in entities)
                {
                    if (entity is CPath path)
                    {
                        boundary.AddRange(path.Segments);

                        continue;
                    }

                    if (entity is CCircle circle)
                    {
                        boundary.Add(circle);

                        continue;
                    }

                    if (entity is Arc arc)
                    {
                        boundary.Add(arc);
                    }
                }

                // The outline is built from the entities themselves, not from the candidate list;
                // the two only meet in the matching loop below.
                var vertices = entities
                    .ToPolygonPositions();

                // Fewer than two positions cannot form an edge, so nothing can be matched.
                if (vertices.Count < 2)
                {
                    return [];
                }

                // Drop the first point when it coincides with the last one.

                if (vertices[0].Position.IsNear(vertices[^1].Position, IntConstants.DoubleConstant(2)))
                {
                    // The modulo index below already makes a closing edge from last back to first,
                    // so a repeated first point would add a near-zero edge.
                    vertices.RemoveAt(0);
                }

                var matches = new List<CEntity>();

                for (int i = 0; i < vertices.Count; i++)
                {
                    var p0 = vertices[i].Position;
                    // Wraps around: for 4 positions the edges are 0-1, 1-2, 2-3 and 3-0.
                    var next = (i + 1) % vertices.Count;
                    var p1 = vertices[next].Position;
                    var direction = p1 - p0;

                    // If the segment is too short, skip it.
                    if (direction.Length < IntConstants.DoubleConstant(2))
                    {
                        continue;
                    }

                    // The sample loop skips the first and last entries of this list, so touching a
                    // candidate only at a shared corner is not enough to match it.
                    var samples = (p0, p1).DividePoints(IntConstants.IntConstant(6)).ToList();

                    CObject entity = null;

                    // Find the first candidate that every inner sample of the segment lies on.

                    foreach (var item in boundary)
                    {
                        // Open CSegments get the tighter DoubleConstant(2) tolerance; every other
                        // candidate gets the looser DoubleConstant(28) one.
                        var tolerance = IntConstants.DoubleConstant(28);

                        if (item is CSegment segment && segment.IsOpen())
                        {
                            tolerance = IntConstants.DoubleConstant(2);
                        }

                        var onItem = true;

                        for (int j = 1; j < samples.Count - 1; j++)
                        {
                            var sample = samples[j];

                            // A failed lookup or an empty nearest point rules the candidate out
                            // for this edge.
                            if (!item.GetNearest(sample, out Vector2d? nearest, out _, out _, false) || !nearest.HasValue)
                            {
                                onItem = false;

                                break;
                            }

                            var offset = (nearest - sample).Value;

                            // The test is strict, so an offset exactly equal to the tolerance
                            // fails.
                            if (offset.Length >= tolerance)
                            {
                                onItem = false;

                                break;
                            }
                        }

                        // The first fitting candidate wins, and candidates follow entity order, so
                        // earlier entities take precedence when several fit.
                        if (onItem)
                        {
                            entity = item;

                            break;
                        }
                    }

                    if (null != entity)
                    {
                        // The matched piece is mapped to its owning entity; null owners and
                        // repeats are skipped, so an entity appears once even if many outline
                        // edges hit its segments.
                        var owner = entity.TakeToEntity();

                        if (owner != null && !matches.Contains(owner))
                        {
                            matches.Add(owner);
                        }
                    }
                }

                if (matches.Count == 0)
                {
                    return [];
                }

                // Each chain is a tuple whose Item1 holds its entities and whose Item3 flag
                // decides below which chains may be returned.
                var chains = matches.GetGroup();

                if (chains.Count == 0)
                {
                    return [];
                }

                // With one flagged chain the match list is returned as is, in match order rather
                // than chain order.
                if (chains.Count == 1 && chains[0].Item3)
                {
                    return matches;
                }

                List<CEntity> result = [];

                // Otherwise the largest flagged chain is kept; because of <=, a later chain of
                // equal size replaces an earlier one, and if none is flagged the result stays
                // empty.
                foreach (var chain in chains)
                {
                    if (chain.Item3 && result.Count <= chain.Item1.Count)
                    {
                        result = [.. chain.Item1.Cast<CEntity>()];
                    }
                }

                return result;
            }
            catch (Exception)
            {
                return [];
            }
        }

        /// <summary>
        /// A private method that returns points that make a bounding region.
        /// </summary>
        /// <param name="m">The list of entities from which to generate the boundary points.</param>
        /// <returns>A list of positions that define the boundary of the combined geometry.</returns>
        private static List<CPosition> ToPolygonPositions(this List<CEntity> m)
        {
            // entities holds the converted paths; points maps each path to its line string.
            var entities = new List<CPath>();
            var points = new Dictionary<CPath, Geometry>();

            // Paths with both end vertices, circles and arcs are converted to paths.

            foreach (var item in m)
            {
                if (item is CPath path)
                {
                    // Only paths whose first and last edges both have end vertices are kept.
                    var vFirst = path.Segments[0].Edges[0].Start;

                    var segments = path.Segments;
                    var edges = segments[segments.Count - 1].Edges;
                    var vLast = edges[edges.Count - 1].End;

                    if (vFirst != null && vLast != null)
                    {
                        entities.Add(path.Open(false));
                    }

                    continue;
                }

                if (item is CCircle circle)
                {
                    entities.Add(circle.ToPath());

                    continue;
                }

                if (item is Arc arc)
                {
                    entities.Add(arc.ConvertPath());
                }
            }

            // No paths, empty shape.

            if (entities.Count == 0)
            {
                return [];
            }

            // Snap the end points of the paths together.

            entities = SnapPathEndpoints(entities, IntConstants.IntConstant(3));

            // Build the geometries and polygonize.

            foreach (var bIndex in entities)
            {
                // Each path is sampled with DoubleConstant(8) and turned into NetTopologySuite
                // coordinates.
                var baseShape = bIndex
                    .ToPoints(IntConstants.DoubleConstant(8))
                    .ToCoordinate()
                    .ToList();

                // Ensure line closure.

                if (bIndex.IsClosed && !baseShape[0].Equals2D(baseShape[^1]))
                {
                    // Closed paths get their first coordinate appended so the line string ends
                    // where it starts.
                    baseShape.Add(baseShape[0]);
                }

                var currentShape = new LineString(baseShape
                    .ToArray());

                points.Add(bIndex, currentShape);
            }

            var geometries = points
                .Values
                .ToList();

            if (geometries.Count == 1)
            {
                // A lone geometry is doubled, so the union loop below still runs twice.
                geometries.Add(geometries[0]);
            }

            // Unioning line strings one by one from an empty collection nodes them at their
            // crossings, which the polygonizer needs to find shared corners.
            Geometry shape = GeometryCollection.Empty;

            for (int i = 0; i < geometries.Count; i++)
            {
                try
                {
                    shape = shape.Union(geometries[i]);
                }
                catch (Exception exception)
                {
                    // A failure whose HResult equals IntConstant(70) drops just that geometry; any
                    // other failure is rethrown.
                    if (exception.HResult == IntConstants.IntConstant(70))
                    {
                        continue;
                    }

                    throw;
                }
            }

            var polygonizer = new Polygonizer();

            // The polygonizer forms polygons from the closed rings of the noded lines.
            polygonizer.Add(shape);

            var geometry = polygonizer.GetPolygons().ToList();

            if (entities.Count == 1)
            {
                // With a single path its line string is added as well, so an outline can still
                // come from a path that encloses no area.
                geometry.Add
                (
                    new LineString(entities[0]
                        .ToPoints(IntConstants.DoubleConstant(8))
                        .ToCoordinate())
                );
            }

            if (geometry.Count > 0)
            {
                // The merged result's type picks the branch: a MultiPolygon gives one path per
                // exterior ring, a Polygon its exterior ring, a LineString its own coordinates;
                // holes are not read.
                var curveGeometry = UnaryUnionOp.Union(geometry.ToArray());

                List<CPath> cShapeData = [];

                if (curveGeometry is MultiPolygon multiPolygon)
                {
                    foreach (var polygon in multiPolygon)
                    {
                        var coordinates = ((Polygon)polygon)
                            .ExteriorRing
                            .Coordinates;

                        var polygonLine = coordinates
                            .Select(coord => new Vector2d(coord.X, coord.Y))
                            .ToList()
                            .ToCPath();

                        cShapeData.Add(polygonLine);
                    }

                    // GetPositions flattens the ring paths into one position list.
                    return cShapeData.GetPositions().ToList();
                }

                if (curveGeometry is Polygon polygon0)
                {
                    var coordinates = polygon0.ExteriorRing.Coordinates;

                    var polygonLine = coordinates
                        .Select(coord => new Vector2d(coord.X, coord.Y))
                        .ToList()
                        .ToCPath();

                    cShapeData.Add(polygonLine);

                    return cShapeData.GetPositions().ToList();
                }

                if (curveGeometry is LineString lineString)
                {
                    var coordinates = lineString.Coordinates;
                    var polygonLine = coordinates
                        .Select(coord => new Vector2d(coord.X, coord.Y))
                        .ToList()
                        .ToCPath();

                    cShapeData.Add(polygonLine);

                    return cShapeData.GetPositions().ToList();
                }

                // Any other result type throws, which GetBoundaryEntities turns into an empty
                // list.
                throw new InvalidOperationException("The geometry type is not supported.");
            }

            // Reached when polygonizing gave no geometry at all.
            return [];
        }

        private static List<CPath> SnapPathEndpoints(List<CPath> m, int n = 3)
        {
            // Collect the end points of every path.

            List<Vector2d> bounds = [];

            foreach (var item in m)
            {
                // End points come from PrevVertex of the first edge and NextVertex of the last
                // edge.
                var point1 = item.Segments[0].Edges[0].PrevVertex;

                var segments = item.Segments;
                var edges = segments[segments.Count - 1].Edges;
                var point2 = edges[edges.Count - 1].NextVertex;

                // A path missing either end vertex contributes no points and is left unsnapped.
                if (point1 == null || point2 == null)
                {
                    continue;
                }

                bounds.AddRange([point1.Position, point2.Position]);
            }

            // Group the end points that meet.

            List<List<Vector2d>> groups = [];

            foreach (var point in bounds)
            {
                var grouped = false;

                foreach (var group in groups)
                {
                    // Grouping uses exact equality, so only identical positions share a group;
                    // nearly equal ends stay apart.
                    if (group.Any(p => p.Equals(point)))
                    {
                        group.Add(point);
                        grouped = true;

                        break;
                    }
                }

                if (!grouped)
                {
                    groups.Add([point]);
                }
            }

            // Every end point of a group moves to the snapped first point of that group.

            Dictionary<Vector2d, Vector2d> paths = new();

            // Each group maps every member, keyed by its original position, to Snap(n) of its
            // first point; equal keys simply overwrite with the same value.
            foreach (var group in groups)
            {
                var snapped = group[0].Snap(n);

                foreach (var point in group)
                {
                    paths[point] = snapped;
                }
            }

            foreach (var item in m)
            {
                var point1 = item.Segments[0].Edges[0].PrevVertex;

                // The lookup uses the vertex's current position, which still equals a key
                // collected above.
                if (point1 != null && paths.TryGetValue(point1.Position, out Vector2d value))
                {
                    // The vertex is moved in place, so the path's own geometry changes.
                    point1.Position = value;
                }

                var segments = item.Segments;
                var edges = segments[segments.Count - 1].Edges;
                var point2 = edges[edges.Count - 1].NextVertex;

                if (point2 != null && paths.TryGetValue(point2.Position, out Vector2d value2))
                {
                    point2.Position = value2;
                }

                // UpdateTag runs after both ends may have moved.
                item.UpdateTag();
            }

            // The same list instance comes back, now holding the moved paths.
            return m;
        }
    }
}
