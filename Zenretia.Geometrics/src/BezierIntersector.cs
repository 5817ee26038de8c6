/*
 * Finds where two cubic Béziers cross and splits each curve at those points.
 * FindIntersectionParams rejects curves whose bounding boxes are apart, picks a subdivision depth
 * for each curve from the size of its control polygon's second differences, and hands both to
 * FPPSubdivide. FPPSubdivide halves the curves recursively, following only pairs of halves whose
 * boxes overlap. At full depth it intersects the two chords and records the matching parameters on
 * the original curves. SplitAtRoots takes those parameters and cuts both curves into consecutive
 * pieces.
 */
using System;
using Zenretia.Geometrics;
using Zenretia.Numerics;

internal static class BezierIntersector {

    private static readonly double FlatnessParamForSubdivide = ResourceAccess.GetDoubleValue(34);
    private static readonly double FlatnessParamForCompute = Math.Sqrt(2);

    private static readonly int MaxParams = ResourceAccess.GetInt32Value(13);
    private static readonly int MaxPieces = ResourceAccess.GetInt32Value(3);
    private static readonly double EndMarker = ResourceAccess.GetDoubleValue(12);
    private static readonly double ParamLowerBound = ResourceAccess.GetDoubleValue(31);

    /// <summary>
    /// Returns two arrays of MaxParams entries, one per curve, which are filled in by recursion
    /// through the shared counter k.
    /// </summary>
    public static double[][] FindIntersectionParams(CBezier a, CBezier b) {
        int k = 0;

        double[][] st = [new double[MaxParams], new double[MaxParams]];

        if (TestOverlaps(a, b)) {
            // Each second difference is absolute and taken per component, and the larger of the
            // two is kept per axis, so it bounds how far the curve can bend.
            var na_qk = AbsComponents(a.ControlPoint2 - a.ControlPoint1 - (a.ControlPoint1 - a.ControlPoint0));
            var nb_qk = AbsComponents(a.ControlPoint3 - a.ControlPoint2 - (a.ControlPoint2 - a.ControlPoint1));
            var n_a2b0 = MaxComponents(na_qk, nb_qk);

            var n1 = AbsComponents(b.ControlPoint2 - b.ControlPoint1 - (b.ControlPoint1 - b.ControlPoint0));
            var n2 = AbsComponents(b.ControlPoint3 - b.ControlPoint2 - (b.ControlPoint2 - b.ControlPoint1));
            var n_b2a0 = MaxComponents(n1, n2);

            var tmp = Math.Max(n_a2b0.X, n_a2b0.Y);
            int a1;
            // If the scaled bend is too small to change 1 in double arithmetic, the curve is
            // treated as flat and gets depth 0. Otherwise the depth is the ceiling of the natural
            // log of the product. A result of zero or below also means no splitting, because
            // FPPSubdivide only splits while the count is above zero.
            if (tmp * ResourceAccess.GetDoubleValue(32) * FlatnessParamForCompute + 1 == 1)
                a1 = 0;
            else
                a1 = (int)Math.Ceiling(Math.Log(FlatnessParamForCompute * ResourceAccess.GetDoubleValue(2) / ResourceAccess.GetDoubleValue(33) * FlatnessParamForSubdivide * tmp));

            tmp = Math.Max(n_b2a0.X, n_b2a0.Y);
            int b1;
            if (tmp * ResourceAccess.GetDoubleValue(32) * FlatnessParamForCompute + 1 == 1)
                b1 = 0;
            else
                b1 = (int)Math.Ceiling(Math.Log(FlatnessParamForCompute * ResourceAccess.GetDoubleValue(2) / ResourceAccess.GetDoubleValue(33) * FlatnessParamForSubdivide * tmp));

            FPPSubdivide(a, 0, 1, a1, b, 0, 1, b1, st, ref k);
        }

        // The marker goes just after the last hit, and only when there is room for it.
        if (k < MaxParams) { st[0][k] = st[1][k] = EndMarker; }
        // Each array is sorted separately over its first k entries.
        Array.Sort(st[0], 0, k);
        Array.Sort(st[1], 0, k);

        return st;
    }

    public static CBezier[][] SplitAtRoots(CBezier a, CBezier b) {
        CBezier[][] ret = new CBezier[2][];
        var st = FindIntersectionParams(a, b);
        ret[0] = new CBezier[MaxPieces];
        ret[1] = new CBezier[MaxPieces];
        int i = 0;

        // Both curves are cut only if the first entry is above ParamLowerBound.
        if (st[0][0] > ParamLowerBound) {
            var l0 = a.Subdivide(st[0][0]);
            var r0 = b.Subdivide(st[1][0]);
            ret[0][0] = l0[0];
            a = l0[1];
            ret[1][0] = r0[0];
            b = r0[1];

            for (i = 1; i < MaxParams && st[0][i] > ParamLowerBound; ++i) {
                // Each later parameter is rescaled to the remaining right piece. For example, hits
                // at 0.25 then 0.5 give (0.5-0.25)/(1-0.25) = 1/3 on the piece that is left after
                // the first cut.
                var l = (st[0][i] - st[0][i - 1]) / (1 - st[0][i - 1]);
                var l1 = a.Subdivide(l);
                ret[0][i] = l1[0];
                a = l1[1];
                var r = (st[1][i] - st[1][i - 1]) / (1 - st[1][i - 1]);
                var r1 = b.Subdivide(r);
                ret[1][i] = r1[0];
                b = r1[1];
            }
        }

        // The last remaining piece of each curve goes after the cut pieces.
        ret[0][i] = a;
        ret[1][i] = b;
        return ret;
    }

