/*
 * Pairs two open paths and holds small static helpers that a path builder and related geometry
 * routines call with a ref state struct, reading it and sometimes updating it. ExtendBothSide
 * handles two cases. If the paths already cross twice, it cuts each to the stretch between those
 * crossings. Otherwise it stretches or offsets this path by the sum of both distances and trims it
 * against an offset of the target at the first and last crossings. BuildSegments is called
 * repeatedly to turn accumulated edges into segments, and FlushSegments closes the last segment
 * and packs all of them into a finished path.
 */
namespace Zenretia.CAD.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

public partial class CPath : CCurve, IDirectionObject
{
    /// <summary>
    /// Returns an empty list whenever either path is closed, an endpoint is null, an endpoint
    /// tangent is missing, or any extension, crossing or trim step fails; on success the list holds
    /// this path's piece first and the target's piece second.
    /// </summary>
    public List<CPath> ExtendBothSide(CPath targetPath, double distFirst, double distLast)
    {
        if (this.IsClosed || targetPath.IsClosed)
        {
            return new List<CPath>();
        }

        var p0 = this.AdjustClockwise(false);
        var p1 = targetPath.AdjustClockwise(false);

        var p0Start = p0.Segments[0].Edges[0].V_Fro;

        var p0Segments = p0.Segments;
        var p0LastEdges = p0Segments[p0Segments.Count - 1].Edges;
        var p0End = p0LastEdges[p0LastEdges.Count - 1].V_End;

        var targetStart = targetPath.Segments[0].Edges[0].V_Fro;

        var targetSegments = targetPath.Segments;
        var targetLastEdges = targetSegments[targetSegments.Count - 1].Edges;
        var targetEnd = targetLastEdges[targetLastEdges.Count - 1].V_End;

        if (p0Start == null || p0End == null || targetStart == null || targetEnd == null)
        {
            return new List<CPath>();
        }

        Vector2d? startTangent = null;
        Vector2d? endTangent = null;
        Vector2d? unused = null;
        // Querying the closest point at the path's own endpoints is used only to read the tangent
        // there through the ref argument; the other ref output is discarded.
        p0.GetClosestPointOnCurve(p0Start.Vector, ref startTangent, ref unused, null);
        p0.GetClosestPointOnCurve(p0End.Vector, ref endTangent, ref unused, null);

        if (!endTangent.HasValue || !startTangent.HasValue)
        {
            return new List<CPath>();
        }

        startTangent = Vector2d.Normalize(startTangent.Value);

        // endDirection runs from this path's end to the target's start and startDirection from
        // this path's start to the target's end, so the two paths are paired end-to-start.
        var endDirection = Vector2d.Normalize(targetStart.Vector - p0End.Vector);
        var startDirection = Vector2d.Normalize(targetEnd.Vector - p0Start.Vector);

        var result = new List<CPath>();
        // Exactly two crossings means the paths already meet, so each is cut to the part between
        // the crossings instead of being extended.
        var crossings = p0.Interject(p1, true);
        if (crossings.Count == 2)
        {
            var p0Part = p0.GetSegment(crossings);
            var p1Part = p1.GetSegment(crossings);
            // When GetSegment finds no part but the target's own endpoints match the crossings
            // within the DoubleConstant(2) tolerance, the whole target is the wanted part; the
            // same check follows for this path.
            if (p1Part == null && BaseCEdge.EqualAnyOr((targetStart.Vector, targetEnd.Vector), crossings, IntConstants.DoubleConstant(2)))
            {
                p1Part = p1;
            }
            if (p0Part == null && BaseCEdge.EqualAnyOr((p0Start.Vector, p0End.Vector), crossings, IntConstants.DoubleConstant(2)))
            {
                p0Part = p0;
            }

            if (p0Part != null && p1Part != null)
            {
                result = new List<CPath> { p0Part, p1Part };
            }
        }
        else
        {
            // Example: distFirst 3 and distLast 2 give a gap of 5, so extendedStart and
            // extendedEnd lie 5 units from this path's ends along startDirection and endDirection.
            var gap = distFirst + distLast;
            var threshold = IntConstants.DoubleConstant(54);

            var extendedStart = p0Start.Vector + startDirection * gap;
            var extendedEnd = p0End.Vector + endDirection * gap;

            // The absolute dot product ignores the tangent's sign, so for unit vectors the angle
            // falls between 0 and 90 degrees; a direction perpendicular to the tangent has dot 0
            // and gives 90.
            var endAngle = Math.Acos(Math.Clamp(
                Math.Abs(Vector2d.Dot(endDirection, endTangent.Value)),
                IntConstants.DoubleConstant(0), IntConstants.DoubleConstant(4))).ToDegree();
            var startAngle = Math.Acos(Math.Clamp(
                Math.Abs(Vector2d.Dot(startDirection, startTangent.Value)),
                IntConstants.DoubleConstant(0), IntConstants.DoubleConstant(4))).ToDegree();

            CPath? offsetTarget = p1.Offset(gap);
            CPath? extendedPath;

            // Both angles above the threshold offset the whole path by the gap; a steep start only
            // extends at the end and appends extendedEnd; a steep end only extends at the start
            // and adds extendedStart; any other case, including an angle exactly at the threshold,
            // adds both points to a fresh normalized copy.
            if (endAngle > threshold && startAngle > threshold)
            {
                extendedPath = p0.Offset(gap);
            }
            else if (endAngle < threshold && startAngle > threshold)
            {
                extendedPath = p0.ExtendToLength(p0.Length + gap, true);
                if (extendedPath == null)
                {
                    return new List<CPath>();
                }
                extendedPath.AddPoint(extendedEnd, false, false, false);
            }
            else if (endAngle > threshold && startAngle < threshold)
            {
                extendedPath = p0.ExtendToLength(p0.Length + gap, false);
                if (extendedPath == null)
                {
                    return new List<CPath>();
                }
                extendedPath.AddPoint(extendedStart, true, false, false);
            }
            else
            {
                extendedPath = p0.AdjustClockwise(false);
                extendedPath.AddPoint(extendedStart, true, false, false);
                extendedPath.AddPoint(extendedEnd, false, false, false);
            }

            if (offsetTarget == null || extendedPath == null)
            {
                return new List<CPath>();
            }

            // Segments are scanned forward, and the first one that crosses the offset target
            // exactly once fixes firstCrossing; segments with zero or several crossings are
            // skipped.
            Vector2d? firstCrossing = null;
            for (int i = 0; i < extendedPath.Segments.Count; i++)
            {
                var segment = extendedPath.Segments[i];
                var points = offsetTarget.Interject(segment, true);
                if (points.Count == 1)
                {
                    firstCrossing = points[0];
                    break;
                }
            }

            if (!firstCrossing.HasValue)
            {
                return new List<CPath>();
            }

            // Both paths are trimmed at the same point with opposite flags, and the backward scan
            // below then trims them again with the flags swapped, so each result is bounded by
            // both crossings.
            extendedPath = extendedPath.TrimAt(firstCrossing.Value, true);
            offsetTarget = offsetTarget.TrimAt(firstCrossing.Value, false);

            if (extendedPath == null || offsetTarget == null)
            {
                return new List<CPath>();
            }

            Vector2d? lastCrossing = null;
            for (int i = extendedPath.Segments.Count - 1; i >= 0; i--)
            {
                var segment = extendedPath.Segments[i];
                var points = offsetTarget.Interject(segment, true);
                if (points.Count == 1)
                {
                    lastCrossing = points[0];
                    break;
                }
            }

            if (!lastCrossing.HasValue)
            {
                return new List<CPath>();
            }

            extendedPath = extendedPath.TrimAt(lastCrossing.Value, false);
            offsetTarget = offsetTarget.TrimAt(lastCrossing.Value, true);

            // If either final trim yields null, result keeps the empty list created above.
            if (extendedPath != null && offsetTarget != null)
            {
                result = new List<CPath> { extendedPath, offsetTarget };
            }
        }

        return result;
    }

