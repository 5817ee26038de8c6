/*
 * Maps each position of a planned path to a point on an observed path, or to none, and tags how
 * that point was found. MatchWithTolerance first handles observed paths with no vertices or no
 * length. When both paths have the same vertex count it tries a plain by-index vertex mapping;
 * otherwise it aligns the observed path to the plan by a start offset and a direction. Sharp turns
 * and open ends of both paths are then sampled, paired in order by a dynamic-programming
 * alignment, and used as anchors. Plan vertices without an anchor are placed by interpolating
 * between anchors and may then snap to a nearby unused observed vertex; PathProfile supplies the
 * vertex order and cumulative lengths behind all positions, which are handled as fractions of path
 * length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;

/// <summary>
/// Matches the points of a planned path to positions on an observed path.
/// </summary>
internal sealed class GradingPointMatcher : IGradingPointMatcher
{
    /// <summary>
    /// Length below which a path, chord or distance counts as zero; GetPointAt also uses it to snap
    /// distances near either end onto the end vertices.
    /// </summary>
    private static readonly double Epsilon = IntConstants.DoubleConstant(2);
    /// <summary>
    /// Multiplier on a vertex's local spacing that caps how far FindNearestVertex may reach for
    /// that vertex, on top of the snap distance.
    /// </summary>
    private static readonly double SpacingFactor = IntConstants.DoubleConstant(10);
    /// <summary>
    /// Floor for the wrap-around observed span in InterpolateLocation when the plan is closed but
    /// the observed path is open.
    /// </summary>
    private static readonly double MinimumSpan = IntConstants.DoubleConstant(37);
    /// <summary>
    /// Plan spans at or below this count as degenerate in InterpolateLocation, which then places
    /// the point at the lower anchor instead of dividing by the span.
    /// </summary>
    private static readonly double MinimumInterval = IntConstants.DoubleConstant(48);
    /// <summary>
    /// Lower bound on the number of plan samples FindAlignment compares, whatever
    /// options.ResampleCount asks for.
    /// </summary>
    private static readonly int MinimumSampleCount = IntConstants.IntConstant(34);
    /// <summary>
    /// Starting rank in FindNearestVertex; a vertex is taken only if its rank (0 notch, 1 corner, 2
    /// otherwise) is below the best so far.
    /// </summary>
    private static readonly int NoRank = IntConstants.IntConstant(104);

    /// <summary>
    /// Traceback codes for the AlignSamples table: diagonal pairs a plan and an observed sample, up
    /// skips a plan sample, left skips an observed sample.
    /// </summary>
    private const byte MoveDiagonal = 1;
    private const byte MoveUp = 2;
    private const byte MoveLeft = 4;

    /// <summary>
    /// The matcher has no instance fields, so Instance and a newly constructed matcher behave the
    /// same.
    /// </summary>
    private static readonly GradingPointMatcher instance = new GradingPointMatcher();

    public static GradingPointMatcher Instance => instance;

    public GradingPointMatcher()
    {
    }

    /// <summary>
    /// Tolerance 0 makes the scale come from the plan's bounding-box diagonal; the deviation is
    /// discarded.
    /// </summary>
    public IReadOnlyList<PointMatch> Match(CPath plan, CPath observed, MatchOptions options)
    {
        return MatchWithTolerance(plan, observed, options, out _, 0d);
    }

    /// <summary>
    /// Returns one match per plan position, in plan order. Deviation is the mean same-index vertex
    /// distance when index mapping is used, the alignment error otherwise, and stays 0 when the
    /// plan has no positions or the observed path has no vertices or no length. A positive
    /// tolerance replaces the bounding-box diagonal as the scale that normalises distances, and the
    /// scale is never below 1.
    /// </summary>
    public IReadOnlyList<PointMatch> MatchWithTolerance(
        CPath plan,
        CPath observed,
        MatchOptions options,
        out double deviation,
        double tolerance = 0d
    )
    {
        deviation = 0d;
        var points = plan.Positions().ToList();
        if (points.Count == 0)
        {
            return Array.Empty<PointMatch>();
        }

        var planProfile = new PathProfile(plan);
        var observedProfile = new PathProfile(observed);
        // Example: tolerance 0 with a 3 by 4 plan bounding box gives scale 5; a tolerance of 0.2
        // gives max(0.2, 1) = 1.
        double scale = Math.Max(tolerance > 0d ? tolerance : GetDiagonal(plan), 1d);
        if (observedProfile.VertexCount == 0)
        {
            return points.Select(EmptyMatch).ToList();
        }

        // A zero-length observed path collapses to its first vertex, so every position maps there
        // as an interpolated point.
        if (observedProfile.Length <= Epsilon)
        {
            return points
                .Select(p => new PointMatch(p, observedProfile.GetVertexPosition(0), PointMatchSource.Interpolated))
                .ToList();
        }

        PathLocation? alignment = null;
        // Equal vertex counts suggest both paths share vertex order, so the mean distance between
        // same-index vertices is tested first.
        if (planProfile.VertexCount == observedProfile.VertexCount)
        {
            double average = 0d;
            for (int i = 0; i < planProfile.VertexCount; i++)
            {
                average += Vector2d.Distance(planProfile.GetVertexPosition(i), observedProfile.GetVertexPosition(i));
            }

            average /= planProfile.VertexCount;
            // Index mapping is accepted outright when the mean distance is within the ratio of
            // scale or the absolute floor, whichever is larger.
            bool byIndex = average <= Math.Max(options.IndexMapMeanDistanceRatio * scale, options.DistanceFloor);
            if (!byIndex)
            {
                alignment = FindAlignment(planProfile, observedProfile, options, out double alignmentDeviation);
                // Alignment replaces index mapping only if it brings the error below half: with a
                // mean index distance of 10, an alignment deviation of 4 is used, while 5 or more
                // falls back to index mapping.
                byIndex = alignmentDeviation >= 0.5d * average;
                if (!byIndex)
                {
                    deviation = alignmentDeviation;
                }
            }

            if (byIndex)
            {
                deviation = average;
                var vertexIndices = new Dictionary<CVertex, int>();
                for (int i = 0; i < planProfile.VertexCount; i++)
                {
                    vertexIndices[planProfile.Vertices[i]] = i;
                }

                // Only vertex positions can be mapped by index; any other position, or a vertex
                // not in the profile, gets an empty match.
                return points
                    .Select(p => p is CVertex vertex && vertexIndices.TryGetValue(vertex, out int index)
                        ? new PointMatch(p, observedProfile.GetVertexPosition(index), PointMatchSource.Vertex)
                        : EmptyMatch(p))
                    .ToList();
            }
        }

        // Reuses the alignment from the equal-count test when there is one, which has already set
        // deviation; otherwise computes it now.
        var location = alignment ?? FindAlignment(planProfile, observedProfile, options, out deviation);
        // The plan is sampled in its own frame and the observed path from the aligned offset and
        // direction, so both sample lists are ordered by fractions measured the same way.
        var planSamples = SampleCorners(planProfile, options, 0d, 1);
        var observedSamples = SampleCorners(observedProfile, options, location.Offset, location.SegmentIndex);
        var pairs = AlignSamples(planSamples, observedSamples, planProfile, observedProfile, location, options, scale);
        // Observed vertices taken by an anchor pair, and later by each snap, are excluded from
        // further snapping, so no two plan vertices snap to the same observed vertex.
        var usedIndices = new HashSet<int>(pairs.Select(pair => pair.Second.Index));
        var pairsByPlanIndex = pairs.ToDictionary(pair => pair.First.Index, pair => pair);
        var result = new List<PointMatch>(points.Count);
        foreach (var position in points)
        {
            int? planIndex = position is CVertex vertex ? planProfile.FindVertexIndex(vertex) : null;
            if (!planIndex.HasValue)
            {
                result.Add(EmptyMatch(position));
                continue;
            }

            if (pairsByPlanIndex.TryGetValue(planIndex.Value, out var pair))
            {
                result.Add(new PointMatch(position, observedProfile.GetVertexPosition(pair.Second.Index), PointMatchSource.Matched));
                continue;
            }

            // The plan vertex's fraction along the plan is carried to an observed fraction between
            // the surrounding anchors; span is the observed length between those anchors.
            var (parameter, span) = InterpolateLocation(
                planProfile.ComputeTangentAngle(planIndex.Value, 0d, 1),
                pairs,
                planProfile,
                observedProfile
            );
            // The interpolated fraction is relative to the alignment's offset and direction, so
            // applying location turns it back into an absolute point.
            var point = observedProfile.GetPointAtLocation(parameter, location);
            // The snap radius grows with the anchor span and never drops below SnapTolMin.
            double snapDistance = Math.Max(options.SnapTolMin, options.SnapTolRatio * span);
            int nearest = FindNearestVertex(observedProfile, point, snapDistance, usedIndices);
            // No unused vertex is close enough, so the interpolated point itself is kept.
            if (nearest < 0)
            {
                result.Add(new PointMatch(position, point, PointMatchSource.Interpolated));
                continue;
            }

            usedIndices.Add(nearest);
            result.Add(new PointMatch(position, observedProfile.GetVertexPosition(nearest), PointMatchSource.Snapped));
        }

        return result;
    }

    private static PointMatch EmptyMatch(CPosition position)
    {
        return new PointMatch(position, null, PointMatchSource.Empty);
    }

    /// <summary>
    /// Finds the start offset and direction on observed that best overlay the plan, comparing plan
    /// points at equal length fractions with observed points at the same fractions. Open paths only
    /// choose forward or reversed by their endpoints and report the mean distance; closed pairs try
    /// every observed vertex offset plus the projected plan start in both directions and report the
    /// root-mean-square distance.
    /// </summary>
    private static PathLocation FindAlignment(PathProfile plan, PathProfile observed, MatchOptions options, out double deviation)
    {
        int sampleCount = Math.Max(MinimumSampleCount, options.ResampleCount);
        var samples = new Vector2d[sampleCount];
        for (int i = 0; i < sampleCount; i++)
        {
            // Fractions i/sampleCount stop short of 1, so a closed plan's start is not sampled
            // twice.
            samples[i] = plan.GetPointAt(plan.Length * i / sampleCount);
        }

        if (!plan.IsClosed || !observed.IsClosed)
        {
            var planStart = plan.GetVertexPosition(0);
            var planEnd = plan.GetVertexPosition(plan.VertexCount - 1);
            var observedStart = observed.GetVertexPosition(0);
            var observedEnd = observed.GetVertexPosition(observed.VertexCount - 1);
            // Forward when pairing start with start and end with end is no farther in total than
            // the crossed pairing; ties go forward.
            bool forward = Vector2d.Distance(planStart, observedStart) + Vector2d.Distance(planEnd, observedEnd)
                <= Vector2d.Distance(planStart, observedEnd) + Vector2d.Distance(planEnd, observedStart);
            // Reversed measures from the observed end backwards, so fraction 0 lands on its last
            // point.
            var location = forward ? new PathLocation(0d, 1) : new PathLocation(observed.Length, -1);
            deviation = AverageDeviation(samples, observed, location, sampleCount);
            return location;
        }

        var offsets = new List<double>(observed.CumulativeLengths);
        // The plan's first vertex projected onto the observed path adds one more candidate offset,
        // unless the returned length is negative or not finite.
        double startOffset = observed.Path.GetLengthAtPoint(plan.GetVertexPosition(0), true);
        if (double.IsFinite(startOffset) && startOffset >= 0d)
        {
            offsets.Add(startOffset);
        }

        var best = new PathLocation(0d, 1);
        double bestError = double.MaxValue;
        int[] directions = { 1, -1 };
        foreach (int direction in directions)
        {
            foreach (double offset in offsets)
            {
                var candidate = new PathLocation(offset, direction);
                double error = 0d;
                // Summing stops once a candidate's squared error reaches the best so far, since it
                // can no longer win; ties keep the earlier candidate.
                for (int i = 0; i < sampleCount && error < bestError; i++)
                {
                    var point = observed.GetPointAtLocation((double)i / sampleCount, candidate);
                    var delta = samples[i] - point;
                    error += delta.X * delta.X + delta.Y * delta.Y;
                }

                if (error < bestError)
                {
                    bestError = error;
                    best = candidate;
                }
            }
        }

        // bestError is a sum of squared distances, so this is the root-mean-square distance of the
        // best candidate.
        deviation = Math.Sqrt(bestError / sampleCount);
        return best;
    }

    /// <summary>
    /// Mean, not root-mean-square, distance between the plan samples and the observed points at the
    /// same fractions under location.
    /// </summary>
    private static double AverageDeviation(Vector2d[] samples, PathProfile observed, PathLocation location, int sampleCount)
    {
        double total = 0d;
        for (int i = 0; i < sampleCount; i++)
        {
            total += Vector2d.Distance(samples[i], observed.GetPointAtLocation((double)i / sampleCount, location));
        }

        return total / sampleCount;
    }

    /// <summary>
    /// Picks a path's anchor vertices: open ends, and interior vertices whose turn, measured over a
    /// window of path length on each side, reaches the configured angle. Samples within the cluster
    /// distance merge into one, and the result is sorted by Distance, the vertex's fraction from
    /// offset in direction. Error holds the turn angle, or π for an open end.
    /// </summary>
    private static List<SamplePoint> SampleCorners(PathProfile path, MatchOptions options, double offset, int direction)
    {
        var result = new List<SamplePoint>();
        if (path.VertexCount < 2 || path.Length <= Epsilon)
        {
            return result;
        }

        double window = Math.Max(options.AnchorWindowMin, options.AnchorWindowRatio * path.Length);
        var samples = new List<SamplePoint>();
        double mergeDistance = options.AnchorClusterRatio * path.Length;
        double minimumAngle = options.AnchorTurnDegrees * Math.PI / 180d;
        for (int i = 0; i < path.VertexCount; i++)
        {
            bool isEnd = !path.IsClosed && (i == 0 || i == path.VertexCount - 1);
            if (isEnd)
            {
                // Ends carry Error π so cluster selection always prefers them.
                samples.Add(new SamplePoint(i, path.ComputeTangentAngle(i, offset, direction), Math.PI));
                continue;
            }

            double at = path.CumulativeLengths[i];
            // Chords to points a window before and after the vertex smooth out tiny zigzags; they
            // wrap on a closed path and clamp to the ends on an open one.
            var before = path.GetPointAt(at - window);
            var after = path.GetPointAt(at + window);
            var current = path.GetVertexPosition(i);
            var incoming = current - before;
            var outgoing = after - current;
            if (incoming.Length <= Epsilon || outgoing.Length <= Epsilon)
            {
                continue;
            }

            // Unsigned turn between the chords in [0, π]: a straight run gives 0 and a full
            // reversal π.
            double angle = Math.Abs(Math.Atan2(Vector2d.Cross(incoming, outgoing), Vector2d.Dot(incoming, outgoing)));
            // The negated comparison also drops a NaN angle.
            if (!(angle >= minimumAngle))
            {
                continue;
            }

            samples.Add(new SamplePoint(i, path.ComputeTangentAngle(i, offset, direction), angle));
        }

        if (samples.Count == 0)
        {
            return result;
        }

        var ordered = samples.OrderBy(s => path.CumulativeLengths[s.Index]).ToList();
        var group = new List<SamplePoint> { ordered[0] };

        void SelectSample()
        {
            // A group keeps its first sample with Error of at least π, which covers ends and any
            // full reversal; otherwise its sharpest turn.
            var ends = group.Where(s => s.Error >= Math.PI).ToList();
            result.Add(ends.Count <= 0 ? group.OrderByDescending(s => s.Error).First() : ends[0]);
        }

        for (int i = 1; i < ordered.Count; i++)
        {
            // A sample joins the group when within mergeDistance of the group's last member, so a
            // chain of close corners can form a group longer than mergeDistance.
            if (path.CumulativeLengths[ordered[i].Index] - path.CumulativeLengths[group[^1].Index] <= mergeDistance)
            {
                group.Add(ordered[i]);
            }
            else
            {
                SelectSample();
                group = [ordered[i]];
            }
        }

        SelectSample();
        // On a closed path the first and last groups can be neighbours across the start; if within
        // mergeDistance and the last is sharper, the last replaces the first, and if the first is
        // at least as sharp both stay.
        if (path.IsClosed && result.Count >= 2)
        {
            var first = result[0];
            var last = result[^1];
            if (last.Error > first.Error
                && path.Length - path.CumulativeLengths[last.Index] + path.CumulativeLengths[first.Index] <= mergeDistance)
            {
                result.RemoveAt(result.Count - 1);
                result[0] = last;
            }
        }

        // Sorting by Distance orders anchors from the offset in the given direction, so a reversed
        // observed path lists its anchors in the plan's order.
        return result.OrderBy(s => s.Distance).ToList();
    }

    /// <summary>
    /// Pairs plan and observed anchors in order with an edit-distance table: pairing costs
    /// normalised vertex distance plus turn difference plus position difference, and skipping
    /// either sample costs SkipPenalty. When both paths are open, their first and last anchors are
    /// pinned to each other and kept out of the table. The returned pairs are sorted by plan
    /// position.
    /// </summary>
    private static List<SamplePair> AlignSamples(
        List<SamplePoint> planSamples,
        List<SamplePoint> observedSamples,
        PathProfile plan,
        PathProfile observed,
        PathLocation location,
        MatchOptions options,
        double scale
    )
    {
        var pairs = new List<SamplePair>();
        if (planSamples.Count == 0 || observedSamples.Count == 0)
        {
            return pairs;
        }

        var planInner = planSamples;
        var observedInner = observedSamples;
        if (!plan.IsClosed && !observed.IsClosed)
        {
            pairs.Add(new SamplePair(planSamples[0], observedSamples[0]));
            pairs.Add(new SamplePair(planSamples[^1], observedSamples[^1]));
            planInner = planSamples.Skip(1).Take(planSamples.Count - 2).ToList();
            observedInner = observedSamples.Skip(1).Take(observedSamples.Count - 2).ToList();
        }

        int rows = planInner.Count;
        int columns = observedInner.Count;
        if (rows == 0 || columns == 0)
        {
            return pairs.OrderBy(pair => pair.First.Distance).ToList();
        }

        double gap = options.SkipPenalty;
        var costs = new double[rows + 1, columns + 1];
        var moves = new byte[rows + 1, columns + 1];
        // Border cells cost one penalty per skipped sample and point towards the origin, so the
        // traceback can always reach it.
        for (int i = 1; i <= rows; i++)
        {
            costs[i, 0] = i * gap;
            moves[i, 0] = MoveUp;
        }

        for (int j = 1; j <= columns; j++)
        {
            costs[0, j] = j * gap;
            moves[0, j] = MoveLeft;
        }

        for (int i = 1; i <= rows; i++)
        {
            for (int j = 1; j <= columns; j++)
            {
                var a = planInner[i - 1];
                var b = observedInner[j - 1];
                // Example: at scale 100, vertices 20 apart, turns differing by π/2 and positions
                // by 0.05 cost 0.2 + 0.25 + 0.05 = 0.5, below the 0.6 of skipping both samples at
                // a penalty of 0.3.
                double match = Vector2d.Distance(plan.GetVertexPosition(a.Index), observed.GetVertexPosition(b.Index)) / scale
                    + 0.5d * Math.Abs(a.Error - b.Error) / Math.PI
                    + 1d * Math.Abs(a.Distance - b.Distance);
                double diagonal = costs[i - 1, j - 1] + match;
                double up = costs[i - 1, j] + gap;
                double left = costs[i, j - 1] + gap;
                // Ties prefer pairing, then skipping a plan sample.
                if (diagonal <= up && diagonal <= left)
                {
                    costs[i, j] = diagonal;
                    moves[i, j] = MoveDiagonal;
                }
                else if (up <= left)
                {
                    costs[i, j] = up;
                    moves[i, j] = MoveUp;
                }
                else
                {
                    costs[i, j] = left;
                    moves[i, j] = MoveLeft;
                }
            }
        }

        int row = rows;
        int column = columns;
        // The traceback walks from the last cell to the origin, collecting pairs in reverse, which
        // the final sort restores to plan order.
        while (row > 0 || column > 0)
        {
            byte move = moves[row, column];
            if (move == MoveDiagonal)
            {
                pairs.Add(new SamplePair(planInner[row - 1], observedInner[column - 1]));
                row--;
                column--;
            }
            else if (move == MoveUp)
            {
                row--;
            }
            else
            {
                column--;
            }
        }

        return pairs.OrderBy(pair => pair.First.Distance).ToList();
    }

    /// <summary>
    /// Maps a plan fraction to an observed fraction by linear interpolation between the anchor
    /// pairs around it, and returns the observed length between those anchors. Pairs must be sorted
    /// by plan Distance, as AlignSamples returns them.
    /// </summary>
    private static (double Parameter, double Span) InterpolateLocation(
        double position,
        List<SamplePair> pairs,
        PathProfile plan,
        PathProfile observed
    )
    {
        if (pairs.Count == 0)
        {
            return (position, observed.Length);
        }

        if (pairs.Count == 1)
        {
            var only = pairs[0];
            // A single anchor shifts the fraction by its own offset: plan 0.1 paired with observed
            // 0.3 moves 0.5 to 0.7.
            return (NormalizeParameter(only.Second.Distance + (position - only.First.Distance), observed.IsClosed), observed.Length);
        }

        int index = -1;
        for (int i = 0; i < pairs.Count - 1; i++)
        {
            // Finds consecutive anchors whose plan fractions bracket position, lower bound
            // inclusive.
            if (pairs[i].First.Distance <= position && position < pairs[i + 1].First.Distance)
            {
                index = i;
                break;
            }
        }

        SamplePair lower;
        double planSpan;
        double observedSpan;
        double along;
        if (index >= 0)
        {
            lower = pairs[index];
            var upper = pairs[index + 1];
            planSpan = upper.First.Distance - lower.First.Distance;
            observedSpan = upper.Second.Distance - lower.Second.Distance;
            // Anchors on a closed observed path can wrap past 1, so a non-positive span is taken
            // the long way round by adding 1.
            if (observed.IsClosed && observedSpan <= 0d)
            {
                observedSpan += 1d;
            }

            along = position - lower.First.Distance;
        }
        else
        {
            // Position lies before the first anchor or at or after the last; on a closed plan this
            // is the stretch from the last anchor across the start to the first.
            lower = pairs[^1];
            var upper = pairs[0];
            if (!plan.IsClosed)
            {
                // An open plan has no wrap, so the position is returned clamped, with the whole
                // observed length as span.
                return (Math.Clamp(position, 0d, 1d), observed.Length);
            }

            planSpan = 1d - lower.First.Distance + upper.First.Distance;
            observedSpan = 1d - lower.Second.Distance + upper.Second.Distance;
            if (!observed.IsClosed)
            {
                observedSpan = Math.Max(observedSpan, MinimumSpan);
            }

            // Example: last anchor at plan 0.9 and position 0.05 give along = 1 - 0.9 + 0.05 =
            // 0.15.
            along = position >= lower.First.Distance
                ? position - lower.First.Distance
                : 1d - lower.First.Distance + position;
        }

        // Example: anchors at plan 0.2 and 0.6 paired with observed 0.3 and 0.8 put position 0.4
        // at fraction 0.5, observed 0.3 + 0.25 = 0.55, span half the observed length, provided 0.4
        // exceeds MinimumInterval.
        double fraction = planSpan > MinimumInterval ? along / planSpan : 0d;
        return (
            NormalizeParameter(lower.Second.Distance + fraction * observedSpan, observed.IsClosed),
            Math.Abs(observedSpan) * observed.Length
        );
    }

    /// <summary>
    /// Wraps a closed fraction into [0, 1), so -0.25 becomes 0.75 and 1.25 becomes 0.25, and clamps
    /// an open one to [0, 1].
    /// </summary>
    private static double NormalizeParameter(double value, bool closed)
    {
        if (closed)
        {
            value %= 1d;
            if (value < 0d)
            {
                value += 1d;
            }

            return value;
        }

        return Math.Clamp(value, 0d, 1d);
    }

    /// <summary>
    /// Returns the best unused vertex within maximumDistance of point and within SpacingFactor
    /// times that vertex's local spacing, or -1 if none qualifies. Notches beat corners and corners
    /// beat plain vertices whatever their distance; within a rank the nearer wins, and on equal
    /// distance the lower index.
    /// </summary>
    private static int FindNearestVertex(PathProfile path, Vector2d point, double maximumDistance, HashSet<int> usedIndices)
    {
        int bestIndex = -1;
        int bestRank = NoRank;
        double bestDistance = double.MaxValue;
        for (int i = 0; i < path.VertexCount; i++)
        {
            if (usedIndices.Contains(i))
            {
                continue;
            }

            double distance = Vector2d.Distance(path.GetVertexPosition(i), point);
            if (distance > maximumDistance || distance > SpacingFactor * GetLocalSpacing(path, i))
            {
                continue;
            }

            var vertex = path.Vertices[i];
            int rank = vertex.IsNotch ? 0 : vertex.IsCorner ? 1 : 2;
            if (rank < bestRank || rank == bestRank && distance < bestDistance)
            {
                bestIndex = i;
                bestRank = rank;
                bestDistance = distance;
            }
        }

        return bestIndex;
    }

    /// <summary>
    /// Mean straight-line distance to the neighbouring vertices, where a closed path's first and
    /// last vertices neighbour each other; an open path's end uses its one neighbour, and a lone
    /// vertex gives double.MaxValue so the spacing test never rejects it.
    /// </summary>
    private static double GetLocalSpacing(PathProfile path, int index)
    {
        if (path.VertexCount < 2)
        {
            return double.MaxValue;
        }

        double previous = index > 0
            ? Vector2d.Distance(path.GetVertexPosition(index), path.GetVertexPosition(index - 1))
            : path.IsClosed
                ? Vector2d.Distance(path.GetVertexPosition(index), path.GetVertexPosition(path.VertexCount - 1))
                : double.NaN;
        double next = index < path.VertexCount - 1
            ? Vector2d.Distance(path.GetVertexPosition(index), path.GetVertexPosition(index + 1))
            : path.IsClosed
                ? Vector2d.Distance(path.GetVertexPosition(index), path.GetVertexPosition(0))
                : double.NaN;
        if (double.IsNaN(previous))
        {
            return next;
        }

        if (double.IsNaN(next))
        {
            return previous;
        }

        return 0.5d * (previous + next);
    }

    /// <summary>
    /// Length of the bounding-box diagonal, the default scale for normalising distances.
    /// </summary>
    private static double GetDiagonal(CEntity entity)
    {
        BoundsD bounds = entity.GetBounds();
        return Math.Sqrt(bounds.Width * bounds.Width + bounds.Height * bounds.Height);
    }

    /// <summary>
    /// Snapshot of a path as an ordered vertex list with the path length reached at each vertex,
    /// plus total length and closedness. Positions along it are addressed by length, wrapped on
    /// closed paths and clamped on open ones, or by a fraction of length from a PathLocation.
    /// </summary>
    internal sealed class PathProfile
    {
        private readonly Dictionary<CVertex, int> vertexIndices = new Dictionary<CVertex, int>();

        /// <summary>
        /// Each edge contributes its start vertex at the length before that edge, and edges without
        /// a start vertex still add length. An open path also gets its final end vertex; a closed
        /// path's closing edge adds to Length without repeating the first vertex.
        /// </summary>
        public PathProfile(CPath path)
        {
            Path = path;
            IsClosed = path.IsClosed;
            double length = 0d;
            CVertex last = null;
            foreach (CEdge edge in path.Edges())
            {
                var start = edge.PrevVertex;
                if (start != null)
                {
                    Vertices.Add(start);
                    CumulativeLengths.Add(length);
                }

                length += edge.Length;
                last = edge.NextVertex;
            }

            if (!IsClosed && last != null && (Vertices.Count == 0 || !ReferenceEquals(Vertices[^1], last)))
            {
                Vertices.Add(last);
                CumulativeLengths.Add(length);
            }

            Length = length;
            for (int i = 0; i < Vertices.Count; i++)
            {
                // A vertex that appears twice keeps its later index.
                vertexIndices[Vertices[i]] = i;
            }
        }

        public CPath Path { get; }

        public List<CVertex> Vertices { get; } = new List<CVertex>();

        public List<double> CumulativeLengths { get; } = new List<double>();

        public double Length { get; }

        public bool IsClosed { get; }

        public int VertexCount => Vertices.Count;

        public Vector2d GetVertexPosition(int index)
        {
            return Vertices[index].Position;
        }

        public int? FindVertexIndex(CVertex vertex)
        {
            if (!vertexIndices.TryGetValue(vertex, out int index))
            {
                return null;
            }

            return index;
        }

        /// <summary>
        /// Within Epsilon of either end returns the end vertex, with a closed path's end wrapping
        /// to vertex 0; otherwise defers to the path, falling back to vertex 0 if it yields no
        /// point.
        /// </summary>
        public Vector2d GetPointAt(double distance)
        {
            if (Length <= Epsilon)
            {
                return GetVertexPosition(0);
            }

            if (IsClosed)
            {
                distance %= Length;
                if (distance < 0d)
                {
                    distance += Length;
                }
            }
            else
            {
                distance = Math.Clamp(distance, 0d, Length);
            }

            if (distance <= Epsilon)
            {
                return GetVertexPosition(0);
            }

            if (distance >= Length - Epsilon)
            {
                if (!IsClosed)
                {
                    return GetVertexPosition(VertexCount - 1);
                }

                return GetVertexPosition(0);
            }

            Vector2d? point = Path.GetPointAtLength(distance, true);
            if (!point.HasValue)
            {
                return GetVertexPosition(0);
            }

            return point.Value;
        }

        /// <summary>
        /// Returns the vertex's position as a fraction of Length measured from offset in direction,
        /// not an angle. Example: on an open path of length 10 with offset 10 and direction -1, a
        /// vertex at length 3 gives (3 - 10) × -1 / 10 = 0.7. Closed paths wrap first, and the
        /// result is always clamped to [0, 1].
        /// </summary>
        public double ComputeTangentAngle(int index, double offset, int direction)
        {
            if (Length <= Epsilon)
            {
                return 0d;
            }

            double parameter = (CumulativeLengths[index] - offset) * direction / Length;
            if (IsClosed)
            {
                parameter %= 1d;
                if (parameter < 0d)
                {
                    parameter += 1d;
                }
            }

            return Math.Clamp(parameter, 0d, 1d);
        }

        /// <summary>
        /// Inverse of ComputeTangentAngle: fraction 0.25 with offset equal to Length and direction
        /// -1 lands at 0.75 of Length.
        /// </summary>
        public Vector2d GetPointAtLocation(double parameter, PathLocation location)
        {
            if (IsClosed)
            {
                parameter %= 1d;
                if (parameter < 0d)
                {
                    parameter += 1d;
                }
            }
            else
            {
                parameter = Math.Clamp(parameter, 0d, 1d);
            }

            return GetPointAt(location.Offset + location.SegmentIndex * parameter * Length);
        }
    }

    /// <summary>
    /// Where fraction 0 sits on a path and which way fractions run; every caller here passes 1 or
    /// -1 as SegmentIndex, which multiplies the travelled length.
    /// </summary>
    internal readonly record struct PathLocation(double Offset, int SegmentIndex);

    /// <summary>
    /// Index is a vertex index in its profile, Distance its fraction from the alignment start, and
    /// Error its turn angle, with π marking an open end.
    /// </summary>
    internal readonly record struct SamplePoint(int Index, double Distance, double Error);

    /// <summary>
    /// First comes from the plan, Second from the observed path.
    /// </summary>
    internal readonly record struct SamplePair(SamplePoint First, SamplePoint Second);
}
