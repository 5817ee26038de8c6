/*
 * Partial members of CPath that build a grain line across the path and add, insert or remove
 * vertices. CreateGrain sends a probe line through the centre of the bounds along the rotated
 * CurveVector and picks a chord between two crossings. It then returns a new line path of type
 * Grain centred on that chord. Add, Insert and InsertGrading splice a new CVertex into the edge
 * and segment lists and then call Refresh. Vertices within 2.0 of a given point count as already
 * present, and Insert and Remove first require CanOperate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public partial class CPath : CCurve, IDirectionObject
    {
        public CPath? CreateGrain(double angle = Math.PI / 2.0)
        {
            if (this == null)
            {
                return null;
            }

            if (this.CountVertices() == 0)
            {
                return null;
            }

            // The direction is CurveVector turned by angle, which by default is a quarter turn. It
            // is normalized so that scaling it by a length gives a step of exactly that length.
            var v = this.CurveVector.Rotate(angle).Normalize();

            Vector2d? firstPoint = null;
            Vector2d? secondPoint = null;

            var bounds = this.Bounds;
            var center = bounds.Center();
            bounds = this.Bounds;
            var width = bounds.Width;
            bounds = this.Bounds;
            // Half of a step this long in each direction already reaches past the bounds, so the
            // probe line crosses the whole outline. For example, width 3 and height 4 give a
            // diagonal of 5.
            var diagonal = Math.Sqrt(Math.Pow(width, 2.0) + Math.Pow(bounds.Height, 2.0));

            var startP = center + v * diagonal;
            var targetV = center + (-v) * diagonal;

            var dists = this.IntersectionPoints(startP, targetV, true);
            // With fewer than two crossings there is no chord, so a chord as long as the bounds
            // height is centred on the bounds centre instead.
            if (dists.Count <= 1)
            {
                bounds = this.Bounds;
                var halfHeight = bounds.Height * 0.5;
                firstPoint = center + v * halfHeight;
                secondPoint = center + (-v) * halfHeight;
            }
            else
            {
                // Each crossing is keyed by its distance from targetV and sorted, so neighbouring
                // entries are neighbours along the probe line.
                List<Tuple<double, Vector2d>> tuples1 = new List<Tuple<double, Vector2d>>();
                foreach (var crossPoint in dists)
                {
                    var line1 = targetV - crossPoint;
                    var dist1 = line1.Length;
                    tuples1.Add(new Tuple<double, Vector2d>(dist1, crossPoint));
                }
                tuples1.Sort((a, b) => a.Item1.CompareTo(b.Item1));

                List<List<Vector2d>> preservedPointLists = [[]];

                // This pairs each crossing with the next, so n crossings give n-1 pairs. For
                // example, 4 crossings give (0,1), (1,2) and (2,3). The inner check stops an empty
                // list from being added after the last pair.
                for (int j = 0; j < tuples1.Count - 1; j++)
                {
                    preservedPointLists[j].Add(tuples1[j].Item2);
                    preservedPointLists[j].Add(tuples1[j + 1].Item2);
                    if (j != tuples1.Count - 2)
                    {
                        preservedPointLists.Add([]);
                    }
                }

                // Exactly two crossings give one pair, which is taken without the inside test.
                if (preservedPointLists.Count == 1)
                {
                    firstPoint = preservedPointLists[0][0];
                    secondPoint = preservedPointLists[0][1];
                }
                else if (preservedPointLists.Count > 1)
                {
                    // A pair counts only if its midpoint lies inside the outline of the points from
                    // ToPoints(1.0). The longest such pair wins, and if none match, both points
                    // stay null.
                    double maxDist = 0.0;
                    var ePoints = this.ToPoints(1.0).ToList();
                    foreach (var contour in preservedPointLists)
                    {
                        var midPoint = (contour[0] + contour[1]) * 0.5;
                        if (ePoints.IsInside(midPoint))
                        {
                            var line = contour[1] - contour[0];
                            var dist = line.Length;
                            if (dist > maxDist)
                            {
                                maxDist = dist;
                                firstPoint = contour[0];
                                secondPoint = contour[1];
                            }
                        }
                    }
                }
            }

            CPath? path = null;
            if (firstPoint.HasValue && secondPoint.HasValue)
            {
                var difference = secondPoint - firstPoint;
                // The half length is 18 times the chord length, with a floor of 7. A chord of 0.5
                // gives 9, and a chord of 0.2 gives 3.6, which is raised to 7.
                var halfLength = difference.Value.Length * 36.0 * 0.5;

                if (halfLength < 7.0)
                {
                    halfLength = 7.0;
                }

                var sum = firstPoint + secondPoint;
                var middle = sum.Value * 0.5;
                // The resulting line runs along v, is centred on the chord midpoint and is 2 ×
                // halfLength long.
                var point1 = middle + (-v) * halfLength;
                var point2 = middle + v * halfLength;

                // The grain is a separate one-segment path and is not linked into this path's
                // vertices.
                path = new CPath(CSegment.CreateLine(point1, point2));
                path.CommonType = CCommonType.Grain;
                path.Style = CStyle.FromSettings(CSettings.Current);
            }

            if (path != null)
            {
                path.Refresh();
            }

            return path;
        }

        /// <summary>
        /// 点を追加する
        /// </summary>
        public void Add(Vector2d point, bool isStart = false, bool isControl = false, bool allowTheSamePoint = false)
        {
            // Adding needs at least one segment, because the ends come from the first edge of the
            // first segment and the last edge of the last segment.
            if (this.Segments.Count == 0)
            {
                return;
            }

            var firstVertex = this.Segments[0].Edges[0].PrevVertex;
            var segments = this.Segments;
            var lastEdges = segments[segments.Count - 1].Edges;
            var endVertex = lastEdges[lastEdges.Count - 1].NextVertex;

            if (firstVertex == null ||
                endVertex == null)
            {
                return;
            }

            var addVertex = new CVertex(point);

            CEdge edge;

            if (isStart)
            {
                if (allowTheSamePoint == false)
                {
                    // Unless allowTheSamePoint is set, a point within 2.0 of the current start is
                    // ignored and nothing changes.
                    if (point.IsNear(firstVertex.Position, 2.0))
                    {
                        return;
                    }
                }

                // The edge runs from the new vertex into the old start, so the path keeps its
                // direction.
                edge = addVertex.ConnectTo(firstVertex);

                // As a control point the edge joins the first segment, and the old start becomes
                // an interior vertex of it. Otherwise the edge becomes a new one-edge segment at
                // the front.
                if (isControl)
                {
                    this.Segments[0].Edges.Insert(0, edge);
                    firstVertex.ChangeControl(true);
                }
                else
                {
                    this.Segments.Insert(0, edge.ToSegment());
                }
            }
            else
            {
                if (allowTheSamePoint == false)
                {
                    if (point.IsNear(endVertex.Position, 2.0))
                    {
                        return;
                    }
                }

                // At the end the edge runs from the old end vertex to the new one, again keeping
                // the direction.
                edge = endVertex.ConnectTo(addVertex);
                if (isControl)
                {
                    var segment = this.Segments[^1];
                    segment.Edges.Add(edge);
                    endVertex.ChangeControl(false);
                }
                else
                {
                    this.Segments.Add(edge.ToSegment());
                }
            }

            // The new vertex is always marked as a control vertex before it takes data from its
            // neighbour through CopyFrom.
            addVertex.ChangeControl(true);

            if (isStart)
            {
                addVertex.CopyFrom(firstVertex);
                // The edge next to the old end vertex has its geometry invalidated when that
                // vertex has a previous edge. Otherwise its operators are backed up.
                if (firstVertex.HasPrev())
                {
                    firstVertex.PrevEdge?.InvalidateGeometry();
                }
                else
                {
                    firstVertex.BackupOperators();
                }
            }
            else
            {
                addVertex.CopyFrom(endVertex);
                if (endVertex.HasPrev())
                {
                    endVertex.NextEdge?.InvalidateGeometry();
                }
                else
                {
                    endVertex.BackupOperators();
                }
            }

            this.Refresh();
        }

        /// <summary>
        /// 点を挿入する
        /// </summary>
        public CVertex? Insert(Vector2d point, bool isControl)
        {
            // Insertion is refused when CanOperate fails.
            if (this.CanOperate() == false)
            {
                return null;
            }

            // A vertex already within 2.0 of the point means there is nothing to insert, and null
            // is returned.
            var vertex = this.VertexAtPosition(point, 2.0);
            if (vertex != null)
            {
                return null;
            }

            // IsNearEdges finds the edge within 1 of the point and the segment holding it. Only
            // edge1 and localSegment are used below.
            if (!this.IsNearEdges(point, 1, out var firstConnectedPoint, out var lastConnectedPoint, out var nearPoint, out var rad, out var flag, out var range, out var edge1, out var localSegment) ||
                edge1 == null ||
                localSegment == null)
            {
                return null;
            }

            vertex = new CVertex(point);

            // A control vertex splits edge1 inside its own segment. edge1 now ends at the new
            // vertex, and a new edge to the old next vertex follows it in the same list, so the
            // segment count stays the same.
            if (isControl)
            {
                if (ReferenceEquals(edge1, localSegment.Edges[0]) || ReferenceEquals(edge1, localSegment.Edges[^1]))
                {
                    var endPoint = edge1.NextVertex;

                    edge1.SetEndVertex(vertex);

                    var edge = vertex.ConnectTo(endPoint);
                    localSegment.Edges.Insert(localSegment.Edges.IndexOf(edge1) + 1, edge);
                }
                else
                {
                    // For an interior edge the far end is taken from the PrevVertex of the
                    // following edge rather than from edge1.NextVertex.
                    var nIndex = localSegment.Edges.IndexOf(edge1);

                    edge1.SetEndVertex(vertex);

                    var edge2 = vertex.ConnectTo(localSegment.Edges[nIndex + 1].PrevVertex);

                    localSegment.Edges.Insert(nIndex + 1, edge2);
                }
            }
            else
            {
                // A non-control vertex instead splits the path into segments at the new vertex,
                // and the new segment is placed right after localSegment.
                if (ReferenceEquals(edge1, localSegment.Edges[0]) || ReferenceEquals(edge1, localSegment.Edges[^1]))
                {
                    var nIndex = this.Segments.IndexOf(localSegment);

                    var endPoint = edge1.NextVertex;

                    edge1.SetEndVertex(vertex);

                    var pSegment = vertex.ConnectTo(endPoint);

                    this.Segments.Insert(nIndex + 1, pSegment.ToSegment());
                }
                else
                {
                    edge1.SetEndVertex(vertex);

                    var edgeIndex = localSegment.Edges.IndexOf(edge1);

                    // The edges that Split returns from edgeIndex+1 on get a new leading edge from
                    // the vertex, and together they form the new segment.
                    var edges = localSegment.Edges.Split(edgeIndex + 1, false).ToList();
                    edges.Insert(0, vertex.ConnectTo(edges[0].PrevVertex));

                    var nIndex = this.Segments.IndexOf(localSegment);

                    this.Segments.Insert(nIndex + 1, new CSegment(edges));
                }
            }

            // After splicing, the edges on both sides of the new vertex are invalidated and the
            // operation rails around it are rebuilt when it has a previous edge. Otherwise its
            // operators are backed up.
            if (vertex != null)
            {
                vertex.ChangeControl(vertex.IsControl);
                if (vertex.HasPrev())
                {
                    var prevEdge = vertex.PrevEdge;
                    if (prevEdge != null)
                    {
                        prevEdge.InvalidateGeometry();
                    }

                    var nextEdge = vertex.NextEdge;
                    if (nextEdge != null)
                    {
                        nextEdge.InvalidateGeometry();
                    }

                    this.Refresh();
                    this.RefreshOperationRails(vertex);
                }
                else
                {
                    vertex.BackupOperators();
                }
            }

            this.Refresh();

            return vertex;
        }

        /// <summary>
        /// The preconditions are the same as in Insert. The actual insertions, however, go through
        /// InsertGrading.
        /// </summary>
        public CVertex? InsertAfterSimplify(Vector2d point, bool isControl)
        {
            if (this.CanOperate() == false)
            {
                return null;
            }

            var vertex = this.VertexAtPosition(point, 2.0);
            if (vertex != null)
            {
                return null;
            }

            if (!this.IsNearEdges(point, 1.0, out var firstConnectedPoint, out var lastConnectedPoint, out var nearPoint, out var rad, out var flag, out var range, out var edge1, out var localSegment) ||
                edge1 == null ||
                localSegment == null)
            {
                return null;
            }

            // When the segment has notches, their locations are inserted as control vertices
            // first, then the requested point.
            if (localSegment.Notches.Any())
            {
                // The notch positions are copied before any insertion. Each one is inserted as a
                // control vertex ahead of the requested point.
                var reserveLocatons = localSegment.Notches.Select(n => n.Position).ToList();
                foreach (var v2 in reserveLocatons)
                {
                    this.InsertGrading(v2, true);
                }
            }

            return this.InsertGrading(point, isControl);
        }

        /// <summary>
        /// Unlike Insert, this does not check CanOperate. It returns the new vertex, the existing
        /// one within 2.0, or whatever InsertBackground returns.
        /// </summary>
        public CVertex? InsertGrading(Vector2d point, bool isControl)
        {
            var vertex = this.VertexAtPosition(point, 2.0);
            if (vertex == null)
            {
                vertex = this.InsertBackground(point, isControl);
            }
            else if (!vertex.HasPrev())
            {
                vertex.ChangeControl(true);
                this.Refresh();
                this.RefreshOperationRails(vertex);
            }

            return vertex;
        }

        public bool Remove(Vector2d position)
        {
            if (this.CanOperate() == false)
            {
                return false;
            }

            // The vertex within 2.0 of the position, which may be null, is passed on to the
            // Remove(CVertex) overload, and that overload's result is returned.
            var vertex = this.VertexAtPosition(position, 2.0);

            return this.Remove(vertex);
        }
    }
}