    /// <summary>
    /// Does nothing when there are no edges or no current state.segment. The mirror flag carries
    /// over only if every edge passes IsEdgeConnected, and a segment with any Bezier present is
    /// queued in pendingSpans for trimming when the path is flushed.
    /// </summary>
    internal void BuildSegments(bool isSplitReady, ref PathBuildState state)
    {
        if (state.edges.Count == 0 || state.segment == null)
        {
            return;
        }

        var segment = new CSegment(state.edges);
        if (state.segment.IsMirror)
        {
            if (state.edges.All(DelegateCache.Instance.IsEdgeConnected))
            {
                segment.IsMirror = true;
            }
        }

        if (state.beziers.Any(DelegateCache.Instance.IsBezierPresent))
        {
            state.pendingSpans.Add((segment, state.beziers, state.isClosed, isSplitReady));
        }

        state.segments.Add(segment);

        // Fresh lists are assigned instead of clearing, because the entry queued in pendingSpans
        // still refers to the previous beziers list.
        state.edges = new List<CEdge>();
        state.beziers = new List<CBezier>();
        state.isClosed = false;
    }

    /// <summary>
    /// Closes the open segment with isSplitReady true, builds one CPath from all collected
    /// segments, and trims the queued Bezier spans using state.length. It then resets segments,
    /// pending spans and startVertex so the next path starts empty; with no segments it returns
    /// early and leaves pendingSpans as they are.
    /// </summary>
    internal void FlushSegments(ref PathBuildState state)
    {
        this.BuildSegments(true, ref state);
        if (state.segments.Count == 0)
        {
            return;
        }

        var path = new CPath(state.segments);
        // Bezier ends are trimmed after the path is built but before FinalizePath and Refresh, so
        // those two calls see the trimmed geometry.
        foreach (var (segment, beziers, isClosed, isSplitReady) in state.pendingSpans)
        {
            TrimBezierEnds(segment, beziers, isClosed, isSplitReady, state.length);
        }

        SegmentCollection.RestoreBackup(path, this);

        path.FinalizePath();
        path.Refresh();
        state.paths.Add(path);
        state.segments = new List<CSegment>();
        state.pendingSpans = new List<(CSegment, List<CBezier>, bool, bool)>();
        state.startVertex = null;
    }

