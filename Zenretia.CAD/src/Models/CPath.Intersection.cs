/*
 * Intersection and measurement queries for a path built from segments and edges. Each intersection
 * query asks every segment or edge in turn and merges the hits, dropping any point within
 * Constants.Epsilon of one already kept. The nearest-point overloads choose one hit by distance to
 * a reference position. The self-intersection repair runs the detected hits through the Nts
 * helpers and copies this path's attributes onto the rebuilt path. Length queries measure along
 * the path from its start, or from its end when isStart is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zenretia.Numerics;
using Zenretia.Common;

namespace Zenretia.CAD.Models
{
	public partial class CPath
    {
        /// <summary>
        /// Returns the intersection point closest to any of the given positions. This is null when
        /// there are no hits or positions is empty; because the comparison is strict, the first
        /// point found wins a tie.
        /// </summary>
        public Vector2d? GetIntersection(CObject obj, List<Vector2d> positions, bool isInside = true)
        {
            var intersection = default(Vector2d?);
            var dist = Constants.Infinity;

            var tempPositions = GetIntersection(obj, isInside);
            if (tempPositions is { Count: > 0 })
            {
                foreach (var pt in tempPositions)
                {
                    foreach (var position in positions)
                    {
                        var vec = (pt - position);
                        var length = vec.GetLength();

                        // Only a strictly shorter distance replaces the current best, so the
                        // running minimum dist starts at Infinity and only decreases.
                        if (!(length < dist))
                        {
                            continue;
                        }

                        dist = length;

                        intersection = pt;
                    }
                }
            }
            return intersection;
        }

        /// <summary>
        /// Convenience overload that discards the per-hit target and tool objects.
        /// </summary>
        public List<Vector2d>? GetIntersection(
            CObject obj, bool isInside = true)
        {
            List<CObject>? targetObjects, toolObjects;
            return GetIntersection(obj, out targetObjects, out toolObjects, isInside);
        }

        /// <summary>
        /// The two out lists stay parallel to the returned list: entry i in each belongs to
        /// intersection i.
        /// </summary>
        public List<Vector2d>? GetIntersection(
            CObject obj, out List<CObject>? targetObjects, out List<CObject>? toolObjects, bool isInside = true)
        {
            targetObjects = new List<CObject>();
            toolObjects = new List<CObject>();

            var intersections = new List<Vector2d>();
            foreach (var targetSegment in Segments)
            {
                // The item lists from a segment are read at the same index as that segment's
                // intersections, so they must be at least as long as tempIntersections.
                var tempIntersections = targetSegment.GetIntersection(obj, out List<CObject>? targetItems, out List<CObject>? toolItems, isInside);
                for (var i = 0; i < tempIntersections.Count; i++)
                {
                    var intersection = tempIntersections[i];
                    // A point within Epsilon of an earlier hit is skipped together with its
                    // objects. This way a hit shared by two adjacent segments is reported once.
                    if (!intersection.IsNear(intersections, Constants.Epsilon))
                    {
                        intersections.Add(intersection);

                        targetObjects.Add(targetItems[i]);
                        toolObjects.Add(toolItems[i]);
                    }
                }
            }
            return intersections;
        }

        /// <summary>
        /// Returns the hit on the start–end line that lies nearest to position. The hit is replaced
        /// by the edge position that GetEdgePosition finds within Epsilon, when one is found.
        /// </summary>
        public Vector2d?
            GetIntersection(Vector2d start, Vector2d end, Vector2d position, bool isInside = true)
        {
            var length = Constants.Infinity;
            var result = default(Vector2d?);

            var tempIntersections = GetIntersection(start, end, isInside);
            foreach (var tempIntersection in tempIntersections)
            {
                var create = (tempIntersection - position).GetLength();
                if (create < length)
                {
                    length = create;

                    result = tempIntersection;
                    // Snapping runs only for a new best candidate, so the chosen result is the
                    // snapped form of the closest raw hit.
                    GetEdgePosition(tempIntersection, Constants.Epsilon, out Vector2d? position1);
                    if (position1 != null)
                    {
                        result = position1;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Collects the distinct crossings of every edge with the start–end line, in edge order.
        /// </summary>
        public List<Vector2d> GetIntersection(
            Vector2d start, Vector2d end, bool isInside = true)
        {
            var intersections = new List<Vector2d>();
            foreach (var edge in Edges())
            {
                var tempIntersections = edge.GetIntersection(start, end, isInside);
                foreach (var intersection in tempIntersections)
                {
                    if (!intersection.IsNear(intersections, Constants.Epsilon))
                    {
                        intersections.Add(intersection);
                    }
                }
            }
            return intersections;
        }

        /// <summary>
        /// Same merge as the line overload, but each edge is tested against the circle given by
        /// center and radius.
        /// </summary>
        public List<Vector2d> GetIntersection(
            Vector2d center, double radius, bool isInside = true)
        {
            var intersections = new List<Vector2d>();
            foreach (var edge in Edges())
            {
                var tempIntersections = edge.GetIntersection(center, radius, isInside);
                foreach (var intersection in tempIntersections)
                {
                    if (!intersection.IsNear(intersections, Constants.Epsilon))
                    {
                        intersections.Add(intersection);
                    }
                }
            }
            return intersections;
        }

        /// <summary>
        /// Casts a long line from position along a normal whose side is chosen by isCCW. It returns
        /// the hit nearest to position, or null when the segment gives no nearest point.
        /// </summary>
        public Vector2d?
            GetIntersection(CSegment segment, Vector2d position, bool isCCW)
        {
            if (this == null || segment == null)
            {
                return default;
            }

            segment.GetNearest(position, out var position2, out _, null);
            if (position2 != null)
            {
                var position1 = position;

                // The direction is the normal of the nearest-point vector, made unit length and
                // scaled to 10000 so the line reaches well past the path.
                var direction = ((position1 + position2.Value) - position1).GetNormal(isCCW).GetNormalize() * 10000;
                var end = position1 + direction;

                return GetIntersection(position1, end, position1, true);
            }
            return default;
        }

        /// <summary>
        /// Searches outward from start along normal. The probe first reaches interval units, then
        /// grows by 0.01 each step until a hit is found or the probe length reaches fullLength.
        /// Fewer steps are taken when interval starts larger.
        /// </summary>
        public Vector2d?
            GetIterateIntersection(Vector2d start, Vector2d normal, double interval = 5, double? fullLength = null)
        {
            var xNormal = normal.Normalize();
            if (fullLength == null)
            {
                // With no fullLength given, the search is bounded by the total path length.
                fullLength = GetLength();
            }

            var end = start + (xNormal * interval);
            // Passing end as the reference position makes the returned hit the one nearest the
            // probe tip.
            var position = GetIntersection(start, end, end, true);
            if (position != null)
            {
                return position;
            }

            while (interval < (fullLength.Value))
            {
                interval += 0.01f;

                end = start + (xNormal * interval);
                position = GetIntersection(start, end, end, true);
                if (position != null)
                {
                    return position;
                }
            }
            return default;
        }

        /// <summary>
        /// Reports whether the entity lies inside or touches this path. It is false for an open
        /// path and for entities whose bounds do not overlap.
        /// </summary>
        public bool IsInsideIntersection(CEntity entity)
        {
            if (!IsClosed)
            {
                return false;
            }

            var boundsA = GetBounds();
            var boundsB = entity.GetBounds();

            if (!boundsA.IntersectsWith(boundsB))
            {
                return false;
            }

            // The path is approximated as points with an epsilon of 5, and this rough outline is
            // what the tests below use.
            var rawVertices = GetApproximatePositions(epsilon: 5);

            IEnumerable<Vector2d>? verticesB;

            // Line symbols provide their own position list; every other entity goes through
            // GetVertices.
            var line = entity as CLineSymbol;
            if (line != null)
            {
                verticesB = line.Positions().Select(n => n.Position);
            }
            else
            {
                verticesB = GetVertices(entity).Select(v => v.Position);
            }

            if (MathUtil.IsInTriangle(rawVertices, verticesB, 0))
            {
                return true;
            }

            // Frames get a second chance: any frame vertex that equals an outline point or is
            // contained by the path counts as inside.
            if (entity is CFrame)
            {
                foreach (var position in verticesB)
                {
                    if (rawVertices.Contains(position))
                    {
                        return true;
                    }

                    if (this.ContainsPoint(position))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The out list is always set, and is empty when there are no hits.
        /// </summary>
        public bool HasSelfIntersection(out List<Vector2d>? kinkPoints)
        {
            var hits = SelfIntersectionHit.GetHits(this);
            kinkPoints = hits.Select(h => h.Position).ToList();
            return kinkPoints.Count > 0;
        }

        /// <summary>
        /// Removes self-intersections from a path whose ends meet. kinkPoints holds the detected
        /// hits. The original instance is returned whenever any step cannot proceed.
        /// </summary>
        public CPath RemoveClosedSelfIntersections(out List<Vector2d>? kinkPoints)
        {
            kinkPoints = new();

            // A path flagged closed by its curve mask, or one with no segments, is returned
            // unchanged with an empty kink list.
            if (this.GetValueByEnum(CurveMaskEnum.IsClosed) || (Segments.Count == 0))
            {
                return this;
            }

            var vertex = this.Segments[0].Edges[0].StartVertex;
            var lastEdges = this.Segments[Segments.Count - 1].Edges;
            var vertex2 = lastEdges[lastEdges.Count - 1].EndVertex;

            if (vertex == null || vertex2 == null)
            {
                return this;
            }
            // An open path qualifies only when its first start vertex and last end vertex are
            // within Epsilon of each other.
            if (!IsClosed && (vertex.Position.DistanceTo(vertex2.Position) > Constants.Epsilon))
            {
                return this;
            }

            var hits = SelfIntersectionHit.GetHits(this);

            bool hasHits = hits.Count > 0;
            if (!hasHits)
            {
                return this;
            }

            kinkPoints = hits.Select(h => h.Position).ToList();

            CPath? normalized = this;
            if (!IsClosed)
            {
                // Open paths are worked on as a clone. Validation skips the self-intersection
                // check, which would otherwise always fail here.
                normalized = this.Clone(isPicking: false) as CPath;
                if (normalized == null || !normalized.IsValid(shouldCheckSelfIntersection: false))
                {
                    return this;
                }
            }

            var cleaned = NtsPolygon.RemovePositions(normalized, hits);
            if (cleaned == null)
            {
                return this;
            }

            // The rebuilt path starts at the original first vertex, is built with isCCW false, and
            // takes on this path's attributes before its geometry is refreshed.
            var repaired = NtsGeometryBuilder.CreatePath(cleaned, vertex.Position, isCCW: false);
            repaired.CopyAttribute(this);
            repaired.UpdateGeometry();
            return repaired;
        }

        /// <summary>
        /// Measures along the path to position, searching within Epsilon.
        /// </summary>
        public double GetLength(
            Vector2d position, bool isStart = true)
        {
            Vector2d? lengthPoint, tangent, normal;
            double? curvature;
            CEdge? lengthEdge;
            CSegment? lengthSegment;

            return GetLength(position, Constants.Epsilon, out lengthPoint, out tangent, out normal, out curvature, out lengthEdge, out lengthSegment, isStart);
        }

        public double GetLength(
            Vector2d position, double maxDistance,
            out Vector2d? lengthPoint, out Vector2d? tangent, out Vector2d? normal,
            out double? curvature, out CEdge? lengthEdge, out CSegment? lengthSegment, bool isStart = true)
        {
            // When the position is not found on the path, the full length is returned unchanged.
            var length = GetLength();
            if (GetEdgePosition(position, maxDistance,
                out lengthPoint, out tangent, out normal, out curvature, out _, out var tempLength,
                out lengthEdge, out lengthSegment))
            {
                // For example, with a total of 100 and a found length of 30, the result is 30 from
                // the start or 70 from the end.
                if (isStart)
                {
                    length = tempLength;
                }
                else
                {
                    length -= tempLength;
                }

                // On a closed path, the first vertex is also the last. A position there is
                // resolved to length 0 on the first segment when measuring from the start, or on
                // the last segment when measuring from the end.
                if (IsClosed)
                {
                    var firstVertex = this.Segments[0].Edges[0].StartVertex.Position;
                    if (position.IsNear(firstVertex, Constants.Epsilon))
                    {
                        if (isStart)
                        {
                            Segments[0].GetNearest(position, maxDistance,
                                out lengthPoint, out tangent, out normal, out curvature, out _, out _, out lengthEdge);
                            length = 0;
                            lengthSegment = Segments[0];
                        }
                        else
                        {
                            var lastSegment = Segments[Segments.Count - 1];
                            lastSegment.GetNearest(position, maxDistance,
                                out lengthPoint, out tangent, out normal, out curvature, out _, out _, out lengthEdge);
                            length = 0;
                            lengthSegment = lastSegment;
                        }
                    }
                }
            }
            return length;
        }

        /// <summary>
        /// Returns the point at half the total length; for a path of 80 this is the point 40 along
        /// it from the start.
        /// </summary>
        public Vector2d? GetMiddle()
        {
            Vector2d? tangent, normal;
            double? curvature;
            CEdge? lengthEdge;
            CSegment? lengthSegment;

            return GetPosition(GetLength() * 0.5,
                out tangent, out normal, out curvature, out lengthEdge, out lengthSegment, isStart: true);
        }
    }
}
