/*
 * Trims and extends open paths, either to given points, to a target length or up to where they
 * meet another path. Every method reads a path's ends as P0 of the first edge of the first segment
 * and P3 of the last edge of the last segment. Each returns null when it cannot build a result.
 * After moving vertices, each method that edits a path calls RemoveBreakpoints on the result. Trim
 * picks a clipped piece by matching its ends. The Extend overloads and ExtendSingleLine reach a
 * wanted length through ExtendSinglePath, ExtendSegment or SplitPathByLength, then snap or restore
 * the end vertices.
 */
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath
{
    /// <summary>
    /// Returns the clipped piece that runs between the first and last of positions, or null if none
    /// does. positions must hold at least one element, since both ends are read from it.
    /// </summary>
    public CPath? Trim(List<Vector2d> positions)
    {
        // Only pieces that are CPath instances are tested, and the first one whose ends match
        // within 1e-7 is returned.
        foreach (var subModel in this.ClipByRay(positions, false))
            if (subModel is CPath subPath)
            {
                var startPosition = subPath.Segments[0].Edges[0].P0.Position;
                var segments = subPath.Segments;
                var edges = segments[segments.Count - 1].Edges;
                var endPosition = edges[edges.Count - 1].P3.Position;
                // Same orientation: the piece starts near the first position and ends near the
                // last.
                if (startPosition.IsNear(positions[0], 0.000_000_1) && endPosition.IsNear(positions[^1], 0.000_000_1))
                {
                    // The near-matching ends are set exactly onto the given positions before
                    // RemoveBreakpoints runs.
                    subPath.Segments[0].Edges[0].P0.Position = positions[0];
                    var e = subPath.Segments;
                    var edges2 = e[e.Count - 1].Edges;
                    edges2[edges2.Count - 1].P3.Position = positions[^1];
                    subPath.RemoveBreakpoints();
                    return subPath;
                }

                // Reversed orientation: the piece runs from the last position to the first, so its
                // start takes positions[^1] and it keeps its own direction.
                if (startPosition.IsNear(positions[^1], 0.000_000_1) && endPosition.IsNear(positions[0], 0.000_000_1))
                {
                    subPath.Segments[0].Edges[0].P0.Position = positions[^1];
                    var e = subPath.Segments;
                    var edges2 = e[e.Count - 1].Edges;
                    edges2[edges2.Count - 1].P3.Position = positions[0];
                    subPath.RemoveBreakpoints();
                    return subPath;
                }
            }

        return null;
    }

    /// <summary>
    /// Extends one end to reach position and returns a new path; closed paths give null. When
    /// position lies on the path within 0.1, the target length is the length along the path to it.
    /// Otherwise the target is the current length plus the straight distance from the chosen end.
    /// For example, a length of 10 with the end at (10,0) and position (13,4) gives a distance of 5
    /// and a target of 15.
    /// </summary>
    public CPath? Extend(Vector2d position, bool isStart = true)
    {
        if (this.IsClosed)
            return null;

        CPath? extended = null;
        if (this.GetTRatio(position, 0.1, out _, out _, out _, out _, out _, out _, out _, out _) is true)
        {
            var length = this.GetLengthToPosition(position, isStart == false);
            extended = this.ExtendSinglePath(length, isStart);
        }
        else
        {
            // The ends are only needed in the off-path case, to measure the straight gap.
            var startPosition = this.Segments[0].Edges[0].P0;
            var s = this.Segments;
            var lastEdges = s[s.Count - 1].Edges;
            var endPosition = lastEdges[lastEdges.Count - 1].P3;
            if (startPosition is null || endPosition is null)
                return null;
            var startLength = this.Length;
            var length = isStart ? (position - startPosition.Position).Length : (position - endPosition.Position).Length;
            extended = this.ExtendSinglePath(startLength + length, isStart);
        }

        if (extended is null)
            return null;

        var startEdges = extended.Segments[0].Edges[0].P0;
        var es = extended.Segments;
        var extendedLastEdges = es[es.Count - 1].Edges;
        var endEdges = extendedLastEdges[extendedLastEdges.Count - 1].P3;
        if (startEdges is null || endEdges is null)
            return null;

        // The end on the chosen side is moved exactly onto position when it lands more than 1e-9
        // away from it.
        if (isStart is true && startEdges.Position.IsNear(position, 0.000_000_001) is false)
        {
            startEdges.Position = position;
            this.Invalidate();
        }
        if (isStart is false && endEdges.Position.IsNear(position, 0.000_000_001) is false)
        {
            endEdges.Position = position;
            this.Invalidate();
        }

        return extended;
    }

    /// <summary>
    /// Makes the path targetLength long by trimming or growing the end chosen by isStart. Closed or
    /// empty paths and targets under 0.001 give null. A target within 0.001 of the current length
    /// returns this same instance, not a copy.
    /// </summary>
    public CPath? Extend(double targetLength, bool isStart = true)
    {
        if (this.IsClosed || this.IsEmpty)
            return null;

        if (targetLength < 0.001)
            return null;
        if (Math.Abs(this.Length - targetLength) < 0.001)
            return this;

        // The original end vertices are kept so that their data can be copied onto the result's
        // ends at the end.
        var startVertex = this.Segments[0].Edges[0].P0;
        var e = this.Segments;
        var edge = e[e.Count - 1].Edges;
        var endVertex = edge[edge.Count - 1].P3;
        if (startVertex is null || endVertex is null)
            return null;

        CPath? r = null;
        // A line or single-segment path only needs its one segment lengthened or shortened.
        if (this.IsLine || this.IsSingleSegment)
        {
            var t = CPath.ExtendSegment(this.Segments[0].Clone(false, null), targetLength, isStart);
            if (t is not null)
                r = CPath.CreatePath(t);
        }
        else
        {
            var basePath = this.ClonePath(false);
            // Shortening: endPosition lies targetLength along from the side set by isStart.
            // splitLength is 0.5, or half the target when the target is below 0.5. For example, a
            // target of 0.4 gives 0.2, so splitPosition always falls between the measuring origin
            // and endPosition.
            if (this.Length > targetLength)
            {
                var endPosition = basePath.GetPositionAtLength(targetLength, isStart == false);
                var splitLength = 0.5;
                if (targetLength < splitLength)
                    splitLength = targetLength * 0.5;
                var splitPosition = basePath.GetPositionAtLength(splitLength, isStart == false);
                if (endPosition.HasValue && splitPosition.HasValue)
                    r = CPath.TrimBetween(basePath, endPosition.Value, splitPosition.Value);
            }
            else
            {
                // Lengthening: only the end segment on the chosen side grows. When there are more
                // segments, that segment is marked IsExcluded and the rest are cloned into single
                // paths.
                var extendedPaths = new List<CPath>();
                CSegment baseSegment;
                CVertex? jointVertex = null;
                if (isStart)
                {
                    baseSegment = basePath.Segments[0].Clone(false, null);
                    if (basePath.Segments.Count > 1)
                    {
                        var firstEdges = basePath.Segments[0].Edges;
                        // jointVertex is the vertex where the growing segment meets the remaining
                        // segments.
                        jointVertex = firstEdges[firstEdges.Count - 1].P3;
                        basePath.Segments[0].IsExcluded = true;
                        extendedPaths = CPath.SplitIntoSinglePaths(basePath.ClonePath(true), false);
                    }
                }
                else
                {
                    var baseSegments = basePath.Segments;
                    baseSegment = baseSegments[baseSegments.Count - 1].Clone(false, null);
                    if (baseSegments.Count > 1)
                    {
                        jointVertex = baseSegments[baseSegments.Count - 1].Edges[0].P0;
                        baseSegments[baseSegments.Count - 1].IsExcluded = true;
                        extendedPaths = CPath.SplitIntoSinglePaths(basePath.ClonePath(true), false);
                    }
                }

                var extendedLength = 0.0;
                foreach (var e2 in extendedPaths)
                    extendedLength += e2.Length;

                // The growing segment gets whatever length the others do not cover. For example, a
                // target of 20 with 12 in the other segments gives 8.
                var extendLength = targetLength - extendedLength;
                var extendedSegment = CPath.ExtendSegment(baseSegment, extendLength, isStart);
                if (extendedSegment is not null)
                {
                    var path = CPath.CreatePath(extendedSegment);
                    // The grown piece goes at the front or the back so the pieces stay in path
                    // order.
                    if (isStart)
                        extendedPaths.Insert(0, path);
                    else
                        extendedPaths.Add(path);
                }

                // The pieces are combined by IntersectionClip. Only a single resulting edge list
                // is accepted; any other count leaves r null.
                var bareExtendedEdge = Clip2dUtility.IntersectionClip(extendedPaths);
                if (bareExtendedEdge.Count is 1)
                {
                    r = CPath.CreatePath(bareExtendedEdge[0].Item1, bareExtendedEdge[0].Item2, false);
                    if (jointVertex is not null)
                    {
                        // The result's vertex lying within 1e-7 of the joint takes over the
                        // original joint vertex's data.
                        var v = PointsCloud.SearchNearestForPoint(r, jointVertex.Position, 0.000_000_1);
                        if (v is not null)
                            v.CopyFrom(jointVertex);
                        r.RemoveBreakpoints();
                    }
                }
            }
        }

        if (r is null)
            return null;

        var extendedStartEdge = r.Segments[0].Edges[0].P0;
        var extendedSegments = r.Segments;
        var extendedEdge = extendedSegments[extendedSegments.Count - 1].Edges;
        var extendedEndEdge = extendedEdge[extendedEdge.Count - 1].P3;
        if (extendedStartEdge is null || extendedEndEdge is null)
            return null;

        // The result's ends take the data of the original end vertices saved earlier.
        extendedStartEdge.CopyFrom(startVertex);
        extendedEndEdge.CopyFrom(endVertex);
        r.RemoveBreakpoints();
        return r;
    }

    /// <summary>
    /// Extends the chosen end up to targetPath and splits the path there. Closed, empty or
    /// near-zero-length paths give null.
    /// </summary>
    public CPath? ExtendSingleSide(CPath targetPath, bool isStart)
    {
        if (this.IsClosed || this.IsEmpty)
            return null;

        var basePath = this.ClonePath(false);
        var startEdge = basePath.Segments[0].Edges[0].P0;
        var e = basePath.Segments;
        var edge = e[e.Count - 1].Edges;
        var endEdge = edge[edge.Count - 1].P3;
        if (startEdge is null || endEdge is null)
            return null;
        if (basePath.Length < 0.000_000_1)
            return null;

        var tp = isStart ? startEdge.Position : endEdge.Position;
        // The intersection search starts from the chosen end tp.
        var rrt = CPath.SearchIntersection(basePath, targetPath, tp, true);
        if (rrt.HasValue)
        {
            var u = CPath.SplitPathByPosition(basePath, rrt.Value, isStart);
            return u;
        }
        // Without a hit, one retry is made on a path from SplitPathByLength with the length
        // increased by 1. If that also misses, the result is null.
        var sp = CPath.SplitPathByLength(basePath, basePath.Length + 1, isStart);
        if (sp is null)
            return null;
        rrt = CPath.SearchIntersection(sp, targetPath, tp, true);
        if (rrt.HasValue)
        {
            var u = CPath.SplitPathByPosition(sp, rrt.Value, isStart);
            return u;
        }

        return null;
    }

    /// <summary>
    /// Extends the chosen end straight or along its curve until it meets targetPath. An existing
    /// hit at the chosen end returns the unchanged clone. A single hit at the opposite end, or more
    /// than one hit, gives null.
    /// </summary>
    public CPath? ExtendSingleLine(CPath targetPath, bool isStart = true)
    {
        if (this.IsClosed || this.IsEmpty)
            return null;

        var basePath = this.ClonePath(false);
        var startEdge = basePath.Segments[0].Edges[0].P0;
        var e = basePath.Segments;
        var edge = e[e.Count - 1].Edges;
        var endEdge = edge[edge.Count - 1].P3;
        if (startEdge is null || endEdge is null)
            return null;
        if (basePath.Length < 0.000_000_1)
            return null;

        // cont stays true only when the path does not yet touch targetPath, so the new length is
        // the old length plus the straight gap. Otherwise it is the length along the path to the
        // hit.
        var cont = true;

        Vector2d? searchedPosition = null;
        var tergetIntersectionPoints = CPath.GetTargetPathIntersectionPoints(basePath, targetPath, true);
        switch (tergetIntersectionPoints.Count)
        {
            case 0: searchedPosition = null; break;
            case 1:
                cont = false;
                if (isStart is true && startEdge.Position.IsNear(tergetIntersectionPoints[0], 0.000_000_1))
                    return basePath;
                if (isStart is false && endEdge.Position.IsNear(tergetIntersectionPoints[0], 0.000_000_1))
                    return basePath;
                if (isStart is true && endEdge.Position.IsNear(tergetIntersectionPoints[0], 0.000_000_1))
                    return null;
                if (isStart is false && startEdge.Position.IsNear(tergetIntersectionPoints[0], 0.000_000_1))
                    return null;

                searchedPosition = tergetIntersectionPoints[0];
                break;
            default: return null;
        }

        if (searchedPosition is null)
        {
            // The edges are divided into Beziers with 0.01, and the end Bezier on the chosen side
            // is extended by 7.
            var targetBeziers = new List<CBezier>();
            foreach (var edges2 in basePath.AllSegmentsEdges0)
            {
                var beziers = edges2.DivideBezier(Array.Empty<Vector2d>(), 0.01).ToList();
                targetBeziers.AddRange(beziers);
            }

            const double baseLength = 7.0;
            var length = baseLength;
            CBezier? intersectedBezier = null;
            if (isStart is true)
                intersectedBezier = CPath.ExtendBezier(targetBeziers[0], length, true);
            else
                intersectedBezier = CPath.ExtendBezier(targetBeziers[targetBeziers.Count - 1], length, false);

            if (intersectedBezier is null)
                return null;

            var p0 = intersectedBezier.p0;
            var p3 = intersectedBezier.p3;
            // direction points from p3 toward p0 and is flipped for the end side, so it always
            // points away from the path.
            var direction = (p0 - p3).Normalize();
            if (isStart is false)
                direction = -direction;

            // Each failed ray test adds 7 to the reach until it is no longer below
            // targetPath.Length. For example, a target 20 long tries 7 and 14, then stops at 21.
            while (length < targetPath.Length)
            {
                Vector2d extendSearchedPositionA;
                Vector2d extendSearchedPositionB;
                if (isStart is true)
                {
                    extendSearchedPositionA = p3 + direction * length;
                    extendSearchedPositionB = p3;
                }
                else
                {
                    extendSearchedPositionA = p0;
                    extendSearchedPositionB = p0 + direction * length;
                }

                var extendSearchedPosition = extendSearchedPositionA;
                if (isStart is false)
                    extendSearchedPosition = extendSearchedPositionB;
                // The last argument is the outer tip of the search segment on the chosen side.
                searchedPosition = CPath.FindRayIntersection(targetPath, extendSearchedPositionA, extendSearchedPositionB, extendSearchedPosition, true);
                if (searchedPosition.HasValue is false)
                    length += baseLength;
                else
                    break;
            }
        }

        if (searchedPosition.HasValue is false)
            return null;

        // For a line, moving the chosen end vertex onto the hit is enough.
        if (this.IsLine)
        {
            if (isStart is true)
                startEdge.Position = searchedPosition.Value;
            else
                endEdge.Position = searchedPosition.Value;
            basePath.RemoveBreakpoints();
            return basePath;
        }

        double newLength;
        if (cont)
        {
            // For example, a path 10 long with the hit 3 beyond its start gives a new length of
            // 13.
            var distance = (startEdge.Position - searchedPosition.Value).Length;
            if (isStart is false)
                distance = (endEdge.Position - searchedPosition.Value).Length;
            newLength = basePath.Length + distance;
        }
        else
            newLength = this.GetLengthToPosition(searchedPosition.Value, isStart == false);

        var extending = CPath.SplitPathByLength(basePath, newLength, isStart);
        if (extending is null)
            return null;

        var extendedStartVertex = extending.Segments[0].Edges[0].P0;
        var ee = extending.Segments;
        var extendedEdge = ee[ee.Count - 1].Edges;
        var extendedEndVertex = extendedEdge[extendedEdge.Count - 1].P3;
        if (extendedStartVertex is null || extendedEndVertex is null)
            return null;

        // SplitPathByLength only comes close to the hit, so the chosen end is set exactly onto it.
        if (isStart is true)
            extendedStartVertex.Position = searchedPosition.Value;
        else
            extendedEndVertex.Position = searchedPosition.Value;
        return extending;
    }
}
