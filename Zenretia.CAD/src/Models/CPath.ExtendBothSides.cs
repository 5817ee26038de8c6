/*
 * Extends an open path at its ends until they meet reference geometry, and returns the result as a
 * new path or null. ExtendBothSideInternalLine counts how often the path crosses a closed outline.
 * It then either keeps the span between two crossings or grows the loose ends with ExtendOneSide.
 * ExtendOneSide marks only the end segment as smooth to split it off, pushes a ray out along its
 * tangent until the ray hits the target, then joins the pieces again. The overload taking two
 * targets finds one hit on each target, retrying once on a copy lengthened by the fixed-length
 * overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Common;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
    /// <summary>
    /// Lengthens the start or end of this path up to target. Returns null when the piece is empty,
    /// a point, a circle, closed or too short, or when no hit is found. When this path has several
    /// segments, its smooth flags are cleared on return.
    /// </summary>
    private CPath? ExtendOneSide(CPath target, bool atStart = true)
    {
        List<CPath> rest = [];
        var combine = false;
        List<CPath> pieces = [];
        // With a single segment, a clone is the whole piece to extend, and combine stays false, so
        // nothing is joined afterwards.
        if (this.Segments.Count <= 1)
        {
            pieces.Add(this.Clone(false));
        }
        else
        {
            // Flags are cleared first, so only the chosen end segment is smooth. GetSmoothPaths
            // then yields that segment as the piece, and GetNonSmoothPaths yields the rest, which
            // is joined back at the end.
            this.ClearSmooth();
            if (atStart) { this.Segments[0].IsSmooth = true; }
            else
            {
                var segments = this.Segments;
                segments[segments.Count - 1].IsSmooth = true;
            }

            pieces = this.Clone(true).GetSmoothPaths(false);
            rest = this.Clone(true).GetNonSmoothPaths(false);
            this.ClearSmooth();
            combine = true;
        }

        var piece = pieces[0];
        if (piece.IsEmpty || piece.IsPoint || piece.IsCircle() || piece.IsClosed) { return null; }

        // The outer ends of the piece are taken before any change; linear pieces move these
        // vertices in place.
        var startVertex = piece.Segments[0].Edges[0].P0;
        var pieceSegments = piece.Segments;
        var lastEdges = pieceSegments[pieceSegments.Count - 1].Edges;
        var endVertex = lastEdges[lastEdges.Count - 1].P1;

        if (startVertex is null || endVertex is null) { return null; }
        if (piece.Length < IntConstants.DoubleConstant(2)) { return null; }

        Vector2d? intersection = null;
        var beziers = new List<CBezier>();
        foreach (var edge in piece.Edges())
        {
            // Every edge is turned into Bezier curves, so the first or last curve can be extended
            // along its tangent.
            var edgeBeziers = edge.GetBeziers([], IntConstants.DoubleConstant(13)).ToList();
            beziers.AddRange(edgeBeziers);
        }

        // The ray length starts at one step and grows by the same step each pass.
        var length = IntConstants.DoubleConstant(7);
        var bezier = atStart
            ? beziers[0].Extend(length, true)
            : beziers[beziers.Count - 1].Extend(length, false);
        if (bezier is null) { return null; }

        var bezierStart = bezier.p0;
        var bezierEnd = bezier.p3;
        // The direction runs from p3 toward p0 at the start, or from p0 toward p3 at the end. With
        // p3=(0,0), p0=(-1,0) and atStart, the direction is (-1,0), and a length of 2 gives a ray
        // from (-2,0) to (0,0).
        var direction = Vector2d.Normalize(bezierStart - bezierEnd);
        if (!atStart) { direction = -direction; }

        // The search stops once the ray is as long as target's total length. If nothing is hit by
        // then, null is returned below.
        while (length < target.Length)
        {
            Vector2d lineStart;
            Vector2d lineEnd;
            if (atStart)
            {
                lineStart = bezierEnd + direction * length;
                lineEnd = bezierEnd;
            }
            else
            {
                lineStart = bezierStart;
                lineEnd = bezierStart + direction * length;
            }

            // The far tip of the ray is passed as the reference point to FindRayIntersection.
            var reference = atStart ? lineStart : lineEnd;
            intersection = CPath.FindRayIntersection(target, lineStart, lineEnd, reference, true);
            if (intersection.HasValue) { break; }
            length += IntConstants.DoubleConstant(7);
        }

        if (!intersection.HasValue) { return null; }
        // A linear piece only needs its end vertex moved onto the hit. A curved piece is rebuilt
        // longer and then snapped.
        if (piece.IsLinear)
        {
            if (atStart) { startVertex.Position = intersection.Value; }
            else
            {
                endVertex.Position = intersection.Value;
            }

            piece.Update();
        }
        else
        {
            // The extra length is the straight distance from the current end to the hit. With the
            // end at (10,0), the hit at (13,4) and a piece length of 20, addLength is 5 and
            // newLength is 25.
            var offset = startVertex.Position - intersection.Value;
            var addLength = offset.Length;
            if (!atStart) { offset = endVertex.Position - intersection.Value; addLength = offset.Length; }

            var newLength = piece.Length + addLength;
            var segment = piece.Segments[0].Extend(newLength, atStart);
            if (segment == null) { return null; }
            var first = segment.Edges[0].P0;
            var segmentEdges = segment.Edges;
            var last = segmentEdges[segmentEdges.Count - 1].P1;
            if (first is null || last is null) { return null; }

            if (atStart) { first.Position = intersection.Value; }
            else
            {
                last.Position = intersection.Value;
            }

            piece = new CPath(segment);
        }

        if (!combine) { return piece; }

        List<CPath> paths = [];
        // The order keeps the path's direction: the new start piece comes before the rest, and the
        // new end piece comes after it.
        if (atStart)
        {
            paths.Add(piece);
            paths.AddRange(rest);
        }
        else
        {
            paths.AddRange(rest);
            paths.Add(piece);
        }

        return paths.ToPath(0.0, false);
    }

    /// <summary>
    /// 経路延長しますが、ワークの外形線を参照し、内部ラインに達したところで終了します。
    /// </summary>
    /// <param name="targetPath">参照する形状</param>
    /// <returns>経路が延長後の、新規 CPath。失敗した場合は null</returns>
    public CPath? ExtendBothSideInternalLine(CPath targetPath, int sampleIndex = -1)
    {
        // Only open, non-linear paths and a closed target are handled.
        if (IsClosed || IsLinear) { return null; }

        if (!targetPath.IsClosed) { return null; }

        BoundsD bounds = targetPath.Bounds;
        // The start point must lie within the target's bounds, with a small tolerance.
        if (!bounds.Contains(StartPos, IntConstants.DoubleConstant(2))) { return null; }

        var path = this.Clone(false);
        var first = path.Segments[0].Edges[0].P0;
        var segments = path.Segments;
        var lastEdges = segments[segments.Count - 1].Edges;
        var last = lastEdges[lastEdges.Count - 1].P1;
        if (first is null || last is null) { return null; }

        // More than two crossings cannot be resolved into one span, so null is returned.
        var intersections = this.GetIntersection(targetPath, true) ?? [];
        if (intersections.Count > 2)
        {
            return null;
        }

        if (intersections.Count == 2)
        {
            // If both ends already lie on the crossings, the clone is returned as it is.
            if (MathEx.IsSamePosition(first, last, intersections, IntConstants.DoubleConstant(2)))
            {
                path.Update();
                return path;
            }

            // The path is split at both crossings. The piece whose two ends both match crossings
            // is the span inside the outline.
            var pieces = path.SplitAt(intersections, false).Cast<CPath>();
            CPath.SetArcs(this, intersections, pieces.ToList(), sampleIndex);
            foreach (var piece in pieces)
            {
                var pieceFirst = piece.Segments[0].Edges[0].P0;
                var pieceSegments = piece.Segments;
                var pieceEdges = pieceSegments[pieceSegments.Count - 1].Edges;
                var pieceLast = pieceEdges[pieceEdges.Count - 1].P1;
                if (pieceFirst != null && pieceLast != null
                    && MathEx.IsSamePosition(pieceFirst, pieceLast, intersections, IntConstants.DoubleConstant(2)))
                {
                    piece.Update();
                    return piece;
                }
            }
        }
        else if (intersections.Count == 1)
        {
            // With one crossing at an end of the path, the opposite end must be inside the
            // outline, and only that end is extended.
            var intersection = intersections[0];
            if (intersection.IsNear(first.Position, IntConstants.DoubleConstant(2)))
            {
                return targetPath.ContainsP(last.Position) ? path.ExtendOneSide(targetPath, false) : null;
            }

            if (intersection.IsNear(last.Position, IntConstants.DoubleConstant(2)))
            {
                return targetPath.ContainsP(first.Position) ? path.ExtendOneSide(targetPath, true) : null;
            }

            // With one crossing in the middle, the piece that runs from the crossing to a point
            // inside the outline is kept, and its inside end is extended.
            var pieces = path.SplitAt(intersection, false).Cast<CPath>();
            CPath.SetArcs(this, intersections, pieces.ToList(), sampleIndex);
            foreach (var piece in pieces)
            {
                var pieceFirst = piece.Segments[0].Edges[0].P0;
                var pieceSegments = piece.Segments;
                var pieceEdges = pieceSegments[pieceSegments.Count - 1].Edges;
                var pieceLast = pieceEdges[pieceEdges.Count - 1].P1;
                if (pieceFirst == null || pieceLast == null) { continue; }

                if (intersection.IsNear(pieceFirst.Position, IntConstants.DoubleConstant(2))
                    && targetPath.ContainsP(pieceLast.Position))
                {
                    return piece.ExtendOneSide(targetPath, false);
                }

                if (intersection.IsNear(pieceLast.Position, IntConstants.DoubleConstant(2))
                    && targetPath.ContainsP(pieceFirst.Position))
                {
                    return piece.ExtendOneSide(targetPath, true);
                }
            }
        }
        else
        {
            // With no crossings, the path must overlap the outline's polygon. The start is
            // extended first, then the end of that result.
            if (!IntersectsWith(targetPath.ToPolygon(IntConstants.DoubleConstant(8)), path.ToPolygon(IntConstants.DoubleConstant(8)), IntConstants.DoubleConstant(0)))
            {
                return null;
            }

            var extended = path.ExtendOneSide(targetPath, true);
            if (extended == null) { return null; }

            return extended.ExtendOneSide(targetPath, false);
        }

        return null;
    }

    /// <summary>
    /// 経路の両端を指定の長さ延長します。
    /// </summary>
    /// <param name="addLength">延長する長さ</param>
    /// <returns>経路が延長後の、新規 CPath。失敗した場合は null</returns>
    public CPath? ExtendBothSide(double addLength)
    {
        // GetSplitPath is asked for a length beyond the current one, first with true and then with
        // false, so one end grows each time. With a length of 100 and addLength 5, the first call
        // targets 105 and the second targets 110.
        var m = this.Length + addLength;
        var n = this.Clone(false).GetSplitPath(m, true);
        if (n is null) { return null; }
        m = n.Length + addLength;
        n = n.GetSplitPath(m, false);
        return n;
    }

    /// <summary>
    /// 経路延長しますが、引数として渡された経路を参照し、延長したところで終了します。
    /// </summary>
    /// <param name="targetFirst">参照する経路 始点</param>
    /// <param name="targetLast">参照する経路 終点</param>
    /// <returns>経路が延長後の、新規 CPath。失敗した場合は null</returns>
    public CPath? ExtendBothSide(CPath targetFirst, CPath targetLast)
    {
        // Linear or closed paths are rejected.
        if (IsLinear || IsClosed) { return null; }

        var m = this.Clone(false);
        var first = m.Segments[0].Edges[0].P0;
        var segments = m.Segments;
        var lastEdges = segments[segments.Count - 1].Edges;
        var last = lastEdges[lastEdges.Count - 1].P1;
        if (first is null || last is null) { return null; }

        if (m.Length < IntConstants.DoubleConstant(2)) { return null; }

        List<Vector2d> endpoints = [first.Position, last.Position];
        List<Vector2d> intersections = [];
        // Each end looks for a hit on its own target, with both original endpoints passed as
        // reference.
        var firstIntersection = m.GetExtendingIntersection(targetFirst, endpoints, true);
        var lastIntersection = m.GetExtendingIntersection(targetLast, endpoints, true);

        CPath? extended;
        if (firstIntersection.HasValue && lastIntersection.HasValue)
        {
            extended = m;
            intersections.AddRange([firstIntersection.Value, lastIntersection.Value]);
        }
        else
        {
            // If either hit is missing, the path is lengthened by a fixed amount at both ends and
            // the search is repeated once.
            extended = m.ExtendBothSide(IntConstants.DoubleConstant(27));
            if (extended == null) { return null; }

            firstIntersection = extended.GetExtendingIntersection(targetFirst, endpoints, true);
            lastIntersection = extended.GetExtendingIntersection(targetLast, endpoints, true);
            if (firstIntersection.HasValue && lastIntersection.HasValue)
            {
                intersections.AddRange([firstIntersection.Value, lastIntersection.Value]);
            }
        }

        if (extended == null || intersections.Count != 2) { return null; }

        // After splitting at the two hits, the piece whose ends match both hit points is returned.
        foreach (var piece in extended.SplitAt(intersections, false).Cast<CPath>().ToList())
        {
            var pieceFirst = piece.Segments[0].Edges[0].P0;
            var pieceSegments = piece.Segments;
            var pieceEdges = pieceSegments[pieceSegments.Count - 1].Edges;
            var pieceLast = pieceEdges[pieceEdges.Count - 1].P1;
            if (pieceFirst == null || pieceLast == null) { return null; }

            if (MathEx.IsSamePosition((pieceFirst.Position, pieceLast.Position), intersections, IntConstants.DoubleConstant(2)))
            {
                return piece;
            }
        }

        return null;
    }
}