    /// <summary>
    /// ua..ub and ub0..ub1 are the parameter spans the current pieces cover on the original curves.
    /// ar and br are the halvings left for each curve.
    /// </summary>
    private static void FPPSubdivide(
        CBezier a, double ua, double ub, int ar,
        CBezier b, double ub0, double ub1, int br,
        double[][] parms, ref int k) {
        if (ar > 0) {
            var aP = a.Subdivide();
            // The span is split at its midpoint z, which matches the two pieces aP[0] and aP[1].
            var z = (ua + ub) * 0.5;
            --ar;

            if (br > 0) {
                var bP = b.Subdivide();
                var z0 = (ub0 + ub1) * 0.5;
                --br;

                // Only piece pairs whose bounds overlap are explored, so depth r can produce up to
                // 4^r calls.
                if (TestOverlaps(aP[0], bP[0])) FPPSubdivide(aP[0], ua, z, ar, bP[0], ub0, z0, br, parms, ref k);
                if (TestOverlaps(aP[1], bP[0])) FPPSubdivide(aP[1], z, ub, ar, bP[0], ub0, z0, br, parms, ref k);
                if (TestOverlaps(aP[0], bP[1])) FPPSubdivide(aP[0], ua, z, ar, bP[1], z0, ub1, br, parms, ref k);
                if (TestOverlaps(aP[1], bP[1])) FPPSubdivide(aP[1], z, ub, ar, bP[1], z0, ub1, br, parms, ref k);
            } else {
                if (TestOverlaps(aP[0], b)) FPPSubdivide(aP[0], ua, z, ar, b, ub0, ub1, br, parms, ref k);
                if (TestOverlaps(aP[1], b)) FPPSubdivide(aP[1], z, ub, ar, b, ub0, ub1, br, parms, ref k);
            }
        } else if (br > 0) {
            var bP = b.Subdivide();
            var z0 = (ub0 + ub1) * 0.5;
            --br;
            if (TestOverlaps(a, bP[0])) FPPSubdivide(a, ua, ub, ar, bP[0], ub0, z0, br, parms, ref k);
            if (TestOverlaps(a, bP[1])) FPPSubdivide(a, ua, ub, ar, bP[1], z0, ub1, br, parms, ref k);
        } else {
            {
                var x0 = a.ControlPoint3.X - a.ControlPoint0.X;
                var x1 = b.ControlPoint3.X - b.ControlPoint0.X;
                var y0 = b.ControlPoint0.Y - a.ControlPoint0.Y;
                var y1 = b.ControlPoint3.Y - b.ControlPoint0.Y;
                var x2 = b.ControlPoint0.X - a.ControlPoint0.X;
                var y2 = a.ControlPoint3.Y - a.ControlPoint0.Y;
                // d is the cross product of the two chord directions. When it cannot change 1, the
                // chords are treated as parallel and give no hit.
                var d = x1 * y2 - y1 * x0;
                if (1 + d == 1)
                    return;

                double t1 = (x0 * y0 - y2 * x2) / d;
                double t0 = (x1 * y0 - y1 * x2) / d;
                // Both chord parameters must lie within [0,1], so the hit is inside both segments.
                if (t0 < 0 || t0 > 1) { return; }
                if (t1 < 0 || t1 > 1) { return; }

                if (k < parms[0].Length) {
                    // The local t is mapped back onto the span. For example, span 0.5..0.75 with
                    // t0 = 0.4 gives 0.6.
                    parms[0][k] = ua + t0 * (ub - ua);
                    parms[1][k] = ub0 + t1 * (ub1 - ub0);
                    ++k;
                }
            }
        }
    }

    /// <summary>
    /// Axis-aligned boxes that only touch count as overlapping, because the tests use strict
    /// less-than.
    /// </summary>
    private static bool TestOverlaps(CBezier a, CBezier b) {
        var ba = a.GetBoundsD();
        var bb = b.GetBoundsD();
        if (ba.MaxX < bb.MinX) return false;
        if (bb.MaxX < ba.MinX) return false;
        if (ba.MaxY < bb.MinY) return false;
        if (bb.MaxY < ba.MinY) return false;
        return true;
    }

    private static Vector2d AbsComponents(Vector2d v) {
        return new Vector2d(Math.Abs(v.X), Math.Abs(v.Y));
    }

    private static Vector2d MaxComponents(Vector2d a, Vector2d b) {
        return new Vector2d(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
    }
}
