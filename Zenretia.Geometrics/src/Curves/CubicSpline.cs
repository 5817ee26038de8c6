/*
 * Turns a sequence of 2D points into a chain of cubic Bezier control points for a smooth curve
 * through them, open or closed. GetBezierPoints runs the curve builder once in forward order and
 * once in reversed order, reverses the second output and averages the two entry by entry. The
 * builder measures chord lengths and solves one tangent system per coordinate: a tridiagonal
 * system for open curves and a cyclic one for closed curves. It then turns each segment into two
 * inner control points, except that exactly three open points go through one fitted quadratic. The
 * output lists the first point, then two controls and an end point per segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.Geometrics.Curves;

/// <summary>
/// Implements smooth curve generation through a set of points using cubic splines.
/// </summary>
public static class CubicSpline
{
    private const double _tension = 1.0;

    /// <summary>
    /// Generates cubic Bezier points through the given vertices, averaging a forward and a backward pass.
    /// </summary>
    /// <param name="samples">Control points vertices.</param>
    /// <param name="isClosed">True if the curve must be closed.</param>
    /// <param name="tension">Tension factor, limited to the range 0 to 1 (default 0).</param>
    /// <returns>Enumerable collection of continuous Vector2d Bezier curve coordinates.</returns>
    public static IEnumerable<Vector2d> GetBezierPoints(Vector2d[] samples, bool isClosed, double tension = 0)
    {
        // For a closed curve the first point stays in front and only the rest is reversed, e.g.
        // p0,p1,p2,p3 becomes p0,p3,p2,p1. The reversed output then starts and ends at p0 like the
        // forward one, so once reversed it lines up index by index.
        var reversed = isClosed
            ? samples.Take(1).Concat(Enumerable.Reverse(samples).Take(samples.Length - 1)).ToArray()
            : Enumerable.Reverse(samples).ToArray();

        var forward = GetCurvePoints(samples, isClosed, tension).ToArray();
        // Reversing the backward output puts its segments in forward order with each segment's two
        // inner points swapped, so they fall on the matching forward entries.
        var backward = Enumerable.Reverse(GetCurvePoints(reversed, isClosed, tension)).ToArray();

        // Both arrays have equal length, 3n-2 for n open points and 3n+1 for n closed points.
        for (int i = 0; i < forward.Length; i++)
        {
            yield return (forward[i] + backward[i]) * 0.5;
        }
    }

    private static IEnumerable<Vector2d> GetCurvePoints(Vector2d[] samples, bool isClosed, double tension = 0)
    {
        if (isClosed)
        {
            var closedLengths = GetClosedChordLengths(samples);
            return GetClosedSplinePoints(samples, closedLengths, tension);
        }

        // Three open points yield 7 points here, the same count the general open path gives for
        // three points.
        if (samples.Length == 3)
        {
            var dd = GetOpenChordLengths(samples);
            return GetQuadraticBezierPointsOpen(samples, dd, tension);
        }

        var openLengths = GetOpenChordLengths(samples);
        return GetOpenSplinePoints(samples, openLengths, tension);
    }

    /// <summary>
    /// Returns n-1 Euclidean distances, entry i spanning points i to i+1; they serve as each
    /// segment's parameter step. A zero length from repeated consecutive points becomes a divisor
    /// in the coefficient step.
    /// </summary>
    private static double[] GetOpenChordLengths(Vector2d[] points)
    {
        var dd = new double[points.Length - 1];

        for (int i = 0; i < dd.Length; i++)
        {
            var pt = points[i + 1] - points[i];

            var d = pt.LengthSquared();

            d = Math.Pow(d, 0.5);

            dd[i] = d;
        }

        return dd;
    }

    /// <summary>
    /// Entries 0..n-2 are as in the open case; the last entry is the wrap-around chord from the
    /// last point back to the first.
    /// </summary>
    private static double[] GetClosedChordLengths(Vector2d[] points)
    {
        var dd = new double[points.Length];

        for (int i = 0; i < dd.Length - 1; i++)
        {
            var pt = points[i + 1] - points[i];

            var d = pt.LengthSquared();

            d = Math.Pow(d, 0.5);

            dd[i] = d;
        }

        var pj = points[0] - points[^1];
        var j = pj.LengthSquared();
        j = Math.Pow(j, 0.5);
        dd[^1] = j;

        return dd;
    }

    /// <summary>
    /// Get a whole bunch of control points which represent the curve through three
    /// given points, as two cubic Bezier segments.
    /// </summary>
    public static IEnumerable<Vector2d> GetQuadraticBezierPointsOpen(Vector2d[] samples, double[] dd, double tension)
    {
        // The share of chord length up to the middle point is the parameter where the quadratic
        // must pass through it; equal chords give 0.5.
        var weight = dd[0] / (dd[0] + dd[1]);

        var start = samples[0];
        var middle = samples[1];
        var end = samples[2];

        tension = Math.Max(0, Math.Min(1, tension));
        var scale = 1 - tension;

        // With the quadratic written as start + slope*u + curvature*u^2 and slope + curvature =
        // end - start, requiring the value middle at u = weight gives this curvature. Example
        // (0,0),(1,1),(2,0): weight 0.5, curvature (0,-4), slope (2,4), control (1,2) at tension
        // 0, and the curve at 0.5 is (1,1).
        var curvature = ((start - end) * weight + (middle - start)) / (weight * (weight - 1));
        var slope = end - start - curvature;
        // The Bezier control is start plus half the linear coefficient; scale pulls it toward
        // start, reaching start at tension 1.
        var control = start + slope / 2.0 * scale;

        // The split is read as two quadratics, halves[0..2] and halves[2..4], each raised to a
        // cubic. The split point is the curve at weight, which equals middle at tension 0.
        var halves = QuadraticBezier.Split(start, control, end, weight);
        var cubic = QuadraticBezier.ConvertToCubic(halves[0], halves[1], halves[2]);

        yield return start;
        yield return cubic[1];
        yield return cubic[2];
        yield return middle;

        cubic = QuadraticBezier.ConvertToCubic(halves[2], halves[3], halves[4]);

        yield return cubic[1];
        yield return cubic[2];
        yield return end;
    }

    private static IEnumerable<Vector2d> GetOpenSplinePoints(Vector2d[] points, double[] dd, double tension)
    {
        // Each coordinate is solved separately, with the chord lengths as the shared parameter
        // steps.
        var xx = points.Select(x => x.X).ToArray();
        var yy = points.Select(x => x.Y).ToArray();

        var (aX, bX) = GetOpenSplineCoefficients(dd, xx, tension);
        var (aY, bY) = GetOpenSplineCoefficients(dd, yy, tension);

        var pStart = points[0];

        yield return pStart;

        for (int i = 0; i < points.Length - 1; i++)
        {
            var pEnd = points[i + 1];

            var a = new Vector2d(aX[i], aY[i]);
            var b = new Vector2d(bX[i], bY[i]);

            // A segment is P(u) = (1-u)pStart + u pEnd + u(1-u)((1-u)a + u b); q1 and q2 are
            // P(1/3) and P(2/3).
            var q1 = 2.0 / 3.0 * pStart + 1.0 / 3.0 * pEnd + 4.0 / 27.0 * a + 2.0 / 27.0 * b;
            var q2 = 1.0 / 3.0 * pStart + 2.0 / 3.0 * pEnd + 2.0 / 27.0 * a + 4.0 / 27.0 * b;

            // These are the cubic Bezier inner points whose curve passes through pStart, q1, q2
            // and pEnd at u = 0, 1/3, 2/3 and 1.
            var c1 = (2.0 * pEnd - 5.0 * pStart + 18.0 * q1 - 9.0 * q2) / 6.0;
            var c2 = (2.0 * pStart - 5.0 * pEnd + 18.0 * q2 - 9.0 * q1) / 6.0;

            yield return c1;
            yield return c2;
            yield return pEnd;

            pStart = pEnd;
        }
    }

    /// <summary>
    /// Segment n-1 runs from the last point back to the first, and the trailing first point closes
    /// the chain, giving 3n+1 points.
    /// </summary>
    private static IEnumerable<Vector2d> GetClosedSplinePoints(Vector2d[] points, double[] dd, double tension)
    {
        var xx = points.Select(x => x.X).ToArray();
        var yy = points.Select(x => x.Y).ToArray();

        var (aX, bX) = GetClosedSplineCoefficients(dd, xx, tension);
        var (aY, bY) = GetClosedSplineCoefficients(dd, yy, tension);

        int n = points.Length;

        for (int i = 0; i < n; i++)
        {
            int next = (i + 1) % n;

            var pStart = points[i];
            var pEnd = points[next];

            var a = new Vector2d(aX[i], aY[i]);
            var b = new Vector2d(bX[i], bY[i]);

            var q1 = 2.0 / 3.0 * pStart + 1.0 / 3.0 * pEnd + 4.0 / 27.0 * a + 2.0 / 27.0 * b;
            var q2 = 1.0 / 3.0 * pStart + 2.0 / 3.0 * pEnd + 2.0 / 27.0 * a + 4.0 / 27.0 * b;

            var c1 = (2.0 * pEnd - 5.0 * pStart + 18.0 * q1 - 9.0 * q2) / 6.0;
            var c2 = (2.0 * pStart - 5.0 * pEnd + 18.0 * q2 - 9.0 * q1) / 6.0;

            yield return pStart;
            yield return c1;
            yield return c2;
        }

        // Close by appending first point at end
        yield return points[0];
    }

    /// <summary>
    /// Computes the spline segment coefficients of one coordinate for an open curve.
    /// </summary>
    /// <param name="dd">Distances between consecutive points.</param>
    /// <param name="vals">Coordinate values of the points.</param>
    /// <param name="tension">Parametric tension setting configuration.</param>
    /// <returns>The two coefficient arrays of each segment.</returns>
    private static (double[], double[]) GetOpenSplineCoefficients(double[] dd, double[] vals, double tension)
    {
        var d = vals.Length;

        var qaX = new double[dd.Length];
        var qbX = new double[dd.Length];

        var rhs = new double[d];
        var lower = new double[d];
        var diagonal = new double[d];
        var upper = new double[d];

        tension = Math.Max(0, Math.Min(1, tension)); // Limit

        // diff scales every right-hand side; tension 1 makes it zero, so every tangent solves to
        // zero.
        var diff = 3 * (1 - tension);

        // Needs at least two values; with one, dd is empty and this index throws. Row 0 and the
        // last row use only their one neighbouring chord, as natural end conditions.
        var d2 = dd[0];
        var v = vals[1] - vals[0];

        upper[0] = 1 / d2;
        diagonal[0] = 2 * upper[0];
        rhs[0] = diff * v / (d2 * d2);

        // Each row is k[i-1]/d1 + 2(1/d1+1/d3)k[i] + k[i+1]/d3 = diff(dd1/d1^2 + dd2/d3^2). Every
        // diagonal exceeds the sum of its neighbours, so with positive lengths the unpivoted
        // solver meets no zero pivot.
        for (int i = 1; i < d - 1; i++)
        {
            var d1 = dd[i - 1];
            var d3 = dd[i];

            var dd1 = vals[i] - vals[i - 1];
            var dd2 = vals[i + 1] - vals[i];

            lower[i] = 1 / d1;
            upper[i] = 1 / d3;
            diagonal[i] = 2 * (lower[i] + upper[i]);
            rhs[i] = diff * (dd1 / (d1 * d1) + dd2 / (d3 * d3));
        }

        var dEnd = dd[d - 2];
        var vEnd = vals[d - 1] - vals[d - 2];

        lower[d - 1] = 1 / dEnd;
        diagonal[d - 1] = 2 * lower[d - 1];
        rhs[d - 1] = diff * vEnd / (dEnd * dEnd);

        var tangent = SolveTridiagonal(lower, diagonal, upper, rhs);

        // Gives a = k[i]*length - delta and b = -k[i+1]*length + delta per segment, the form
        // GetOpenSplinePoints consumes.
        for (int i = 0; i < qaX.Length; i++)
        {
            var length = dd[i];
            var delta = vals[i + 1] - vals[i];

            qaX[i] = tangent[i] * length - delta;
            qbX[i] = -tangent[i + 1] * length + delta;
        }

        return (qaX, qbX);
    }

    /// <summary>
    /// Computes the spline segment coefficients of one coordinate for a closed curve.
    /// </summary>
    private static (double[], double[]) GetClosedSplineCoefficients(double[] dd, double[] vals, double tension)
    {
        var d = vals.Length;

        var qaX = new double[d];
        var qbX = new double[d];

        var rhs = new double[d];
        var lower = new double[d];
        var diagonal = new double[d];
        var upper = new double[d];

        tension = Math.Max(0, Math.Min(1, tension)); // Limit

        var diff = 3 * (1 - tension);

        // Every row wraps: row 0 takes the last point and chord as its previous neighbour, leaving
        // nonzero corners lower[0] and upper[d-1].
        for (int i = 0; i < d; i++)
        {
            var prev = (i - 1 + d) % d;
            var next = (i + 1) % d;

            var d1 = dd[prev];
            var d3 = dd[i];

            var dd1 = vals[i] - vals[prev];
            var dd2 = vals[next] - vals[i];

            lower[i] = 1 / d1;
            upper[i] = 1 / d3;
            diagonal[i] = 2 * (lower[i] + upper[i]);
            rhs[i] = diff * (dd1 / (d1 * d1) + dd2 / (d3 * d3));
        }

        var tangent = SolveCyclicTridiagonal(lower, diagonal, upper, rhs);

        for (int i = 0; i < d; i++)
        {
            var next = (i + 1) % d;

            var length = dd[i];
            var delta = vals[next] - vals[i];

            qaX[i] = tangent[i] * length - delta;
            qbX[i] = -tangent[next] * length + delta;
        }

        return (qaX, qbX);
    }

    /// <summary>
    /// Solves a tridiagonal system with corner entries a[0] (top right) and c[n-1] (bottom left) by
    /// Sherman–Morrison. It solves a plain tridiagonal system twice and combines the two results.
    /// </summary>
    private static double[] SolveCyclicTridiagonal(double[] a, double[] b, double[] c, double[] d)
    {
        var n = d.Length;

        var result = new double[n];

        // gamma is taken off the first diagonal and alpha*beta/gamma off the last, so adding u v^T
        // with u = (gamma,0..,alpha) and v = (1,0..,beta/gamma) restores both corners.
        var gamma = -b[0];
        var alpha = c[n - 1];
        var beta = a[0];

        var modified = (double[])b.Clone();
        modified[0] = b[0] - gamma;
        modified[n - 1] = b[n - 1] - alpha * beta / gamma;

        var corner = new double[n];
        corner[0] = gamma;
        corner[n - 1] = alpha;

        var solution = SolveTridiagonal(a, modified, c, d);
        var cornerSolution = SolveTridiagonal(a, modified, c, corner);

        // factor is (v·solution)/(1 + v·cornerSolution), the correction then removed from every
        // entry.
        var numerator = solution[0] + beta * solution[n - 1] / gamma;
        var denominator = cornerSolution[0] + beta * cornerSolution[n - 1] / gamma;
        var factor = numerator / (1 + denominator);

        for (int i = 0; i < n; i++)
        {
            result[i] = solution[i] - factor * cornerSolution[i];
        }

        return result;
    }

    /// <summary>
    /// Thomas algorithm without pivoting: a is the sub-diagonal (a[0] unused), b the diagonal, c
    /// the super-diagonal (c[n-1] unused) and d the right side.
    /// </summary>
    private static double[] SolveTridiagonal(double[] a, double[] b, double[] c, double[] d)
    {
        var n = d.Length;

        var result = new double[n];

        var pivot = b[0];
        var pivots = new double[n];
        pivots[0] = pivot;
        result[0] = d[0] / pivot;

        for (int i = 1; i < n; i++)
        {
            var factor = a[i] / pivot;
            pivot = b[i] - factor * c[i - 1];
            pivots[i] = pivot;
            result[i] = (d[i] - a[i] * result[i - 1]) / pivot;
        }

        // Back substitution, where c[i]/pivots[i] is the super-diagonal scaled by that row's
        // pivot.
        for (int i = n - 2; i >= 0; i--)
        {
            result[i] -= c[i] * result[i + 1] / pivots[i];
        }

        return result;
    }
}
