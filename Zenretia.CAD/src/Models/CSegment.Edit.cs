/*
 * Editing and construction helpers for a segment made of a chain of edges joined by vertices. The
 * static builders PolyLineCurve, Combine and Extend turn point lists or other segments into new
 * open segments through FromPoints. SimplifyCurve, Insert and Remove rebuild or rewire the edge
 * chain. The intersection overloads all funnel into the list-based GetIntersection, which keeps
 * the hit closest to the given reference positions; Extend uses it to find where two segments
 * meet. Several methods read the chain ends as Edges.First().Position0 and Edges.Last().Position1
 * and back out when either is null.
 */
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CSegment : CObject, IDirectionObject, ISegmentSelect, ITransform
{
    #region Constructors
    /// <summary>
    /// Builds an open segment through the points, adding a midpoint to each span. Example:
    /// (0,0),(1,0),(1,1),(2,1) gives spans [(0,0),(0.5,0),(1,0)], [(1,0),(1,0.5),(1,1)] and
    /// [(1,1),(1.5,1),(2,1)]. Merging them drops the repeated corners, leaving 7 points.
    /// </summary>
    public static CSegment? PolyLineCurve(List<Vector2d> points)
    {
        if (points.Count < 2) return null;
        // Two or three points are passed straight to FromPoints with no midpoints added.
        if (points.Count < 4) return CSegment.FromPoints(points, false);

        // One bucket per span between consecutive points; each triple below fills the span before
        // and after its middle point.
        var segments = new List<List<Vector2d>>();
        for (int i = 0; i < (points.Count - 1); i += 1)
        {
            segments.Add([]);
        }

        for (int i = 0; i < (points.Count - 2); i += 1)
        {
            var cnr = points[i];
            var pre = points[i + 1];
            var next = points[i + 2];

            var preLength = (cnr - pre).Length;
            var nextLength = (pre - next).Length;

            // The absolute 2D cross product of the two spans meeting at the middle point; near
            // zero means the three points are collinear.
            var preArc = Math.Abs(Vector2d.Cross(cnr - pre, next - pre));
            var nextArc = preArc;

            // For collinear triples, both spans are cleared and refilled from DividedLine. This
            // can overwrite a span that the previous triple already filled.
            if (preArc <= 1e-12 || nextArc <= 1e-12)
            {
                segments[i].Clear();
                var preCurve = new List<Vector2d>();
                preCurve.AddRange(cnr.DividedLine(pre, 3));
                segments[i].AddRange(preCurve);

                segments[i + 1].Clear();
                var nextCurve = new List<Vector2d>();
                nextCurve.AddRange(pre.DividedLine(next, 3));
                segments[i + 1].AddRange(nextCurve);
                continue;
            }

            // The first span is filled only here. Later spans are filled as span i+1 of the triple
            // before them.
            if (i == 0 && segments[i].Count == 0)
            {
                // A zero-length span gets just its two ends, so no duplicate midpoint is added.
                if (preLength > 1e-12) segments[i] =
                        [
                            cnr, (cnr + pre) * 0.5, pre
                        ];
                else segments[i] =
                        [
                            cnr, pre
                        ];
            }

            if ((segments[i + 1].Count == 0))
            {
                if (nextLength > 1e-12) segments[i + 1] =
                        [
                            pre, (pre + next) * 0.5, next
                        ];
                else segments[i + 1] =
                        [
                            pre, next
                        ];
            }
        }

        // Concatenates the buckets and skips any point near the last one kept, so shared corners
        // appear once.
        var vs = new List<Vector2d>();
        foreach (var item in segments)
        {
            foreach (var point in item)
            {
                if (vs.Count > 0)
                {
                    if (vs[vs.Count - 1].IsNear(point))
                        continue;
                    else
                        vs.Add(point);
                }
                else
                    vs.Add(point);
            }
        }

        return FromPoints(vs, false);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Resamples a curved segment into a polyline of 24 divisions. The polyline takes this
    /// segment's visibility and the patterns of its two end vertices. Returns this unchanged when
    /// the segment is not a curve or when an end or the sampling is missing.
    /// </summary>
    public CSegment SimplifyCurve(bool isClosed = true)
    {
        if (!IsCurve) return this;

        var pst = Edges.First().Position0;
        var pet = Edges.Last().Position1;
        if (pst == null || pet == null) return this;

        var cnrs = this.GetDividePoints(24).ToList();

        if (cnrs.Count < 2) return this;

        var iPoly = FromPoints(cnrs, isClosed);
        var sct = iPoly.Edges.First().Position0;
        var lct = iPoly.Edges.Last().Position1;
        if (sct == null || lct == null) return this;

        iPoly.IsVisible = _isVisible;
        sct.CopyPattern(pst);
        lct.CopyPattern(pet);

        // The closing test uses this segment's IsClosed, not the isClosed argument. The last
        // edge's end is tied to the first start vertex so the loop shares one vertex.
        if ((IsClosed))
            iPoly.Edges.Last()!.EndVertex = iPoly.Edges.First()!.StartVertex;

        iPoly.Update();
        return iPoly;
    }

    /// <summary>
    /// Splits the edge under the position and returns the new vertex. If the position matches an
    /// endpoint of that edge, that endpoint is returned instead. Returns null when no edge lies
    /// under the position.
    /// </summary>
    public CVertex? Insert(Vector2d position)
    {
        var edge = GetEdge(position);
        if (edge != null)
        {
            if (edge.Position0 != null)
                if (edge.Position0.Position.IsEqual(position, 8))
                    return edge.Position0;

            if (edge.Position1 != null)
                if (edge.Position1.Position.IsEqual(position, 8))
                    return edge.Position1;

            var vtx = new CVertex(position);
            CEdge iedge;

            // On a curved or last edge, the new edge runs from the new vertex to the old end and
            // is appended to Edges.
            if ((edge.IsCurve) || (edge == Edges.Last()))
            {
                var end = edge.Position1;
                edge.EndVertex = vtx;
                iedge = new(vtx, end);
                Edges.Add(iedge);
            }
            else
            {
                // Otherwise the new edge is inserted right after the split edge. It ends at the
                // next edge's start, which keeps the chain order.
                int ei = Edges.IndexOf(edge);
                edge.EndVertex = vtx;
                iedge = new(vtx, Edges[ei + 1].Position0);
                Edges.Insert(ei + 1, iedge);
            }

            return vtx;
        }

        return null;
    }

    /// <summary>
    /// Drops an interior vertex by pointing its previous edge at the next edge's end vertex, then
    /// removing the next edge. Null vertices, chains with fewer than two edges and end vertices (no
    /// previous or next edge) are ignored.
    /// </summary>
    public void Remove(CVertex? vertex)
    {
        if (vertex == null) return;
        if (Edges.Count < 2) return;
        if (vertex.PrevEdge == null || vertex.NextEdge == null) return;

        var fixEdge = vertex.NextEdge;
        vertex.PrevEdge.EndVertex = fixEdge.EndVertex;
        Edges.Remove(fixEdge, false);
    }

    /// <summary>
    /// Joins sampled segments into one open segment. isStarts must hold one flag per segment; a
    /// count mismatch or an empty list gives null.
    /// </summary>
    public static CSegment? Combine(List<CSegment> segments, List<bool> isStarts, int count, bool isEqualDivision, bool isFirstReverse = true)
    {
        if (segments.Count == 0) return null;

        if (segments.Count != isStarts.Count) return null;

        var points = new List<Vector2d>();
        for (int i = 0; i < segments.Count; i++)
        {
            var item = segments[i];
            bool isStart = isStarts[i];
            var iPoints = item.GetDividePoints(count).ToList();

            // With isFirstReverse set, the first segment is reversed when its flag is true. Every
            // other segment, and the first one otherwise, is reversed when its flag is false.
            if ((i == 0 && isFirstReverse))
            {
                if (isStart)
                    iPoints.Reverse();
            }
            else if ((!isStart))
                iPoints.Reverse();

            foreach (var p in iPoints)
                if (points.Count <= 0 || !points[points.Count - 1].IsNear(p))
                    points.Add(p);
        }

        // With isEqualDivision, the joined points are resampled into count divisions through a
        // closed temporary segment.
        if (isEqualDivision)
            points = FromPoints(points, true).GetDividePoints(count).ToList();

        return points.Count > 1 ? FromPoints(points, false) : null;
    }

    /// <summary>
    /// Returns trimmed copies of the two segments that meet at a common point, or an empty list
    /// when no usable meeting point exists. tl is the minimum length kept on either side of an
    /// intersection.
    /// </summary>
    public static List<CSegment> Extend(CSegment prevSegment, CSegment nextSegment, double extendLength = 1000.0)
    {
        CSegment? pl = null, nl = null;
        double tl = 60e-6;

        var ps0 = prevSegment.Edges.First().Position0;
        var ps1 = prevSegment.Edges.Last().Position1;
        var ns0 = nextSegment.Edges.First().Position0;
        var ns1 = nextSegment.Edges.Last().Position1;

        if (ps0 == null || ps1 == null || ns0 == null || ns1 == null)
            return [];

        // When the ends already touch, the previous copy's last vertex is snapped exactly onto the
        // next segment's start.
        if (ps1.Position.IsNear(ns0.Position))
        {
            pl = prevSegment.Clone(false);
            var pl1 = pl.Edges.Last().Position1;
            if ((pl1 != null))
            {
                pl1.Position = ns0.Position;
                pl.Update();
            }

            nl = nextSegment.Clone(false);
        }
        else
        {
            List<Vector2d> positions = [ps1.Position, ns0.Position];
            // Picks the intersection closest to either of the facing ends.
            var cp = prevSegment.GetIntersection(nextSegment, positions, true);

            if (cp.HasValue)
            {
                var prevLength = prevSegment.GetLength(cp.Value, true);
                var nextLength = nextSegment.GetLength(cp.Value, false);
                if (prevLength < tl || nextLength < tl)
                    return [];
            }

            if (!cp.HasValue)
            {
                // With no direct hit, both copies are extended by their own length plus
                // extendLength and intersected again.
                var pe = prevSegment.Clone(false).Extend(prevSegment.Length + extendLength, false);
                var ne = nextSegment.Clone(false).Extend(nextSegment.Length + extendLength, true);

                if ((pe is not null) && (ne is not null))
                    cp = pe.GetIntersection(ne, positions, true);
            }

            if (cp.HasValue)
            {
                // A meeting point at the far end of either segment would leave nothing of it, so
                // the pair is rejected.
                if (cp.Value.IsNear(ps0.Position) || cp.Value.IsNear(ns1.Position))
                    return [];

                pl = prevSegment.Clone(false).GetRemovedPosition(cp.Value, false);
                nl = nextSegment.Clone(false).GetRemovedPosition(cp.Value, true);
            }
        }

        return pl is null || nl is null ? [] : [pl, nl];
    }

    /// <summary>
    /// True when every flattened point of obj lies on this segment or on one of its ends, within
    /// tolerance. Null, this object itself or no flattened points gives false.
    /// </summary>
    public bool IsOverlapLine(CObject? obj, double tolerance = 0.01)
    {
        if (obj == null) return false;
        if (obj == this) return false;

        var points = obj.GetFlattenPoints();
        if (points == null) return false;

        return AllPointsNearEnds(points, tolerance);
    }

    private bool AllPointsNearEnds(IEnumerable<Vector2d> points, double tolerance)
    {
        var cnr0 = Edges.First().Position0;
        var cnr1 = Edges.Last().Position1;

        if (cnr0 == null || cnr1 == null) return false;

        foreach (var p in points)
        {
            if (!GetNearest(p, tolerance))
                if (!cnr0.Position.IsEqual(p, tolerance))
                    if (!cnr1.Position.IsEqual(p, tolerance))
                        return false;
        }

        return true;
    }

    /// <summary>
    /// Open segments are never inside. Closed ones test the point against their flattened outline.
    /// </summary>
    public bool IsInside(Vector2d v)
    {
        return IsClosed ? GetFlattenPoints().IsInside(v) : false;
    }

    public Vector2d? GetIntersection(CObject obj,Vector2d position, bool isInside = true)
    {
        var This = this;
        return This.GetIntersection(
            [
                obj
            ],
            [
                position
            ],
            isInside);
    }
    public Vector2d? GetIntersection(CObject obj, List<Vector2d> positions, bool isInside = true)
    {
        var This = this;
        return This.GetIntersection(
            [
                obj
            ],
            positions,
            isInside);
    }

    /// <summary>
    /// Collects all intersections with the objects and keeps the one closest to any reference
    /// position. The strict comparison means the first found wins a tie. No intersections or no
    /// positions gives null.
    /// </summary>
    public Vector2d? GetIntersection(List<CObject> objects, List<Vector2d> positions, bool isInside = true)
    {
        List<CObject> firstObjects = null!, secondObjects = null!;
        var points = GetIntersection(objects, out firstObjects, out secondObjects, isInside);
        if (points is not { Count: > 0 })
            return null;

        Vector2d? res = null;
        double min = double.MaxValue;

        foreach (var v in points)
        {
            foreach (var post in positions)
            {
                var length = (v - post).Length;
                if (!(length < min)) continue;

                min = length;
                res = v;
            }
        }

        return res;
    }
    #endregion
}
