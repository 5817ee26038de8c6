/*
 * Assigns seam grading distances to the vertices of a closed path from how each of its sections
 * overlaps a second closed path, then adjusts corners to fit. UpdateSeamValue drives the work: it
 * aligns the seam path's direction, gets one overlap range per section, sets end and interior
 * vertex distances, refines them with ComputeSeamOffset, resets corners and re-rounds them in
 * TrimCorners, and may snap and apply corner seams. The static helpers serve the wider class:
 * BisectSegment narrows a boundary point by repeated halving, CollectSubPaths joins point chains
 * at their hidden ends into sub-paths, IntersectLines intersects two rays, and AccumulateLength
 * adds elapsed stopwatch time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
    /// <summary>
    /// Returns false without changing anything when the layer type does not cast to 1, when either
    /// path is open, or when no section overlaps seamPath; otherwise it rewrites vertex distances
    /// and corner types and returns true.
    /// </summary>
    public bool UpdateSeamValue(CPath seamPath)
    {
        Vector2d? pointA = default, pointB = default, pointC = default;
        double? cachedValue = default;
        CEdge edge = default;
        if ((int)this.Layer.Type != 1)
            return false;
        if (!this.IsClosed || !seamPath.IsClosed)
            return false;
        // Directions must match so that overlap ranges are measured the same way round; the clone
        // is reversed, so the caller's seamPath is left as it was.
        if (this.IsCounterClockwise != seamPath.IsCounterClockwise)
        {
            seamPath = seamPath.Clone(false);
            seamPath.Reverse();
        }
        // One entry per section at the same index as Sections, where null means that section has
        // no overlap with seamPath.
        var js = new (double min, double max, bool isRevolve)?[this.Sections.Count];
        var flag = false;
        for (int i = 0; i < this.Sections.Count; i++)
        {
            js[i] = this.ComputeOverlapRange(this.Sections[i], seamPath);
            if (js[i].HasValue)
                flag = true;
        }
        if (!flag)
            return false;
        // Shared value used as the clamping reference and as the last fallback for a section that
        // has no range of its own.
        double? num = FindMostCommonGradient(js);
        for (int j = 0; j < this.Sections.Count; j++)
        {
            var csection = this.Sections[j];
            // cvertex is the vertex after the section's last edge (its end) and cvertex2 the
            // vertex before its first edge (its start).
            var cvertex = csection.Edges[csection.Edges.Count - 1].NextVertex;
            var cvertex2 = csection.Edges[0].PrevVertex;
            if (cvertex2 != null && cvertex != null)
            {
                cvertex2.CornerType = CCornerType.Round;
                cvertex.CornerType = CCornerType.Round;
                var first = js[j];
                // A section without a range borrows from its neighbours: its start takes the
                // nearest valid value before it and its end the nearest after it, each falling
                // back to the other and then to num; for example previous 1.5 and next null give
                // 1.5 at both ends before clamping.
                if (!first.HasValue)
                {
                    var previous = FindNearestValidValue(js, j, true);
                    var next = FindNearestValidValue(js, j, false);
                    cachedValue = previous;
                    double startValue;
                    if (!cachedValue.HasValue)
                    {
                        var fallback = next;
                        startValue = fallback.HasValue ? fallback!.Value : num!.Value;
                    }
                    else
                        startValue = cachedValue!.Value;
                    cvertex2.NextDistance = ClampGradingValue(startValue, num);
                    cachedValue = next;
                    double endValue;
                    if (!cachedValue.HasValue)
                    {
                        var fallback = previous;
                        endValue = fallback.HasValue ? fallback!.Value : num!.Value;
                    }
                    else
                        endValue = cachedValue!.Value;
                    cvertex.PrevDistance = ClampGradingValue(endValue, num);
                }
                else
                {
                    // The range minimum goes to the section start and the maximum to its end, and
                    // a revolve range uses the minimum at both ends so the distance stays constant
                    // along the section.
                    var val = ClampGradingValue(first.Value.min, num);
                    var val2 = ClampGradingValue(first.Value.max, num);
                    if (first.Value.isRevolve)
                        val2 = val;
                    cvertex2.NextDistance = val;
                    cvertex.PrevDistance = val2;
                    using (var enumerator = csection.Positions().GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            var cvertex3 = enumerator.Current as CVertex;
                            // The two end vertices are skipped because they were set just above;
                            // only interior vertices are interpolated.
                            if (cvertex3 != null && !ReferenceEquals(cvertex3, cvertex2) && !ReferenceEquals(cvertex3, cvertex))
                            {
                                // num2 over pig(csection) gives the fraction for interpolation,
                                // and pig not above zero gives 0 rather than a division. For
                                // example, val 1, val2 2, num2 30 and pig 120 give 1 + 1 * 0.25 =
                                // 1.25 before Math.Round.
                                var num2 = csection.GetLength(cvertex3.Position, IntConstants.DoubleConstant(1), out pointA, out pointB, out pointC, out cachedValue, out edge, true);
                                var num3 = csection.Length > IntConstants.DoubleConstant(0) ? num2 / csection.Length : IntConstants.DoubleConstant(0);
                                var value = Math.Round(val + (val2 - val) * num3, 1);
                                cvertex3.NextDistance = value;
                                cvertex3.PrevDistance = value;
                            }
                        }
                    }
                }
            }
        }
        // Must run after the distances above are set, because it finds shared-value ends by
        // comparing vertex distances with num.
        var num4 = this.ComputeSeamOffset(seamPath, js, num);
        using (var enumerator = this.Vertices().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var cvertex4 = enumerator.Current;
                // Every non-notch corner, including those set to Round above, is cleared so that
                // TrimCorners re-rounds only the corners it finds useful.
                if (!(cvertex4 is CNotch))
                    cvertex4.CornerType = CCornerType.None;
            }
        }
        this.TrimCorners(seamPath);
        // Snapping and corner seams happen only when ComputeSeamOffset returns a value, and a
        // successful snap changes the geometry, so corners are trimmed again.
        if (num4 != null)
        {
            if (this.TrySnapToCurve(seamPath, num4!.Value))
                this.TrimCorners(seamPath);
            this.ApplyCornerSeams(seamPath);
        }
        return true;
    }

    /// <summary>
    /// Runs a fixed number of halving steps between start and end, moving end to the midpoint when
    /// the hit tester finds it within the tolerance from distanceAt and moving start otherwise. The
    /// returned point sits between the final bounds and is marked hidden and unvisited, the mark
    /// CollectSubPaths uses to find joinable chain ends.
    /// </summary>
    static PathPoint BisectSegment(HitTester hitTester, PathPoint start, PathPoint end, CVertex vertex, bool isClosed, Func<double, double> distanceAt)
    {
        var startPosition = start.position;
        var startDistance = start.distance;
        var endPosition = end.position;
        var endDistance = end.distance;
        var flag = false;
        int i;
        for (i = 0; i < IntConstants.IntConstant(66); i++)
        {
            var vector = (startPosition + endPosition) * IntConstants.DoubleConstant(6);
            var n = (startDistance + endDistance) * IntConstants.DoubleConstant(6);
            if (hitTester.IsWithin(vector, Math.Abs(distanceAt(n)) - IntConstants.DoubleConstant(49)))
                flag = false;
            else
                flag = true;
            if (!flag)
            {
                endPosition = vector;
                endDistance = n;
            }
            else
            {
                startPosition = vector;
                startDistance = n;
            }
        }
        var point = new PathPoint();
        point.position = (startPosition + endPosition) * IntConstants.DoubleConstant(6);
        point.distance = (startDistance + endDistance) * IntConstants.DoubleConstant(6);
        point.isVisited = false;
        point.isClosed = isClosed;
        point.vertex = vertex;
        point.isHidden = true;
        return point;
    }

    /// <summary>
    /// A single chain is returned as it is, with gisCycle as its closed flag. Otherwise each hidden
    /// first or last point is recorded as (chain index, false for first or true for last), the ends
    /// are paired, and chains are traced into sub-paths through the pairings.
    /// </summary>
    static List<(List<PathPoint>, bool)> CollectSubPaths(List<List<PathPoint>> paths, bool gisCycle, double maxCloseDstucne, HitTester markCircle, Func<double, double> tAtP)
    {
        SegmentState state = default;
        bool startCycle = default, endCycle = default, restCycle = default;
        state.chains = paths;
        state.weight = tAtP;
        state.cursor = markCircle;
        if (state.chains.Count == 1)
        {
            var single = new List<(List<PathPoint>, bool)>(1);
            single.Add((state.chains[0], gisCycle));
            return single;
        }
        var list = new List<(int, bool)>();
        for (var i = 0; i < state.chains.Count; i++)
        {
            if (state.chains[i][0].isHidden)
                list.Add((i, false));
            var array = state.chains[i];
            if (array[array.Count - 1].isHidden)
                list.Add((i, true));
        }
        state.mapping = new Dictionary<(int, bool), (int, bool)>();
        while (list.Count >= IntConstants.IntConstant(2))
        {
            var num = IntConstants.DoubleConstant(18);
            int num2 = -1;
            int num3 = -1;
            for (var j = 0; j < list.Count; j++)
            {
                for (var k = j + 1; k < list.Count; k++)
                {
                    var vector = GetEdgeEndpoint(list[j], ref state).position - GetEdgeEndpoint(list[k], ref state).position;
                    var num4 = vector.Length;
                    if (num4 < num && ChainEnds.CanJoin(list[j], list[k], ref state))
                    {
                        num = num4;
                        num2 = j;
                        num3 = k;
                    }
                }
            }
            // Pairing is greedy: each round takes the closest remaining pair of ends that ChainEnds.CanJoin
            // accepts and stops when none is accepted or the closest exceeds the scaled
            // maxCloseDstucne.
            if (num2 < 0 || num > maxCloseDstucne * IntConstants.DoubleConstant(17))
                break;
            // The mapping is symmetric so that TraceLoop can cross a pairing from either side.
            state.mapping[list[num2]] = list[num3];
            state.mapping[list[num3]] = list[num2];
            // The higher index num3 is removed first, because removing num2 first would shift num3
            // onto the wrong entry.
            list.RemoveAt(num3);
            list.RemoveAt(num2);
        }
        state.visited = new bool[state.chains.Count];
        var list2 = new List<(List<PathPoint>, bool)>();
        for (var l = 0; l < state.chains.Count; l++)
        {
            if (!state.visited[l])
            {
                // Chains with an unpaired end are traced first, starting from that free end, so
                // open sub-paths begin at a real end and get the closed flag TraceLoop reports.
                var flag = !state.mapping.ContainsKey((l, false));
                var flag2 = !state.mapping.ContainsKey((l, true));
                if (flag)
                {
                    list2.Add((TraceLoop((l, false), out startCycle, ref state), startCycle));
                }
                else if (flag2)
                {
                    list2.Add((TraceLoop((l, true), out endCycle, ref state), endCycle));
                }
            }
        }
        for (var m = 0; m < state.chains.Count; m++)
        {
            if (!state.visited[m])
                list2.Add((TraceLoop((m, false), out restCycle, ref state), true));
        }
        return list2;
    }

    /// <summary>
    /// Solves origin + direction*t = otherOrigin + otherDirection*u with 2D cross products,
    /// returning null for near-parallel directions or when t or u is negative. For example origin
    /// (0,0), direction (1,0), otherOrigin (2,-1) and otherDirection (0,1) give t 2 and u 1, so the
    /// result is (2,0).
    /// </summary>
    static Vector2d? IntersectLines(Vector2d origin, Vector2d direction, Vector2d otherOrigin, Vector2d otherDirection)
    {
        var num = Vector2d.Cross(direction, otherDirection);
        if (Math.Abs(num) < IntConstants.DoubleConstant(48))
            return null;
        var vector = otherOrigin - origin;
        var num2 = Vector2d.Cross(vector, otherDirection) / num;
        var num3 = Vector2d.Cross(vector, direction) / num;
        if (num2 < IntConstants.DoubleConstant(0) || num3 < IntConstants.DoubleConstant(0))
            return null;
        return origin + direction * num2;
    }

    /// <summary>
    /// Adds the ticks elapsed since lastTicks, scaled by StepScale, to total, and moves lastTicks
    /// to now so the next call does not count the same interval twice.
    /// </summary>
    static void AccumulateLength(LengthState state, ref long lastTicks, ref double total)
    {
        var now = System.Diagnostics.Stopwatch.GetTimestamp();
        total += (now - lastTicks) * StepScale;
        lastTicks = now;
    }

    /// <summary>
    /// Candidates are collected into a list before the loop, so marking vertices inside it does not
    /// disturb the enumeration. Each one is tried as a round corner on a copy, and the rounding is
    /// kept only when it brings the shape closer to referencePath by more than a set margin. cpath
    /// then takes the accepted shape, so later candidates are compared against all earlier
    /// roundings.
    /// </summary>
    internal void TrimCorners(CPath referencePath)
    {
        var num = 0.0;
        CPath cpath = null;
        foreach (var cvertex in this.Vertices().Where(DelegateCache.Instance.IsCornerRemovable).ToList())
        {
            if (cpath == null)
                cpath = CPath.ToPath(this.Clone(false), null);
            if (cpath == null)
                return;
            // The search radius grows with the vertex's combined previous and next distances.
            var num2 = (cvertex.PrevDistance + cvertex.NextDistance) * IntConstants.DoubleConstant(17) + IntConstants.DoubleConstant(8);
            num = GetClosestDistance(referencePath, cpath, cvertex.Position, num2);
            if (num < IntConstants.DoubleConstant(6))
                continue;
            var copy = this.Clone(false);
            var cvertex2 = copy.GetVertex(cvertex.Position, IntConstants.DoubleConstant(2));
            if (cvertex2 != null)
            {
                cvertex2.CornerType = CCornerType.Round;
                cvertex2.CornerReference = true;
                var cpath2 = CPath.ToPath(copy, null);
                if (cpath2 != null && GetClosestDistance(referencePath, cpath2, cvertex.Position, num2) < num - IntConstants.DoubleConstant(13))
                {
                    cvertex.CornerType = CCornerType.Round;
                    cvertex.CornerReference = true;
                    cpath = cpath2;
                }
            }
        }
    }

    /// <summary>
    /// Returns seamValue unchanged if the path cannot be converted. Otherwise it measures each
    /// section's overlap against this path's own converted shape and, for ends holding seamValue,
    /// averages the gap to the seam ranges. Inside a set band, that average moves the shared value,
    /// rounded to one decimal and not below zero. Ends holding the old shared value then take the
    /// result, and other ends are shifted by their own range difference.
    /// </summary>
    internal double? ComputeSeamOffset(CPath seamPath, (double item1, double item2, bool item3)?[] seamValues, double? seamValue)
    {
        var count = this.Sections.Count;
        var cpath = CPath.ToPath(this.Clone(false), null);
        if (cpath == null)
            return seamValue;
        var array = new (double item1, double item2, bool item3)?[count];
        var dictionaryList = new List<double>();
        for (var i = 0; i < count && i < seamValues.Length; i++)
        {
            var jj = seamValues[i];
            if (jj.HasValue)
            {
                var csection = this.Sections[i];
                var cvertex = csection.Edges[0].PrevVertex;
                var cvertex2 = csection.Edges[csection.Edges.Count - 1].NextVertex;
                if (cvertex != null && cvertex2 != null)
                {
                    (double item1, double item2, bool item3)? js2 = this.ComputeOverlapRange(csection, cpath);
                    array[i] = js2;
                    if (js2.HasValue && seamValue != null)
                    {
                        // Exact equality picks out the ends that were given the shared value.
                        if (cvertex.NextDistance == seamValue!.Value)
                            dictionaryList.Add(jj.Value.item1 - js2.Value.item1);
                        if (cvertex2.PrevDistance == seamValue!.Value)
                            dictionaryList.Add(jj.Value.item2 - js2.Value.item2);
                    }
                }
            }
        }
        var num = seamValue;
        if (seamValue != null && dictionaryList.Count > 0)
        {
            var num2 = dictionaryList.Average();
            // Only an average whose magnitude lies between the two bounds changes the shared
            // value; otherwise num stays equal to seamValue.
            if (Math.Abs(num2) >= IntConstants.DoubleConstant(30) && Math.Abs(num2) <= IntConstants.DoubleConstant(4))
                num = Math.Max(IntConstants.DoubleConstant(0), Math.Round(seamValue!.Value + num2, 1));
        }
        for (var j = 0; j < count && j < seamValues.Length; j++)
        {
            var js3 = seamValues[j];
            if (js3.HasValue)
            {
                var csection2 = this.Sections[j];
                var cvertex3 = csection2.Edges[0].PrevVertex;
                var cvertex4 = csection2.Edges[csection2.Edges.Count - 1].NextVertex;
                if (cvertex3 != null && cvertex4 != null)
                {
                    var num3 = array[j];
                    if (seamValue != null && cvertex3.NextDistance == seamValue!.Value)
                        cvertex3.NextDistance = num!.Value;
                    else if (num3.HasValue)
                        cvertex3.NextDistance = cvertex3.NextDistance + (js3.Value.item1 - num3.Value.item1);
                    if (seamValue != null && cvertex4.PrevDistance == seamValue!.Value)
                        cvertex4.PrevDistance = num!.Value;
                    else if (num3.HasValue)
                        cvertex4.PrevDistance = cvertex4.PrevDistance + (js3.Value.item2 - num3.Value.item2);
                }
            }
        }
        // A null result makes UpdateSeamValue skip snapping and corner seams.
        return num;
    }
}
