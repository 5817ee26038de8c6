using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
    public bool UpdateSeamValue(CPath seamPath)
    {
        Vector2d? pointA = default, pointB = default, pointC = default;
        double? cachedValue = default;
        CEdge edge = default;
        if ((int)LayerTypeResolver.lkk(alw.mrq(this)) != 1)
            return false;
        if (!PathClosedChecker.lkg(this) || !PathClosedChecker.lkg(seamPath))
            return false;
        // Per-section matching assumes both paths run the same way. On a mismatch, the result of
        // nuy is reversed and used in place of the parameter.
        if (InstanceHolder62.nwu(this) != aod.mwc(seamPath))
        {
            seamPath = InstanceHolder38.nuy(seamPath, false);
            PathReverser.mhk(seamPath);
        }
        // One entry per section. Entries where phw is false count as missing and are filled from
        // neighbours below.
        var js = new (double min, double max, bool isRevolve)?[EdgeCountReader.lmm(InstanceHolder11.nsw(this))];
        var flag = false;
        for (int i = 0; i < EdgeCountReader.lmm(InstanceHolder11.nsw(this)); i++)
        {
            js[i] = InstanceHolder542.phu(this, InstanceHolder12.nsy(InstanceHolder11.nsw(this), i), seamPath);
            if (InstanceHolder543.phw(ref js[i]))
                flag = true;
        }
        // If no section matched, return before any vertex is touched.
        if (!flag)
            return false;
        // num is the shared fallback, passed to pic for every written value.
        double? num = InstanceHolder544.phy(js);
        for (int j = 0; j < EdgeCountReader.lmm(InstanceHolder11.nsw(this)); j++)
        {
            var csection = InstanceHolder12.nsy(InstanceHolder11.nsw(this), j);
            var cvertex = EdgeEndVertex.lqw(InstanceHolder14.ntc(EdgeListGetter.njr(csection), InstanceHolder13.nta(EdgeListGetter.njr(csection)) - 1));
            var cvertex2 = EdgeStartVertex.lqq(InstanceHolder14.ntc(EdgeListGetter.njr(csection), 0));
            if (cvertex2 != null && cvertex != null)
            {
                InstanceHolder315.oqh(cvertex2, CCornerType.Round);
                InstanceHolder315.oqh(cvertex, CCornerType.Round);
                var first = js[j];
                if (!InstanceHolder543.phw(ref first))
                {
                    // A section without its own range borrows values. The start prefers the
                    // previous section, then the next, then num; the end prefers the next, then
                    // the previous, then num.
                    var previous = InstanceHolder545.pia(js, j, true);
                    var next = InstanceHolder545.pia(js, j, false);
                    cachedValue = previous;
                    double startValue;
                    if (!LengthCacheTest.kzl(ref cachedValue))
                    {
                        var fallback = next;
                        startValue = LengthCacheTest.kzl(ref fallback) ? LengthCacheGetter.kzn(ref fallback) : LengthCacheGetter.kzn(ref num);
                    }
                    else
                        startValue = LengthCacheGetter.kzn(ref cachedValue);
                    InstanceHolder294.oor(cvertex2, InstanceHolder546.pic(startValue, num));
                    cachedValue = next;
                    double endValue;
                    if (!LengthCacheTest.kzl(ref cachedValue))
                    {
                        var fallback = previous;
                        endValue = LengthCacheTest.kzl(ref fallback) ? LengthCacheGetter.kzn(ref fallback) : LengthCacheGetter.kzn(ref num);
                    }
                    else
                        endValue = LengthCacheGetter.kzn(ref cachedValue);
                    InstanceHolder293.oop(cvertex, InstanceHolder546.pic(endValue, num));
                }
                else
                {
                    var val = InstanceHolder546.pic(first.Value.min, num);
                    var val2 = InstanceHolder546.pic(first.Value.max, num);
                    // With isRevolve the end takes the start value, so the whole section carries
                    // one value.
                    if (first.Value.isRevolve)
                        val2 = val;
                    InstanceHolder294.oor(cvertex2, val);
                    InstanceHolder293.oop(cvertex, val2);
                    using (var enumerator = PositionEnumeratorFactory2.lso(PathPositionReader.nin(csection)))
                    {
                        while (EnumeratorMoveNext3.ljo(enumerator))
                        {
                            var cvertex3 = PositionCurrent.lsq(enumerator) as CVertex;
                            // Both ends were already set above; interior vertices get the same
                            // value on both sides.
                            if (cvertex3 != null && !ReferenceEquals(cvertex3, cvertex2) && !ReferenceEquals(cvertex3, cvertex))
                            {
                                // num2 over pig(csection) gives the fraction for interpolation,
                                // and pig not above zero gives 0 rather than a division. For
                                // example, val 1, val2 2, num2 30 and pig 120 give 1 + 1 * 0.25 =
                                // 1.25 before yn.lra.
                                var num2 = InstanceHolder547.pie(csection, VertexPosition.laf(cvertex3), IntConstants.DoubleConstant(1), ref pointA, ref pointB, ref pointC, ref cachedValue, ref edge, true);
                                var num3 = InstanceHolder548.pig(csection) > IntConstants.DoubleConstant(0) ? num2 / InstanceHolder548.pig(csection) : IntConstants.DoubleConstant(0);
                                var value = yn.lra(val + (val2 - val) * num3, 1);
                                InstanceHolder294.oor(cvertex3, value);
                                InstanceHolder293.oop(cvertex3, value);
                            }
                        }
                    }
                }
            }
        }
        // The offset is computed before the non-notch reset and pik run. pim and pio run only when
        // it is non-null, and pik runs a second time only when pim returns true.
        var num4 = InstanceHolder549.pii(this, seamPath, js, num);
        using (var enumerator = VertexEnumerator.mfm(ayh.nqk(this)))
        {
            while (EnumeratorMoveNext3.ljo(enumerator))
            {
                var cvertex4 = VertexEnumCurrent.mfo(enumerator);
                if (!global::IsNotch.ldn(cvertex4))
                    InstanceHolder254.olp(cvertex4);
            }
        }
        InstanceHolder550.pik(this, seamPath);
        if (num4 != null)
        {
            if (InstanceHolder551.pim(this, seamPath, InstanceHolder400.oww(ref num4)))
                InstanceHolder550.pik(this, seamPath);
            InstanceHolder552.pio(this, seamPath);
        }
        return true;
    }

    static PathPoint BisectSegment(HitTester hitTester, PathPoint start, PathPoint end, CVertex vertex, bool isClosed, Func<double, double> distanceAt)
    {
        var startPosition = start.position;
        var startDistance = start.distance;
        var endPosition = end.position;
        var endDistance = end.distance;
        var flag = false;
        int i;
        // Fixed iteration count with no early exit. Position and distance are combined the same
        // way each step, so they stay paired.
        for (i = 0; i < IntConstants.IntConstant(66); i++)
        {
            var vector = VectorMultiplier.lcx(VectorAdder.lcz(startPosition, endPosition), IntConstants.DoubleConstant(6));
            var n = (startDistance + endDistance) * IntConstants.DoubleConstant(6);
            if (InstanceHolder491.pdw(hitTester, vector, AbsoluteMath.mqw(InstanceHolder464.pbu(distanceAt, n)) - IntConstants.DoubleConstant(49)))
                flag = false;
            else
                flag = true;
            // When pdw is false the midpoint replaces the end, otherwise the start, so the
            // crossing stays bracketed.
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
        var point = InstanceHolder428.oza();
        point.position = VectorMultiplier.lcx(VectorAdder.lcz(startPosition, endPosition), IntConstants.DoubleConstant(6));
        point.distance = (startDistance + endDistance) * IntConstants.DoubleConstant(6);
        point.isVisited = false;
        point.isClosed = isClosed;
        point.vertex = vertex;
        // Marked hidden and unvisited so CollectSubPaths treats it as a joinable end.
        point.isHidden = true;
        return point;
    }

    static List<(List<PathPoint>, bool)> CollectSubPaths(List<List<PathPoint>> paths, bool gisCycle, double maxCloseDstucne, HitTester markCircle, Func<double, double> tAtP)
    {
        SegmentState state = default;
        bool startCycle = default, endCycle = default, restCycle = default;
        state.chains = paths;
        state.weight = tAtP;
        state.cursor = markCircle;
        // A single chain is returned as is, with the caller's cycle flag.
        if (InstanceHolder433.ozk(state.chains) == 1)
        {
            var single = InstanceHolder501.peq(1);
            single.Add((state.chains[0], gisCycle));
            return single;
        }
        var list = InstanceHolder502.pes();
        for (var i = 0; i < InstanceHolder433.ozk(state.chains); i++)
        {
            // Only ends flagged isHidden can be joined. These are the points BisectSegment
            // produces; (i, false) is a chain's start and (i, true) its end.
            if (InstanceHolder435.ozo(state.chains[i], 0).isHidden)
                list.Add((i, false));
            var array = state.chains[i];
            if (InstanceHolder435.ozo(array, InstanceHolder432.ozi(array) - 1).isHidden)
                list.Add((i, true));
        }
        state.mapping = InstanceHolder503.peu();
        while (InstanceHolder506.pfa(list) >= IntConstants.IntConstant(2))
        {
            var num = IntConstants.DoubleConstant(18);
            int num2 = -1;
            int num3 = -1;
            for (var j = 0; j < InstanceHolder506.pfa(list); j++)
            {
                for (var k = j + 1; k < InstanceHolder506.pfa(list); k++)
                {
                    var vector = VectorSubtractor.lbl(InstanceHolder504.pew(list[j], ref state).position, InstanceHolder504.pew(list[k], ref state).position);
                    var num4 = VectorLength.lbn(ref vector);
                    if (num4 < num && InstanceHolder505.pey(list[j], list[k], ref state))
                    {
                        num = num4;
                        num2 = j;
                        num3 = k;
                    }
                }
            }
            // Pairing is greedy: each round takes the closest remaining pair of ends that pey
            // accepts and stops when none is accepted or the closest exceeds the scaled
            // maxCloseDstucne.
            if (num2 < 0 || num > maxCloseDstucne * IntConstants.DoubleConstant(17))
                break;
            // Mapping is stored both ways so a walk can continue from either end of a joined pair.
            state.mapping[list[num2]] = list[num3];
            state.mapping[list[num3]] = list[num2];
            // Remove the higher index first: num3 is always greater than num2 because k starts at
            // j + 1, so removing num2 first would shift num3 onto the wrong entry.
            InstanceHolder507.pfc(list, num3);
            InstanceHolder507.pfc(list, num2);
        }
        state.visited = new bool[InstanceHolder433.ozk(state.chains)];
        var list2 = InstanceHolder508.pfe();
        for (var l = 0; l < InstanceHolder433.ozk(state.chains); l++)
        {
            if (!state.visited[l])
            {
                // Walks start at a chain with a free end so an open run is traversed from one end
                // to the other.
                var flag = !state.mapping.ContainsKey((l, false));
                var flag2 = !state.mapping.ContainsKey((l, true));
                if (flag)
                {
                    list2.Add((InstanceHolder509.pfg((l, false), ref startCycle, ref state), startCycle));
                }
                else if (flag2)
                {
                    list2.Add((InstanceHolder509.pfg((l, true), ref endCycle, ref state), endCycle));
                }
            }
        }
        // Every chain still unvisited here has both ends mapped, so it is reported as a cycle and
        // the restCycle output is ignored.
        for (var m = 0; m < InstanceHolder433.ozk(state.chains); m++)
        {
            if (!state.visited[m])
                list2.Add((InstanceHolder509.pfg((m, false), ref restCycle, ref state), true));
        }
        return list2;
    }

    static Vector2d? IntersectLines(Vector2d origin, Vector2d direction, Vector2d otherOrigin, Vector2d otherDirection)
    {
        var num = ScalarProductCalculator.muq(direction, otherDirection);
        if (AbsoluteMath.mqw(num) < IntConstants.DoubleConstant(48))
            return null;
        var vector = VectorSubtractor.lbl(otherOrigin, origin);
        var num2 = ScalarProductCalculator.muq(vector, otherDirection) / num;
        var num3 = ScalarProductCalculator.muq(vector, direction) / num;
        // Returns null when either parameter is negative, so only points ahead of both origins are
        // accepted.
        if (num2 < IntConstants.DoubleConstant(0) || num3 < IntConstants.DoubleConstant(0))
            return null;
        return VectorAdder.lcz(origin, VectorMultiplier.lcx(direction, num2));
    }

    static void AccumulateLength(LengthState state, ref long lastTicks, ref double total)
    {
        var now = InstanceHolder510.pfi();
        // lastTicks is advanced so the next call adds only time elapsed since this one.
        total += (now - lastTicks) * StepScale;
        lastTicks = now;
    }

    internal void TrimCorners(CPath referencePath)
    {
        var num = 0.0;
        CPath cpath = null;
        // Candidates are listed up front because accepted corners are changed inside the loop.
        foreach (var cvertex in ayh.nqk(this).Where(DelegateCache.Instance.IsCornerRemovable).ToList())
        {
            // The reference shape is built once, on the first candidate, and then updated only
            // when a trim is accepted.
            if (cpath == null)
                cpath = InstanceHolder553.piq(InstanceHolder38.nuy(this, false), null);
            if (cpath == null)
                return;
            var num2 = (InstanceHolder197.ohf(cvertex) + InstanceHolder196.ohd(cvertex)) * IntConstants.DoubleConstant(17) + IntConstants.DoubleConstant(8);
            num = InstanceHolder554.pis(referencePath, cpath, VertexPosition.laf(cvertex), num2);
            if (num < IntConstants.DoubleConstant(6))
                continue;
            // Each trial works on a fresh copy, which already includes corners accepted earlier.
            var copy = InstanceHolder38.nuy(this, false);
            var cvertex2 = InstanceHolder227.ojn(copy, VertexPosition.laf(cvertex), IntConstants.DoubleConstant(2));
            if (cvertex2 != null)
            {
                InstanceHolder315.oqh(cvertex2, CCornerType.Round);
                InstanceHolder317.oql(cvertex2, true);
                var cpath2 = InstanceHolder553.piq(copy, null);
                // A trim is kept only if the measure drops by more than the margin, not on any
                // improvement.
                if (cpath2 != null && InstanceHolder554.pis(referencePath, cpath2, VertexPosition.laf(cvertex), num2) < num - IntConstants.DoubleConstant(13))
                {
                    InstanceHolder315.oqh(cvertex, CCornerType.Round);
                    InstanceHolder317.oql(cvertex, true);
                    cpath = cpath2;
                }
            }
        }
    }

    internal double? ComputeSeamOffset(CPath seamPath, (double item1, double item2, bool item3)?[] seamValues, double? seamValue)
    {
        var count = EdgeCountReader.lmm(InstanceHolder11.nsw(this));
        var cpath = InstanceHolder553.piq(InstanceHolder38.nuy(this, false), null);
        if (cpath == null)
            return seamValue;
        var array = new (double item1, double item2, bool item3)?[count];
        var dictionaryList = DoubleListFactory.lcj();
        // Bounded by both lengths in case seamValues and the section count differ.
        for (var i = 0; i < count && i < seamValues.Length; i++)
        {
            var jj = seamValues[i];
            if (InstanceHolder543.phw(ref jj))
            {
                var csection = InstanceHolder12.nsy(InstanceHolder11.nsw(this), i);
                var cvertex = EdgeStartVertex.lqq(InstanceHolder14.ntc(EdgeListGetter.njr(csection), 0));
                var cvertex2 = EdgeEndVertex.lqw(InstanceHolder14.ntc(EdgeListGetter.njr(csection), InstanceHolder13.nta(EdgeListGetter.njr(csection)) - 1));
                if (cvertex != null && cvertex2 != null)
                {
                    var js2 = InstanceHolder542.phu(this, csection, cpath);
                    array[i] = js2;
                    if (InstanceHolder543.phw(ref js2) && seamValue != null)
                    {
                        // Exact equality: only ends still holding exactly seamValue feed the
                        // offset.
                        if (InstanceHolder196.ohd(cvertex) == InstanceHolder400.oww(ref seamValue))
                            DoubleSetAdd.lcl(dictionaryList, jj.Value.item1 - js2.Value.item1);
                        if (InstanceHolder197.ohf(cvertex2) == InstanceHolder400.oww(ref seamValue))
                            DoubleSetAdd.lcl(dictionaryList, jj.Value.item2 - js2.Value.item2);
                    }
                }
            }
        }
        // num stays seamValue unless the aggregated difference passes the magnitude check.
        var num = seamValue;
        if (seamValue != null && avy.nlr(dictionaryList) > 0)
        {
            var num2 = InstanceHolder555.piu(dictionaryList);
            if (AbsoluteMath.mqw(num2) >= IntConstants.DoubleConstant(30) && AbsoluteMath.mqw(num2) <= IntConstants.DoubleConstant(4))
                num = InstanceHolder210.oif(IntConstants.DoubleConstant(0), yn.lra(InstanceHolder400.oww(ref seamValue) + num2, 1));
        }
        for (var j = 0; j < count && j < seamValues.Length; j++)
        {
            var js3 = seamValues[j];
            if (InstanceHolder543.phw(ref js3))
            {
                var csection2 = InstanceHolder12.nsy(InstanceHolder11.nsw(this), j);
                var cvertex3 = EdgeStartVertex.lqq(InstanceHolder14.ntc(EdgeListGetter.njr(csection2), 0));
                var cvertex4 = EdgeEndVertex.lqw(InstanceHolder14.ntc(EdgeListGetter.njr(csection2), InstanceHolder13.nta(EdgeListGetter.njr(csection2)) - 1));
                if (cvertex3 != null && cvertex4 != null)
                {
                    var num3 = array[j];
                    // Ends equal to seamValue take the adjusted num. Other ends are corrected
                    // through piw from their current, target and measured values.
                    if (seamValue != null && InstanceHolder196.ohd(cvertex3) == InstanceHolder400.oww(ref seamValue))
                        InstanceHolder294.oor(cvertex3, InstanceHolder400.oww(ref num));
                    else if (InstanceHolder543.phw(ref num3))
                        InstanceHolder294.oor(cvertex3, InstanceHolder556.piw(InstanceHolder196.ohd(cvertex3), js3.Value.item1, num3.Value.item1));
                    if (seamValue != null && InstanceHolder197.ohf(cvertex4) == InstanceHolder400.oww(ref seamValue))
                        InstanceHolder293.oop(cvertex4, InstanceHolder400.oww(ref num));
                    else if (InstanceHolder543.phw(ref num3))
                        InstanceHolder293.oop(cvertex4, InstanceHolder556.piw(InstanceHolder197.ohf(cvertex4), js3.Value.item2, num3.Value.item2));
                }
            }
        }
        return num;
    }
}