    /// <summary>
    /// Changes state only when distance is greater than state.tolerance. The parameter picks index
    /// or index + 1 as preferred, and a flagged slot falls back to the other one. Example: index 4,
    /// parameter below DoubleConstant(6), flags[4] set and flags[5] clear give tolerance = distance
    /// and count = 5; if both are flagged nothing changes.
    /// </summary>
    internal static void UpdateNearestHit(double distance, int index, double parameter, ref NearestState state)
    {
        if (distance <= state.tolerance)
        {
            return;
        }

        int first = parameter < IntConstants.DoubleConstant(6) ? index : index + 1;
        int second = first == index ? index + 1 : index;
        int chosen;
        if (state.flags[first])
        {
            chosen = state.flags[second] ? -1 : second;
        }
        else
        {
            chosen = first;
        }

        if (chosen < 0)
        {
            return;
        }

        state.tolerance = distance;
        state.count = chosen;
    }

    /// <summary>
    /// A mapped position takes priority and marks flags.isVisited; otherwise the vertex's own
    /// Vector is returned and the flag is left alone.
    /// </summary>
    internal static Vector2d ResolveVertexPosition(CVertex vertex, ref VertexPositionMap map, ref FlagState flags)
    {
        if (map.positions.TryGetValue(vertex, out var position))
        {
            flags.isVisited = true;
            return position;
        }

        return vertex.Vector;
    }

    /// <summary>
    /// A null value counts as 0. Small magnitudes use DoubleConstant(31) directly and larger ones
    /// use the square root of DoubleConstant(55) divided by the magnitude, clamped between
    /// DoubleConstant(17) and DoubleConstant(31), then capped by state.length / DoubleConstant(31)
    /// but never below DoubleConstant(2).
    /// </summary>
    internal static double ComputeTurnAngle(double? value, ref ArcState state)
    {
        double magnitude = Math.Abs(value.GetValueOrDefault());
        return Math.Min(Math.Clamp(
                magnitude < IntConstants.DoubleConstant(9)
                    ? IntConstants.DoubleConstant(31)
                    : Math.Sqrt(IntConstants.DoubleConstant(55) / magnitude),
                IntConstants.DoubleConstant(17),
                IntConstants.DoubleConstant(31)), Math.Max(state.length / IntConstants.DoubleConstant(31), IntConstants.DoubleConstant(2)));
    }

    /// <summary>
    /// Only the position and normal come from state.bound; the second and fourth tuple items are
    /// always null.
    /// </summary>
    internal static (Vector2d?, Vector2d?, Vector2d?, double?) SplitAtDistance(double distance, ref ArcState state)
    {
        var point = state.bound.GetPosition(distance, out Vector2d? normal);
        return (point, null, normal, null);
    }

