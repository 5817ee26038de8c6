/*
 * Computes points and first-derivative tangents of a cubic Bézier curve from four control points.
 * Both sampling methods call Evaluate at u = i/n and share no state: DividePoints yields lazily,
 * FlattenPoints fills an array.
 */
using System.Collections.Generic;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

public class Bezier
{
    public static Vector2d Evaluate(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3, double u)
    {
        // Bernstein weights (1-u)^3, 3u(1-u)^2, 3u^2(1-u), u^3; at u = 0.5 they are 0.125, 0.375,
        // 0.375, 0.125.
        var u1 = 1 - u;
        var u1u1 = u1 * u1;
        var a = u1 * u1 * u1;
        var b = u * u1u1;
        var uu = u * u;
        var c = uu * u1;
        var e = uu * u;
        return
            p0 * a +
            p1 * (b + b + b) +
            p2 * (c + c + c) +
            p3 * e;
    }
    public static IEnumerable<Vector2d> DividePoints(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3, int n = 32) {
        // Runs n + 1 times so both endpoints are included: n = 4 gives u = 0, 0.25, 0.5, 0.75, 1.
        for(var i = 0; i < n + 1; i++) {
            var u = i / (double)n;
            yield return Evaluate(p0, p1, p2, p3, u);
        }
    }
    public static Vector2d[] FlattenPoints(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3, int n = 32)
    {
        var ps = new Vector2d[n + 1];
        for(var i = 0; i < n + 1; i++)
        {
            var u = i / (double)n;
            ps[i] = Evaluate(p0, p1, p2, p3, u);
        }
        return ps;
    }

    public static Vector2d EvaluateD1(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3, double u)
    {
        // Derivative weights are -3(1-u)^2, 3((1-u)^2 - 2u(1-u)), 3(2u(1-u) - u^2) and 3u^2, so at
        // u = 0 the tangent is 3(p1 - p0).
        var u1 = 1 - u;
        var a = u1 * u1;
        var b = u * u;
        var uu1 = u1 * u;
        var c = -a;
        var d = a - uu1 - uu1;
        var e = uu1 + uu1 - b;
        var f = b;
        c = c + c + c;
        d = d + d + d;
        e = e + e + e;
        f = f + f + f;
        return new Vector2d(
            p0.X * c + p1.X * d + p2.X * e + p3.X * f,
            p0.Y * c + p1.Y * d + p2.Y * e + p3.Y * f );
    }
}
