/*
 * Splits an open path at given points into new paths, copies the source's layer, width, thickness
 * and line type onto them, and passes them to ReplaceWith. Divide first filters the requested
 * points, keeping those on the curve and rejecting ones at the path's own start or end unless
 * another segment contains them. Paths with AllowVertex or LockedBorder are cut only along their
 * first segment, and their pieces get locked end vertices. Other paths have their points grouped
 * per segment and are cut segment by segment into runs, and those pieces get linked end vertices.
 * The second overload runs this division for one point and picks the piece whose perpendicular
 * foot lies nearest a reference point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zenretia.Numerics;
using Zenretia.Geometrics;

namespace Zenretia.CAD.Models;

public partial class CPath
 : CCurve
 , IDirectionObject
{
    /// <summary>
    /// Returns the new paths as entities, or an empty list when the path is closed, lacks end
    /// vertices, keeps no point after filtering, or yields nothing to cut; isSelectedOnly restricts
    /// cutting to selected segments.
    /// </summary>
    public List<CEntity> Divide(List<Vector2d> positions, bool isSelectedOnly = false)
    {
        // top and tmp first hold the path's outer start and end vertices for point filtering, then
        // are reused for the closed-loop join check further down.
        CVertex top = null, tmp;

        // STEP 1 :

        if (this == null || this.IsClosed)
        {
            return [];
        }

        // The result of Close(false) serves only as a lookup source: each vertex of every new path
        // takes the pattern of the vertex found near its position there.
        CPath closePath = Close(false);

        // H1. Set the top position.

        top = this.Segments.First().Edges[0].StartVertex;
        tmp = this.Segments.Last().Edges[^1].EndVertex;
        if (top == null || tmp == null)
        {
            return [];
        }

        List<Vector2d> places = [];
        foreach (Vector2d position in positions)
        {
            // A point starts valid if it lies on the curve; for paths that are not closed loops, a
            // point within the tolerance of the start or end is judged again against the segments
            // below.
            bool isValidDividePosition = this.PtOnCurve(position);

            bool s = Vector2d.Distance(top.Position, position) < IntConstants.DoubleConstant(2);
            bool e = Vector2d.Distance(tmp.Position, position) < IntConstants.DoubleConstant(2);

            if (!this.IsClosedLoop())
            {
                if (s || e)
                {
                    // The first segment is skipped when the point is near the start, and the last
                    // when it is near the end; the point is kept only if another segment reports
                    // it on its position. For example, on a single-segment path a point at the
                    // start always ends up rejected.
                    foreach (CSegment segment in this.Segments)
                    {
                        if (s && ReferenceEquals(segment, this.Segments.First()))
                        {
                            isValidDividePosition = false;
                        }
                        else
                        {
                            if (e && ReferenceEquals(segment, this.Segments.Last()))
                            {
                                isValidDividePosition = false;
                                continue;
                            }

                            if (segment.IsOnPosition(position))
                            {
                                isValidDividePosition = true;
                                break;
                            }

                            isValidDividePosition = false;
                        }
                    }
                }
            }

            if (isValidDividePosition)
            {
                places.Add(position);
            }
        }

        // H4. when positions does not matched.

        if (places.Count == 0)
        {
            return [];
        }

        // STEP 2

        List<CPath> outputs = [];

        // In this branch every cut comes from the first segment alone, so points lying only on
        // later segments produce no pieces.
        if (this.AllowVertex || this.LockedBorder)
        {
            if (isSelectedOnly && !this.Segments.First().IsSelected)
            {
                return [];
            }

            List<CSegment> splits = this.Segments.First().Divide(places);
            if (splits.Count == 0)
            {
                return [];
            }

            foreach (CSegment seg in splits)
            {
                if (seg.Edges.Count == 0)
                {
                    continue;
                }
                Vector2d startPosition = seg.Edges[0].StartVertex.Position;
                Vector2d endPosition = seg.Edges[^1].EndVertex.Position;

                // A piece with one edge whose ends are closer than the tolerance is dropped as a
                // sliver.
                if (seg.Edges.Count == 1
                    && Vector2d.Distance(startPosition, endPosition) < IntConstants.DoubleConstant(9))
                {
                    continue;
                }

                CPath path = new(seg);
                foreach (CVertex vertex in path.Vertices())
                {
                    var cVertex = closePath.FindVertex(vertex.Position, IntConstants.DoubleConstant(2));
                    if (cVertex != null)
                    {
                        vertex.CopyPattern(cVertex);
                    }
                }

                // Both ends of each piece are locked here, whereas the other branch marks ends as
                // linked.
                var startVertex = path.Segments.First().Edges[0].StartVertex;
                if (startVertex != null)
                {
                    startVertex.IsLocked = true;
                }

                var endVertex = path.Segments.Last().Edges[^1].EndVertex;
                if (endVertex != null)
                {
                    endVertex.IsLocked = true;
                }

                path.Update();
                outputs.Add(path);
            } // Next (seg)
        }
        else
        {
            // Maps each segment to the filtered points that fall on it; with isSelectedOnly only
            // selected segments keep their points, and an empty map means there is nothing to cut.
            var DsDict = this.GetSegmentToDividePositions(places);
            if (isSelectedOnly)
            {
                DsDict = DsDict.Where(kv => kv.Key.IsSelected).ToDictionary(kv => kv.Key, kv => kv.Value);
            }

            if (DsDict.Count == 0)
            {
                return [];
            }

            // splits holds runs of segments, and each run becomes one path; index names the run
            // being filled. It starts with one empty run so that undivided segments before the
            // first cut land in it.
            List<List<CSegment>> splits = [[]];
            var index = 0;
            foreach (CSegment segment in this.Segments)
            {
                if (DsDict.TryGetValue(segment, out var Ds))
                {
                    if (Ds.Count > 0)
                    {
                        if (Ds.Count == 1)
                        {
                            // A single point near the segment's end is not cut. Instead, the last
                            // edge's end vertex is replaced by a new vertex at the point carrying
                            // the old vertex's pattern, and the run closes after this segment
                            // unless it is the path's last.
                            if (Vector2d.Distance(segment.EndVertex.Position, Ds[0]) < IntConstants.DoubleConstant(25))
                            {
                                CVertex lastVertex = segment.Edges[^1].EndVertex;
                                CVertex dividedVertex = new CVertex(Ds[0]);
                                dividedVertex.CopyPattern(lastVertex);
                                segment.Edges[^1].SetEndVertex(dividedVertex);
                                splits[index].Add(segment);
                                if (ReferenceEquals(segment, this.Segments.Last()))
                                {
                                    continue;
                                }

                                splits.Add([]);
                                index++;
                                continue;
                            }

                            // Otherwise the two halves go to the current run and a new one; when
                            // Divide returns any other count, this segment is added to no run.
                            var tmps = segment.Divide(Ds);
                            if (tmps.Count == 2)
                            {
                                splits[index].Add(tmps[0]);

                                splits.Add([]);
                                index++;

                                splits[index].Add(tmps[1]);
                            }
                        }
                        else if (Ds.Any(d => Vector2d.Distance(segment.EndVertex.Position, d) < IntConstants.DoubleConstant(9)))
                        {
                            List<CSegment> tmps = segment.Divide(Ds);
                            if (tmps.Count > 0)
                            {
                                switch (tmps.Count)
                                {
                                    case 1:
                                        splits[index].Add(tmps[0]);
                                        splits.Add([]);
                                        index++;
                                        break;
                                    default:
                                        {
                                            for (int i = 0; i < tmps.Count; i++)
                                            {
                                                splits[index].Add(tmps[i]);
                                                if (i != tmps.Count - 1)
                                                {
                                                    splits.Add([]);
                                                    index++;
                                                }
                                            }
                                            if (!ReferenceEquals(segment, this.Segments.Last()))
                                            {
                                                splits.Add([]);
                                                index++;
                                            }

                                            break;
                                        }
                                }
                            }
                        }
                        else
                        {
                            // With no point near the end, the last piece stays in the open run so
                            // following undivided segments join it. For example, segments A, B, C
                            // cut once inside B into B1 and B2 give runs [A, B1] and [B2, C].
                            List<CSegment> tmps = segment.Divide(Ds);
                            if (tmps.Count > 0)
                            {
                                for (int i = 0; i < tmps.Count; i++)
                                {
                                    splits[index].Add(tmps[i]);
                                    if (i != tmps.Count - 1)
                                    {
                                        splits.Add([]);
                                        index++;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    splits[index].Add(segment);
                }
            }

            // When it is a closed loop, connect first and last.
            if (this.IsClosedLoop() && splits.Count > 1 && splits[0].Count > 0 && splits[^1].Count > 0)
            {
                // For a closed loop, the first and last runs are joined when their outer ends meet
                // within the tolerance and no cut point sits there. With loop A, B, C, D cut
                // inside B, runs [A, B1] and [B2, C, D] become the single run [B2, C, D, A, B1].
                top = splits[0][0].Edges[0].StartVertex;
                tmp = splits[^1][^1].Edges[^1].EndVertex;
                if (top != null && tmp != null
                    && Vector2d.Distance(top.Position, tmp.Position) < IntConstants.DoubleConstant(9)
                    && !places.Any(v => Vector2d.Distance(top.Position, v) < IntConstants.DoubleConstant(9)))
                {
                    foreach (CSegment segment in splits[0])
                    {
                        splits[^1].Add(segment);
                    }
                    // List<CSegment> uses reference equality, so this removes exactly the first
                    // run, whose segments were just appended.
                    splits.Remove(splits[0]);
                }
            }

            if (splits.Count == 0)
            {
                return [];
            }

            foreach (List<CSegment> split in splits)
            {
                if (split.Count == 0)
                {
                    continue;
                }

                // A run of one single-edge segment shorter than the tolerance is skipped as a
                // sliver.
                if (split.Count == 1)
                {
                    if (split[0].Edges.Count == 0)
                    {
                        continue;
                    }
                    Vector2d startPos = split[0].Edges[0].StartVertex.Position;
                    Vector2d endPos = split[0].Edges[^1].EndVertex.Position;

                    if (split[0].Edges.Count == 1
                        && Vector2d.Distance(startPos, endPos) < IntConstants.DoubleConstant(9))
                    {
                        continue;
                    }
                }
                else
                {
                    // Adjacent segments in a run are made to share one vertex object, since
                    // cutting and joining can leave the end of one and the start of the next as
                    // different instances.
                    for (int i = 1; i < split.Count; i++)
                    {
                        CSegment segment1 = split[i - 1];
                        CSegment segment2 = split[i];
                        if (!ReferenceEquals(segment1.Edges[^1].EndVertex, segment2.Edges[0].StartVertex))
                        {
                            segment1.Edges[^1].SetEndVertex(segment2.Edges[0].StartVertex);
                        }
                    }
                }

                CPath path = new(split);
                foreach (CVertex vertex in path.Vertices())
                {
                    var cVertex = closePath.FindVertex(vertex.Position, IntConstants.DoubleConstant(2));
                    if (cVertex != null)
                    {
                        vertex.CopyPattern(cVertex);
                    }
                }

                // The ends of each new path are marked linked.
                var startVertex = path.Segments.First().Edges[0].StartVertex;
                if (startVertex != null)
                {
                    startVertex.IsLinked = true;
                }

                var endVertex = path.Segments.Last().Edges[^1].EndVertex;
                if (endVertex != null)
                {
                    endVertex.IsLinked = true;
                }

                path.Update();
                outputs.Add(path);
            } // Next (split)
        }

        // Each new path takes the layer, end width, thickness and line type of the source before
        // the outputs go to ReplaceWith.
        if (outputs.Count > 0)
        {
            foreach (CPath path2 in outputs)
            {
                path2.Layer = this.Layer;
                path2.EndWidth = this.EndWidth;
                path2.Thickness = this.Thickness;
                path2.LineType = this.LineType;
            }
            this.ReplaceWith(outputs);
        }

        // The spread builds a fresh List<CEntity> from the CPath results.
        return [.. outputs];
    }

    /// <summary>
    /// Divides at one point through the first overload, so its side effects, including ReplaceWith
    /// when pieces exist, happen even when this returns null. A piece qualifies only when
    /// CircleContains succeeds and yields a perpendicular foot. It is chosen when the distance from
    /// referencePoint to that foot does not exceed the current best, which starts at the
    /// DoubleConstant(18) limit. A tie goes to the later piece, and null results when no piece
    /// qualifies.
    /// </summary>
    public CPath Divide(Vector2d position, Vector2d referencePoint)
    {
        var a = this.Divide([position], false).Cast<CPath>();
        CPath divided = null;
        double distance = IntConstants.DoubleConstant(18);
        Vector2d? perpendicular = null, intersect = null, other = null;
        double? ratio = null;
        bool boundary = false;
        double angle = 0;
        CEdge edge = null;
        CSegment segment = null;
        foreach (CPath p in a)
        {
            if (p.CircleContains(referencePoint, IntConstants.DoubleConstant(1), ref perpendicular, ref intersect,
                ref other, ref ratio, ref boundary, ref angle, ref edge, ref segment))
            {
                if (perpendicular.HasValue)
                {
                    var direction = referencePoint - perpendicular.Value;
                    double length = direction.Length;
                    if (length > distance)
                    {
                        continue;
                    }

                    distance = length;
                    divided = p;
                }
            }
        }
        return divided;
    }
}