    /// <summary>
    /// Marked links are always in range; an unmarked link is out of range when its offset from
    /// state.link, projected on state.anchor, exceeds DoubleConstant(56).
    /// </summary>
    internal static bool IsOutsideRange(int index, ref ChainLinkState state)
    {
        if (!state.links[index].isMarked)
        {
            return Vector2d.Dot(state.links[index].position - state.link.position, state.anchor) > IntConstants.DoubleConstant(56);
        }

        return false;
    }

    /// <summary>
    /// Returns a signed projection onto state.point rather than a Euclidean distance, so its sign
    /// tells on which side of entry.Item3 the point lies.
    /// </summary>
    internal static double DistanceToPoint(Vector2d point, ref DistanceState state)
    {
        return Vector2d.Dot(point - state.entry.Item3, state.point);
    }

    /// <summary>
    /// The index is mapped through state.order, and a vertex is returned only when state.indices
    /// holds exactly 1 at that slot.
    /// </summary>
    internal static CVertex? GetVertexAt(int index, ref VertexIndexState state)
    {
        if (state.indices[state.order[index]] != 1)
        {
            return null;
        }

        return state.vertices[state.order[index]];
    }

    internal static bool HasVertexAt(int index, ref VertexIndexState state)
    {
        return state.vertexFlags.Contains(state.order[index]);
    }

    /// <summary>
    /// The key is a chain index plus an end flag: false yields the chain's first point and true its
    /// last.
    /// </summary>
    internal static PathPoint GetEdgeEndpoint((int, bool) key, ref SegmentState state)
    {
        if (!key.Item2)
        {
            return state.chains[key.Item1][0];
        }

        var chain = state.chains[key.Item1];
        return chain[chain.Count - 1];
    }

    /// <summary>
    /// Crossings within the DoubleConstant(41) tolerance of either end of the tested segment are
    /// ignored, so touching a chain at a shared endpoint does not count as an intersection.
    /// </summary>
    internal static bool IntersectsSegment(Vector2d start, Vector2d end, ref SegmentState state)
    {
        foreach (var chain in state.chains)
        {
            for (int i = 0; i + 1 < chain.Count; i++)
            {
                var crossing = Vector2d.SegmentIntersection(start, end, chain[i].position, chain[i + 1].position);
                if (!crossing.HasValue)
                {
                    continue;
                }

                if (!crossing.Value.IsClose(start, IntConstants.DoubleConstant(41)) &&
                    !crossing.Value.IsClose(end, IntConstants.DoubleConstant(41)))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A chain entered with Item2 true is added reversed and left at its first point, so the next
    /// link is looked up under the opposite end flag. Walking stops when no link exists, when the
    /// start key comes back (isClosed true), or at an already visited chain. Example: start (0,
    /// false) adds chain 0 forward, and a mapping of (0, true) to (3, true) adds chain 3 reversed.
    /// </summary>
    internal static List<PathPoint> TraceLoop((int, bool) start, out bool isClosed, ref SegmentState state)
    {
        isClosed = false;
        var result = new List<PathPoint>();
        var current = start;
        while (true)
        {
            int index = current.Item1;
            state.visited[index] = true;
            if (current.Item2)
            {
                for (int j = state.chains[index].Count - 1; j >= 0; j--)
                {
                    result.Add(state.chains[index][j]);
                }
            }
            else
            {
                result.AddRange(state.chains[index]);
            }

            if (!state.mapping.TryGetValue((index, !current.Item2), out var next))
            {
                break;
            }

            if (next.Item1 == start.Item1 && next.Item2 == start.Item2)
            {
                isClosed = true;
                break;
            }

            if (state.visited[next.Item1])
            {
                break;
            }

            current = next;
        }

        return result;
    }

    internal readonly partial struct CrossingPoint(int edgeIndex, double t, Vector2d position, double lengthToAnchor, Vector2d tangent)
    {
        /// <summary>
        /// Each property returns one stored constructor value; LengthToAnchor and ScaledStartAngle
        /// share the lengthToAnchor value, and T and ScaledFinishAngle share t.
        /// </summary>
        private readonly int index = edgeIndex;
        private readonly double distance = t;
        private readonly Vector2d point = position;
        private readonly double angle = lengthToAnchor;
        private readonly Vector2d direction = tangent;
        public int EdgeIndex => index;
        public double T => distance;
        public Vector2d Position => point;
        public double LengthToAnchor => angle;
        public double ScaledStartAngle => angle;
        public double ScaledFinishAngle => distance;
        public Vector2d Direction => direction;
    }
}
