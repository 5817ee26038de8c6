/*
 * Removes and merges vertices of a CPath and reconnects the edges and segments around them. Remove
 * deletes one vertex, with separate handling for a single line, a single stroke and a general
 * multi-segment path, then re-marks end vertices or positions as closed and marks the path dirty.
 * RemoveSelectedVertices checks that enough vertices would remain, applies Remove to each selected
 * vertex starting from the last, and restores the EdgeIndex values at the path's ends.
 * MergeSelectedStuckVertices collapses short edges whose endpoints are both selected, and
 * RemoveSameVertices marks one endpoint of each near-zero-length edge as dirty. Closed paths with
 * fewer than 2 parents get the same IsClosed treatment of positions in several places.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Zenretia.Geometrics;
using Zenretia.Numerics;
namespace Zenretia.CAD.Models
{
    public partial class CPath
    {
        /// <summary>
        /// Returns false for a path without segments, for a null vertex, or when an adjacent edge
        /// has no owning segment. The code treats vertex.StartSegment as the edge that ends at the
        /// vertex and vertex.EndSegment as the edge that starts at it: bridging sets
        /// EndSegment.Point0 to StartSegment.Point0 and then drops StartSegment. The path shape is
        /// tested in this order: IsLine, then IsStroke, then the general case.
        /// </summary>
        public bool Remove(CVertex vertex)
        {

            if (!this.HasSegments)
            {
                return (false);
            }

            if (vertex == null)
            {
                return (false);
            }

            // The dirty flags on both adjacent edges are cleared before any branch runs, so they
            // stay cleared even when a later check returns false.
            if (vertex.StartSegment != null)
            {
                if (vertex.StartSegment.IsDirty)
                {
                    vertex.StartSegment.SetIsDirty(false);
                }
            }
            if (vertex.EndSegment != null)
            {
                if (vertex.EndSegment.IsDirty)
                {
                    vertex.EndSegment.SetIsDirty(false);
                }
            }

            // A line has one edge. Removing its Point0 first moves Point1 into Point0. In either
            // case Point1 then becomes null, so the edge keeps only the remaining point.
            if (this.IsLine)
            {
                CEdge firstEdge = this.Segments.GetSegment(0).Edges.GetEdge(0);
                if (vertex == firstEdge.Point0)
                {
                    firstEdge.Point0 = firstEdge.Point1;
                }
                firstEdge.Point1 = null;
                SetIsDirty();
                return (true);
            }

            if (this.IsStroke)
            {
                EdgeCollection edges = this.Segments.GetSegment(0).Edges;
                if (vertex.IsInner)
                {
                    // A closed stroke with fewer than 6 edges drops both edges around the vertex.
                    // Otherwise the two edges are joined: the leaving edge is pointed back at the
                    // arriving edge's start, and the arriving edge is removed. The join only
                    // happens when both edges exist.
                    if (this.IsClosed && edges.Count < 6)
                    {
                        if (vertex.StartSegment != null)
                            edges.RemoveEdge(vertex.StartSegment, true);
                        if (vertex.EndSegment != null)
                            edges.RemoveEdge(vertex.EndSegment, true);
                    }
                    else
                    {
                        if (vertex.StartSegment != null)
                        {
                            if (vertex.EndSegment != null)
                            {
                                vertex.EndSegment.Point0 = vertex.StartSegment.Point0;
                                edges.RemoveEdge(vertex.StartSegment, false);
                            }
                        }
                    }

                }
                else
                {
                    // For an end vertex of the stroke, the first edge is removed if the vertex is
                    // its Point0. Otherwise the last edge of the last segment is removed.
                    CEdge edge1 = this.Segments.GetSegment(0).Edges.GetEdge(0);
                    if (vertex != edge1.Point0)
                    {
                        SegmentCollection segs = this.Segments;
                        EdgeCollection edges2 = segs.GetSegment(segs.Count - 1).Edges;
                        edge1 = edges2.GetEdge(edges2.Count - 1);
                    }
                    edges.RemoveEdge(edge1, true);

                }


                // A closed stroke with fewer than 2 parents calls SaveDefault. An open stroke
                // marks its new first and last vertices as IsClosed.
                if (this.IsClosed)
                {
                    if (this.GetParents().ToList().Count < 2)
                        this.SaveDefault();

                }
                else
                {
                    CVertex start = this.Segments.GetSegment(0).Edges.GetEdge(0).Point0;
                    if (start != null)
                    {
                        if (!start.IsClosed)
                            start.IsClosed = true;
                    }
                    SegmentCollection segs = this.Segments;
                    EdgeCollection edges2 = segs.GetSegment(segs.Count - 1).Edges;
                    CVertex end = edges2.GetEdge(edges2.Count - 1).Point1;
                    if (end != null)
                    {
                        if (!end.IsClosed)
                            end.IsClosed = true;
                    }
                }
                SetIsDirty();
                return (true);
            }
            // Handles a vertex at an end of a general path. If EndSegment is null, the vertex is
            // taken as the last point; if only StartSegment is null, it is taken as the first
            // point. A closed segment at that end is removed whole, while an open one loses only
            // its end edge.
            if (vertex.StartSegment == null || vertex.EndSegment == null)
            {
                CSegment segment = this.Segments.GetSegment(0);
                CEdge edge = segment.Edges.GetEdge(0);
                if (vertex.EndSegment == null)
                {
                    SegmentCollection segs = this.Segments;
                    segment = segs.GetSegment(segs.Count - 1);
                    EdgeCollection lastEdges = segment.Edges;
                    edge = lastEdges.GetEdge(lastEdges.Count - 1);
                }
                if (segment.IsClosed)
                {
                    this.Segments.RemoveSegment(segment, true);
                }
                else
                {
                    segment.Edges.RemoveEdge(edge, true);
                }
            }
            else
            {
                List<CEdge> edges = this.GetEdges().ToList();
                // Applies the same 6-edge rule as the stroke branch, counted over all edges of the
                // path. Each adjacent edge is removed, or its whole segment is removed if that
                // segment is closed.
                if (this.IsClosed && edges.Count < 6)
                {
                    if (vertex.StartSegment.Segment != null)
                    {
                        CSegment startSegment = vertex.StartSegment.Segment;
                        if (startSegment.IsClosed)
                            this.Segments.RemoveSegment(startSegment, true);
                        else
                            startSegment.Edges.RemoveEdge(vertex.StartSegment, true);
                    }
                    if (vertex.EndSegment.Segment != null)
                    {
                        CSegment endSegment = vertex.EndSegment.Segment;
                        if (endSegment.IsClosed)
                            this.Segments.RemoveSegment(endSegment, true);
                        else
                            endSegment.Edges.RemoveEdge(vertex.EndSegment, true);
                    }
                }
                else
                {
                    // Otherwise the two adjacent edges are merged: EndSegment is redirected to
                    // start where StartSegment starts, and StartSegment is dropped.
                    CEdge firstEdge = vertex.StartSegment;
                    CSegment firstSegment = firstEdge.Segment;
                    // Returns false before any edge is changed if the arriving edge belongs to no
                    // segment.
                    if ((firstSegment == null))
                        return (false);
                    if (vertex.IsInner)
                    {
                        vertex.EndSegment.Point0 = firstEdge.Point0;
                        firstSegment.Edges.RemoveEdge(firstEdge, false);
                    }
                    else
                    {
                        // A non-inner vertex with both neighbours sits where two segments meet. If
                        // the arriving edge's segment is closed, that whole segment is removed
                        // after the bridge.
                        if (firstSegment.IsClosed)
                        {
                            vertex.EndSegment.Point0 = firstEdge.Point0;
                            this.Segments.RemoveSegment(firstSegment, false);
                        }
                        else
                        {
                            // Otherwise the two open segments are fused. After the arriving edge
                            // is dropped, the second segment's edges are appended to the first and
                            // the second segment is removed.
                            CSegment secondSegment = vertex.EndSegment.Segment;
                            if ((secondSegment == null))
                                return (false);
                            vertex.EndSegment.Point0 = firstEdge.Point0;
                            firstSegment.Edges.RemoveEdge(firstEdge, false);
                            firstSegment.Edges.AddRange(secondSegment.Edges);
                            this.Segments.RemoveSegment(secondSegment, false);
                        }

                    }
                }
            }

            // After the edit, an open path re-marks its first and last vertices as IsClosed.
            if (!this.IsClosed)
            {
                CVertex first = this.Segments.GetSegment(0).Edges.GetEdge(0).Point0;
                if (first != null)
                {
                    if (!first.IsClosed)
                        first.IsClosed = true;
                }
                SegmentCollection segs = this.Segments;
                EdgeCollection edges = segs.GetSegment(segs.Count - 1).Edges;
                CVertex end = edges.GetEdge(edges.Count - 1).Point1;
                if (end != null)
                {
                    if (!end.IsClosed)
                        end.IsClosed = true;
                }
            }
            else
            {
                // A closed path with fewer than 2 parents marks positions as IsClosed one by one.
                // It re-reads the parent count on each pass and stops as soon as the count reaches
                // 2.
                if (this.GetParents().ToList().Count < 2)
                {
                    foreach (CPosition position in this.GetPositions())
                    {
                        if (this.GetParents().ToList().Count == 2)
                            break;
                        if (!position.IsClosed)
                            position.IsClosed = true;
                    }

                }
            }
            SetIsDirty();
            return (true);
        }
        /// <summary>
        /// Returns true when there is nothing to do, false when too few vertices would remain, and
        /// true after removal. With keepClosed at least 3 vertices must remain, otherwise at least
        /// 2. For example, with 5 vertices and 3 selected, 2 would remain, so keepClosed=true
        /// returns false while keepClosed=false goes ahead.
        /// </summary>
        public bool RemoveSelectedVertices(bool keepClosed = true)
        {
            CVertex start = this.Segments.GetSegment(0).Edges.GetEdge(0).Point0;
            SegmentCollection segs = this.Segments;
            EdgeCollection edges = segs.GetSegment(segs.Count - 1).Edges;
            CVertex end = edges.GetEdge(edges.Count - 1).Point1;

            // If either end vertex is missing, nothing is removed and true is returned.
            if ((start == null) || (end == null))
            {
                return (true);
            }
            // Saves the EdgeIndex of the current first and last vertices so it can be put back on
            // whichever vertices end up at the ends.
            int? i = start.EdgeIndex;
            int? j = end.EdgeIndex;

            List<CVertex> vertexes = this.GetVertices().Where(v => v.IsSelected).ToList();
            if (vertexes.Count() == 0)
            {
                return (true);
            }

            if (keepClosed)
            {
                if (((this.GetVertices().Count() - vertexes.Count()) <= 2))
                {
                    return (false);
                }
            }
            else
            {
                if ((this.GetVertices().Count() - vertexes.Count()) <= 1)
                {
                    return (false);
                }
            }

            // Removes from the last selected vertex back to the first. The result of each Remove
            // call is not checked.
            for (int i2 = (vertexes.Count() - 1); (i2 >= 0); i2 = (i2 - 1))
            {
                CVertex vertex = vertexes[i2];
                this.Remove(vertex);
            }

            // Writes the saved indices to the new first Point0 and last Point1, even if the
            // original end vertices were removed.
            segs = this.Segments;
            edges = segs.GetSegment(0).Edges;
            edges.GetEdge(0).Point0.EdgeIndex = i;
            segs = this.Segments;
            edges = segs.GetSegment(segs.Count - 1).Edges;
            edges.GetEdge(edges.Count - 1).Point1.EdgeIndex = j;
            return (true);
        }
        /// <summary>
        /// Collapses each edge whose two endpoints are distinct, both selected and at most maxGap
        /// apart, and returns how many edges were collapsed. The segment and edge lists are copied
        /// with ToList, so removals during the loop do not disturb enumeration.
        /// </summary>
        public int MergeSelectedStuckVertices(double maxGap)
        {
            int num = 0;

            // Sets the vertex-count floor: 4 for a closed path, 2 for an open one. Once the count
            // is at or below it, the method returns num at once, without reaching the closing-flag
            // and SetIsDirty steps further down.
            int minCount = this.IsClosed ? 4 : 2;

            foreach (CSegment segment in this.Segments.ToList())
            {
                foreach (CEdge edge in segment.Edges.ToList())
                {
                    CVertex vertex1 = edge.Point0;
                    if (vertex1 == null)
                        continue;

                    CVertex vertex2 = edge.Point1;
                    if (vertex2 == null)
                        continue;

                    if (vertex1 == vertex2)
                        continue;

                    if (!vertex1.IsSelected || !vertex2.IsSelected)
                        continue;

                    Vector2d d = vertex1.Position - vertex2.Position;
                    if (this.GetVertices().Count() <= minCount)
                    {
                        return (num);
                    }

                    if (d.GetMagnitude() > maxGap)
                        continue;

                    // flag is true when vertex1's SelectionOrder is greater than or equal to
                    // vertex2's. dest is the vertex with the higher SelectionOrder (vertex1 on a
                    // tie) and src is the other. For example, orders 3 and 5 give flag false, src
                    // vertex1 and dest vertex2.
                    bool flag = !(vertex1.SelectionOrder < vertex2.SelectionOrder);

                    CVertex src = flag ? vertex2 : vertex1;
                    CVertex dest = flag ? vertex1 : vertex2;

                    // Attributes from src are carried into dest. Column and Row are copied only
                    // when dest's Column is still default, and Landmark only when dest has none.
                    if (!flag)
                    {
                        dest.CopyGrading(src);
                        if (dest.Column == default)
                        {
                            dest.Column = src.Column;
                            dest.Row = src.Row;
                        }

                    }
                    else
                    {
                        dest.CopyGrading(src);
                        if (dest.Column == default)
                        {
                            dest.Column = src.Column;
                            dest.Row = src.Row;
                        }

                    }

                    if (dest.Landmark == null)
                        dest.Landmark = src.Landmark;

                    // When src is a notch and dest is not, dest is replaced by the result of
                    // ToNotch. That returned vertex is the one wired into the neighbouring edge
                    // below.
                    CNotch cNotch1 = src as CNotch;
                    if ((cNotch1 != null))
                    {
                        if (!(dest is CNotch))
                            dest = dest.ToNotch(cNotch1);
                    }

                    // Reads src's adjacent edges before the collapsed edge is removed.
                    CEdge edge1 = src.EndSegment;
                    CEdge edge2 = src.StartSegment;

                    segment.Edges.RemoveEdge(edge, true);

                    // If src was Point1 of the removed edge (flag true), the edge leaving src now
                    // starts at dest. If src was Point0, the edge arriving at src now ends at
                    // dest.
                    if (flag)
                    {
                        if (edge1 != null)
                        {
                            edge1.Point0 = dest;
                        }
                    }
                    else
                    {
                        if (edge2 != null)
                            edge2.Point1 = dest;
                    }

                    dest.IsDirty = false;

                    ++num;
                }

                // Removes a segment left with no edges.
                if ((segment.Edges.Count == 0))
                {
                    this.Segments.RemoveSegment(segment, true);
                }


            }
            // Runs only when at least one edge was merged. A closed path with fewer than 2 parents
            // marks positions as IsClosed until the parent count reaches 2, and then the path is
            // marked dirty.
            if (num > 0)
            {
                if ((this.IsClosed) && (this.GetParents().Count() < 2))
                {
                    {
                        foreach (CPosition parent in this.GetPositions())
                        {
                            if (this.GetParents().Count() >= 2)
                                break;
                            if (!parent.IsClosed)
                                parent.IsClosed = true;
                        }

                    }
                }
                SetIsDirty();
            }
            return (num);
        }
        /// <summary>
        /// Scores a vertex from 0 to 3: 2 for being closed or connected, plus 1 for being fixed.
        /// For example, a closed, fixed vertex scores 3 and a vertex with none of these flags
        /// scores 0.
        /// </summary>
        private static int ComputeVertexWeight(CVertex vertex)
        {
            int num = 0;
            if (vertex.IsClosed || vertex.IsConnected)
            {
                num += 2;
            }
            if (vertex.IsFixed)
            {
                num += 1;
            }
            return (num);
        }
        /// <summary>
        /// Finds edges whose endpoints coincide and marks one endpoint of each as dirty. If any
        /// vertex is dirty, it calls RemoveDirectionLocker(true). PrepareVertices is called before
        /// and after the marking.
        /// </summary>
        public void RemoveSameVertices()
        {
            CVertex vertex1 = null;
            CVertex vertex2 = null;
            List<CEdge> edgeList = [];
            {
                // First pass collects degenerate edges: length below GeometricEpsilon, or endpoint
                // positions within that epsilon of each other. Edges missing either endpoint are
                // skipped.
                foreach (CEdge edge in this.GetEdges().ToList())
                {
                    CEdge member = edge;
                    vertex1 = member.Point0;
                    vertex2 = member.Point1;
                    if (((vertex1 != null) && (vertex2 != null)))
                    {
                        if ((member.GetLength() < NumericHelper.GeometricEpsilon) || vertex1.Position.IsNear(vertex2.Position, NumericHelper.GeometricEpsilon))
                        {
                            edgeList.Add(member);
                        }

                    }

                }

            }
            // With no degenerate edge, the method returns before PrepareVertices is called.
            if (edgeList.Count() == 0)
                return;
            this.PrepareVertices();
            foreach (CEdge edge in edgeList)
            {
                vertex1 = edge.Point0;
                vertex2 = edge.Point1;
                if (((vertex1 != null) && (vertex2 != null)))
                {
                    // Chooses which endpoint to mark. When a fixed vertex is paired with an inner
                    // one, the inner one is marked and the fixed one is left alone. In every other
                    // case, including both fixed, Point1 is marked.
                    if (vertex1.IsFixed && vertex2.IsFixed)
                    {
                        vertex2.IsDirty = true;
                        continue;
                    }
                    if (vertex1.IsFixed && vertex2.IsInner)
                    {
                        vertex2.IsDirty = true;
                        continue;
                    }
                    if (vertex1.IsInner && vertex2.IsFixed)
                    {
                        vertex1.IsDirty = true;
                        continue;
                    }
                    vertex2.IsDirty = true;

                }

            }

            // Checks every vertex of the path, not only those just marked.
            if (this.GetVertices().Any(v => v.IsDirty))
            {
                this.RemoveDirectionLocker(true);
            }

            this.PrepareVertices();
        }
    }
}
