/*
 * Models a planar cubic Bézier curve as four control points and evaluates points and first and
 * second derivatives from the Bernstein form. Reparam2 cuts out any parameter range as a new
 * cubic, and Split and the Length overloads build on it. GetParamAtLength bisects over those
 * lengths. DivideBeziers and DivideBezier sample each span against its chord to find parameters
 * where the curve turns, using GetMaxPerpendicularDistance as the flatness test. Lines and circles
 * are converted to cubics so that every intersection query reaches BezierIntersector through the
 * curve–curve overload after a bounds check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

public class CBezier
{
    /// <summary>
    /// ControlPoint0 and ControlPoint3 are the curve's ends, and ControlPoint1 and ControlPoint2
    /// set its end tangents. The p0..p3 properties below read and write these same fields.
    /// </summary>
    public Vector2d ControlPoint0;
    public Vector2d ControlPoint1;
    public Vector2d ControlPoint2;
    public Vector2d ControlPoint3;

    public CBezier(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3)
    {
        this.ControlPoint0 = p0;
        this.ControlPoint1 = p1;
        this.ControlPoint2 = p2;
        this.ControlPoint3 = p3;
    }

    /// <summary>
    /// Raises a quadratic to an equivalent cubic: each inner point lies two thirds of the way from
    /// an end toward the quadratic's middle point. For example, (0,0),(3,3),(6,0) gives inner
    /// points (2,2) and (4,2).
    /// </summary>
    public CBezier(Vector2d p0, Vector2d p1, Vector2d p2)
    {
        this.ControlPoint0 = p0;
        this.ControlPoint1 = p0 + (p1 - p0) * (2.0 / 3.0);
        this.ControlPoint2 = p2 + (p1 - p2) * (2.0 / 3.0);
        this.ControlPoint3 = p2;
    }

    /// <summary>
    /// Places the inner points at the thirds of the segment, so the parameter advances uniformly
    /// along the line. For example, (0,0)-(3,0) gives (1,0) and (2,0).
    /// </summary>
    public CBezier(Vector2d p0, Vector2d p1)
    {
        this.ControlPoint0 = p0;
        this.ControlPoint1 = Vector2d.Lerp(p0, p1, 1.0 / 3.0);
        this.ControlPoint2 = Vector2d.Lerp(p0, p1, 2.0 / 3.0);
        this.ControlPoint3 = p1;
    }

    /// <summary>
    /// Bernstein weights (1-u)^3, 3(1-u)^2u, 3(1-u)u^2 and u^3. At u=0.5 these are 1/8, 3/8, 3/8
    /// and 1/8. u is not clamped, so values outside [0,1] extrapolate the curve.
    /// </summary>
    public Vector2d CalculatePoint(double u)
    {
        var s_u = 1.0 - u;
        var b = s_u * s_u;
        var c = u * u;
        var d = b * s_u;
        var e = c * u;
        return ControlPoint0 * d + 3 * ControlPoint1 * b * u + 3 * ControlPoint2 * s_u * c + ControlPoint3 * e;
    }

    /// <summary>
    /// First derivative, a quadratic in the edge vectors of the control polygon. At u=0 it is
    /// 3(P1-P0), and at u=1 it is 3(P3-P2).
    /// </summary>
    public Vector2d CalculateDiff(double u)
    {
        var s_u = 1.0 - u;
        return 3 * s_u * s_u * (ControlPoint1 - ControlPoint0) + 6 * s_u * u * (ControlPoint2 - ControlPoint1) + 3 * u * u * (ControlPoint3 - ControlPoint2);
    }

    public Vector2d CalculateDiff2(double u)
    {
        // Second derivative, regrouped from 6[(1-u)(P0-2P1+P2)+u(P1-2P2+P3)]. Expanding gives P1
        // the coefficient 3u-2 and P2 the coefficient 1-3u.
        return 6 * ((ControlPoint1 - ControlPoint0) * (u - 1) + (ControlPoint2 - ControlPoint1) * (1 - 2 * u) + (ControlPoint3 - ControlPoint2) * u);
    }

    /// <summary>
    /// Returns the cubic that traces this curve from u1 to u2, reparameterised to [0,1]. Its points
    /// are the blossom values at (u1,u1,u1), (u1,u1,u2), (u1,u2,u2) and (u2,u2,u2). For u1=0,
    /// u2=0.5 they come out as P0, (P0+P1)/2, (P0+2P1+P2)/4 and the point at 0.5.
    /// </summary>
    public CBezier Reparam2(double u1, double u2)
    {
        if (u1 == 0.0 && u2 == 1.0)
            return new CBezier(ControlPoint0, ControlPoint1, ControlPoint2, ControlPoint3);
        var s_u1 = 1.0 - u1;
        var u1_2 = u1 * u1;
        var u2_2 = u2 * u2;
        var s_u2 = 1.0 - u2;
        var m = u1 * s_u2;
        var n = u2 * s_u1;

        // b is (1-u1)^2 and d is (1-u2)^2, written out in expanded form.
        var b = 1.0 - u1 - u1 + u1_2;
        var d = 1.0 - u2 - u2 + u2_2;

        // At u1=0 the first point is taken directly as ControlPoint0, and at u2=1 the last point
        // directly as ControlPoint3, so shared ends match exactly.
        var w = (u1 == 0.0) ? ControlPoint0 : b * s_u1 * ControlPoint0 + 3 * b * u1 * ControlPoint1 + 3 * u1_2 * s_u1 * ControlPoint2 + u1_2 * u1 * ControlPoint3;
        var p = b * s_u2 * ControlPoint0 + s_u1 * (n + m + m) * ControlPoint1 + u1 * (m + n + n) * ControlPoint2 + u1_2 * u2 * ControlPoint3;
        var q = d * s_u1 * ControlPoint0 + s_u2 * (m + n + n) * ControlPoint1 + u2 * (n + m + m) * ControlPoint2 + u2_2 * u1 * ControlPoint3;
        var r = (u2 == 1.0) ? ControlPoint3 : d * s_u2 * ControlPoint0 + 3 * d * u2 * ControlPoint1 + 3 * u2_2 * s_u2 * ControlPoint2 + u2_2 * u2 * ControlPoint3;
        return new CBezier(w, p, q, r);
    }

    /// <summary>
    /// Both halves come from Reparam2, so they meet at the curve point at u.
    /// </summary>
    public CBezier[] Split(double u)
    {
        var b_left = Reparam2(0, u);
        var b_right = Reparam2(u, 1);
        return new[] { b_left, b_right };
    }

    public Vector2d p0 { get => ControlPoint0; set => ControlPoint0 = value; }
    public Vector2d p1 { get => ControlPoint1; set => ControlPoint1 = value; }
    public Vector2d p2 { get => ControlPoint2; set => ControlPoint2 = value; }
    public Vector2d p3 { get => ControlPoint3; set => ControlPoint3 = value; }

    public static CBezier CreateLine(Vector2d p0, Vector2d p1) => new(p0, p1);

    public Vector2d At(double u) => CalculatePoint(u);
    public Vector2d GetPoint(double u) => CalculatePoint(u);
    public Vector2d GetTangent(double u) => CalculateDiff(u);
    public Vector2d SecondDerivative(double u) => CalculateDiff2(u);
    public double GetLength(double u1, double u2) => Length(u1, u2);
    public double Time(double lengthAt) => GetParamAtLength(lengthAt);
    /// <summary>
    /// Unlike Split(u), this overload returns a single curve covering [u1,u2].
    /// </summary>
    public CBezier Split(double u1, double u2) => Reparam2(u1, u2);
    public CBezier Extend(double targetLength, bool isStart) => ExtendLineBezier(this, targetLength, isStart);
    public List<double> GetDivideTimes(double tolerance) => DivideBeziers(this, tolerance);
    /// <summary>
    /// Measures the distance from point to the curve point at u only, not the closest distance to
    /// the curve.
    /// </summary>
    public double DistanceTo(Vector2d point, double u) => (CalculatePoint(u) - point).Length;
    /// <summary>
    /// The nearest search is handed to TryGetNearest, and its out results are copied into the ref
    /// arguments.
    /// </summary>
    public bool TryGetClosestPoint(double ua, double ub, Vector2d point, double maxDistance, ref double u, ref Vector2d nearest) =>
        this.TryGetNearest(ua, ub, point, maxDistance, out u, out nearest);
    public IEnumerable<Vector2d> GetIntersection(Vector2d start, Vector2d end) => GetIntersection(this, start, end);
    public IEnumerable<Vector2d> GetIntersection(Vector2d center, double radius) => GetIntersection(this, center, radius);
    public IEnumerable<Vector2d> GetIntersection(CBezier bezier) => GetIntersection(this, bezier);

    public CBezier[] Subdivide(double u) => Split(u);
    public CBezier[] Subdivide() => Split();
    public Vector2d Evaluate(double u) => CalculatePoint(u);
    public BoundsD GetBoundsD() => GetBounds();

    /// <summary>
    /// One de Casteljau step at u=0.5. d13 is the curve's midpoint and is shared by both halves.
    /// </summary>
    public CBezier[] Split()
    {
        var d1 = (this.ControlPoint0 + ControlPoint1) / 2;
        var d2 = (ControlPoint1 + ControlPoint2) / 2;
        var d3 = (ControlPoint2 + ControlPoint3) / 2;

        var d12 = (d1 + d2) / 2;
        var d23 = (d2 + d3) / 2;

        var d13 = (d12 + d23) / 2;
        var cl1 = new CBezier(ControlPoint0, d1, d12, d13);
        var cl2 = new CBezier(d13, d23, d3, ControlPoint3);
        return new[] { cl1, cl2 };
    }

    public double Length()
    {
        return CubicBezierLength.CalculateBezierArcLength(ControlPoint0, ControlPoint1, ControlPoint2, ControlPoint3, 0.001);
    }
    
    /// <summary>
    /// Length from 0 to u, measured on the sub-curve that Reparam2 builds.
    /// </summary>
    public double Length(double u)
    {
        return Reparam2(0, u).Length();
    }

    public double Length(double u1, double u2)
    {
        return Reparam2(u1, u2).Length();
    }

    /// <summary>
    /// Bounds of the control polygon. The curve lies within the convex hull of its control points,
    /// so these bounds contain it but can be larger than its tight box.
    /// </summary>
    public BoundsD GetBounds()
    {
        var b = new BoundsD(ControlPoint0);
        b.Update(ControlPoint3);
        b.Update(ControlPoint1);
        b.Update(ControlPoint2);
        return b;
    }

    /// <summary>
    /// Bisects on u because the length from 0 to u grows with u. The loop stops when the interval
    /// is narrower than 0.1, or when an end's length is within 0.001 of the target. Since 1, 0.5,
    /// 0.25, 0.125 and 0.0625 are the successive widths, at most four midpoints are tried, so u_lb
    /// can fall up to 0.1 short.
    /// </summary>
    public double GetParamAtLength(double lengthAt)
    {
        var eps = 0.1;
        var lengthEps = 0.001;
        var u_lb = 0.0;

        // Targets below 0.001 map to 0, and targets beyond the full length map to 1.
        if (lengthAt < lengthEps)
            return u_lb;

        var u_rb = 1.0;
        var len_r = Length(0.0, 1.0);
        var len_l = 0.0;
        if (lengthAt > len_r)
            return 1.0;
        
        while (true)
        {
          if (u_rb - u_lb < eps) return u_lb;
          if (Math.Abs(len_l - lengthAt) <= lengthEps) return u_lb;
          if (Math.Abs(len_r - lengthAt) <= lengthEps) return u_rb;
          var u_mid = u_lb + (u_rb - u_lb) / 2.0;
          var len_mid = Length(u_mid);
          if (lengthAt < len_mid)
          {
             u_rb = u_mid;
             len_r = Length(u_rb);
          }
          else
          {
             u_lb = u_mid;
             len_l = Length(u_lb);
          }
        }
    }

    /// <summary>
    /// Same Bernstein evaluation as CalculatePoint, with each weighted term kept separate.
    /// </summary>
    public Vector2d Sample(double t)
    {
        var s_t = 1.0 - t;
        var b = s_t * s_t;
        var c = t * t;
        var d = b * s_t;
        var e = c * t;
        var p0a = ControlPoint0 * d;
        var p1a = 3 * ControlPoint1 * b * t;
        var p2a = 3 * ControlPoint2 * s_t * c;
        var p3a = ControlPoint3 * e;
        return p0a + p1a + p2a + p3a;
    }

    /// <summary>
    /// Unit-length direction of Derivative at t. The float argument is widened to double for the
    /// call.
    /// </summary>
    public Vector2d Tangent(float t)
    {
        var a = this.Derivative(t);
        return a.Normalized();
    }

    public Vector2d Derivative(double t)
    {
        var s_t = (1.0 - t);
        var a = s_t * s_t;
        var b = t * s_t;
        var c = t * t;
        var p0a = (ControlPoint1 - ControlPoint0) * 3 * a;
        var p1a = (ControlPoint2 - ControlPoint1) * 6 * b;
        var p2a = (ControlPoint3 - ControlPoint2) * 3 * c;
        return p0a + p1a + p2a;
    }

    /// <summary>
    /// Returns the ends alone when the whole curve stays within tolerance of its chord. Otherwise
    /// it takes DivideBezier's turning parameters, and when there are five or more it refines every
    /// non-flat span between neighbours. New values are merged in and the list is sorted.
    /// </summary>
    public static List<double> DivideBeziers(CBezier bezier, double tolerance = .1)
    {
        if (GetMaxPerpendicularDistance(bezier, 0.0, 1.0, tolerance) < tolerance)
        {
            return new List<double>() {0.0, 1.0};
        }

        var ts = DivideBezier(bezier, addEnd: true, tolerance: tolerance);
        if (ts.Count < 5) return ts;

        var stack = new List<double>();

        for (var i = 0; i < ts.Count - 1; i += 1)
        {
            var t1 = ts[i];
            var t2 = ts[i + 1];

            if (GetMaxPerpendicularDistance(bezier, t1, t2, tolerance: tolerance) < tolerance)
                continue;

            var q = DivideBezier(bezier, t1, t2, addEnd: false, tolerance: tolerance);
            // A span is refined only when it yields exactly one interior turning point. That
            // point's two halves then get one more level each.
            if (q.Count != 1)
                continue;
            stack.Add(q[0]);

            var ts1 = DivideBezier(bezier, t1, q[0], addEnd: false, tolerance);
            if (ts1.Count == 1)
                stack.Add(ts1[0]);

            var ts2 = DivideBezier(bezier, q[0], t2, addEnd: false, tolerance);
            if (ts2.Count == 1)
                stack.Add(ts2[0]);
        }

        foreach (var pit in stack)
        {
            // Duplicates are detected by exact double equality.
            if (ts.Contains(pit))
                continue;
            ts.Add(pit);
        }

        ts.Sort();
        return ts;
    }

    /// <summary>
    /// Samples the span at about one point per tolerance of chord length and compares each sample's
    /// PerpendicularDistance against the chord. A parameter is recorded at the first sample after
    /// the values switch between rising and not rising. For distances 0,2,3,2,0 only the fourth
    /// sample is added, besides the two ends.
    /// </summary>
    public static List<double> DivideBezier(CBezier bezier, double t0 = 0, double t1 = 1, bool addEnd = true, double tolerance = .1)
    {
        if (GetMaxPerpendicularDistance(bezier, t0, t1, tolerance) < tolerance)
            return [t0, t1];
        
        var p0 = bezier.CalculatePoint(t0);
        var p1 = bezier.CalculatePoint(t1);
        var line = p1 - p0;
        var dist = line.Length;

        if (dist < tolerance)
            return [t0, t1];

        // dist is at least tolerance here, so there is at least one step. For example, dist 0.35
        // with tolerance 0.1 gives 3 steps and 4 samples.
        var subdivisions = (int)(dist / tolerance);

        var locationStack = new List<double>();

        var isConvex = true;
        var t_inc = (t1 - t0) / subdivisions;
        var ts = new List<double>();

        for (var i = 0; i <= subdivisions; i += 1)
        {
            var t = t0 + (i * t_inc);
            var location = bezier.CalculatePoint(t).PerpendicularDistance(p0, p1);
            if (i == 0 || i == subdivisions)
            {
                ts.Add(t);
            }
            else
            {
                // isConvex starts true, so the first sample that does not rise above its
                // predecessor is recorded.
                var isRising = location > locationStack[locationStack.Count - 1];
                if (isConvex != isRising)
                {
                    ts.Add(t);
                    isConvex = isRising;
                }
            }

            locationStack.Add(location);
        }

        ts.Sort();
        // Without addEnd, the sorted first and last entries are dropped, leaving only interior
        // turning parameters.
        if (!addEnd)
        {
            ts.RemoveAt(0);
            ts.RemoveAt(ts.Count - 1);
        }

        return ts;
    }

    /// <summary>
    /// Uses the same sampling as DivideBezier and returns the largest value. A chord shorter than
    /// tolerance returns 0, so short spans always count as flat.
    /// </summary>
    public static double GetMaxPerpendicularDistance(CBezier bezier, double t0 = 0, double t1 = 1, double tolerance = .1)
    {
        var p0 = bezier.CalculatePoint(t0);
        var p1 = bezier.CalculatePoint(t1);
        var line = p1 - p0;
        var dist = line.Length;

        if (dist < tolerance)
            return 0;

        var subdivisions = (int)(dist / tolerance);

        var stack = new List<double>();

        var t_inc = (t1 - t0) / subdivisions;
        for (var i = 0; i < subdivisions + 1; i += 1)
        {
            var t = t0 + (i * t_inc);
            var location = bezier.CalculatePoint(t).PerpendicularDistance(p0, p1);
            stack.Add(location);
        }

        return stack.Max();
    }

    /// <summary>
    /// Builds a straight segment of targetLength that continues the curve's end tangent outward,
    /// backward from ControlPoint0 or forward from ControlPoint3. It returns null when the ends
    /// coincide within 0.001 or when targetLength is below 1.
    /// </summary>
    public static CBezier ExtendLineBezier(CBezier bezier, double targetLength, bool isStart = true)
    {
        var p0 = bezier.ControlPoint0;
        var p1 = bezier.ControlPoint3;
        if (p0.Equals(p1, 0.001))
            return null;

        if (targetLength < 1)
            return null;

        var d = (isStart) ? p0 : p1;

        var n = bezier.CalculateDiff(isStart ? 0 : 1).Normalized();
        var start = (isStart) ? d - (n * targetLength) : d;
        var end = (isStart) ? d : d + (n * targetLength);
        return new CBezier(start, end);
    }

    /// <summary>
    /// The segment becomes a straight cubic, so the curve–curve overload does the work. Segments
    /// shorter than 0.001 yield nothing.
    /// </summary>
    public static IEnumerable<Vector2d> GetIntersection(CBezier bezier, Vector2d start, Vector2d end)
    {
        var l = end - start;

        if (l.Length < 0.001)
            yield break;

        var l1 = new CBezier(start, end);

        foreach (var p in GetIntersection(l1, bezier))
            yield return p;
    }
    
    public static IEnumerable<Vector2d> GetIntersection(CBezier bezier, Vector2d center, double radius)
    {
        if (radius < 0.001)
            yield break;

        // Four pieces are used until a quarter circumference exceeds 10, after which there is
        // about one piece per 10 units. For example, radius 20 gives a circumference of about
        // 125.7 and so 12 pieces.
        var segments = 4;
        if (2 * Math.PI * radius / 4.0 > 10.0)
            segments = (int)(2 * Math.PI * radius / 10.0);

        var circle = CircleToBeziers(center, radius, segments);
        for (var i = 0; i < circle.Length; i += 1)
        {
            foreach (var p in GetIntersection(circle[i], bezier))
                yield return p;
        }
    }

    /// <summary>
    /// The equality test compares references, so a curve against itself yields nothing. Curves
    /// whose bounds do not overlap with the 0.01 argument are skipped.
    /// </summary>
    public static IEnumerable<Vector2d> GetIntersection(CBezier bezier1, CBezier bezier2)
    {
        if (bezier1 == bezier2)
            yield break;

        var bounds = bezier1.GetBounds();
        if (!bounds.Intersects(bezier2.GetBounds(), 0.01))
            yield break;

        var bsq = BezierIntersector.FindIntersectionParams(bezier1, bezier2);
        // Reads up to nine parameters from the first row of the result and stops at the first
        // negative entry. Each parameter is evaluated on bezier1 after a cast to float.
        for (var q = 0; q < 9; q += 1)
        {
            if (bsq[0][q] < 0.0)
                yield break;
            yield return bezier1.CalculatePoint((float)bsq[0][q]);
        }
    }

    public static CBezier[] CircleToBeziers(Vector2d center, double radius)
    {
        var beziers = new CBezier[4];
        // 0.5522847 is the standard handle-length factor for approximating a quarter circle with
        // one cubic.
        var tangent_length = 0.5522847 * radius;
        var fourier_aa = new Vector2d(center.X + radius, center.Y + tangent_length);
        var fourier_bb = new Vector2d(center.X + tangent_length, center.Y + radius);
        var fourier_cc = new Vector2d(center.X, center.Y + radius);
        var fourier_d = new Vector2d(center.X + radius, center.Y + 0);

        var quadrantCount = 4;
        // Integer division gives 90 degrees. The first quadrant runs from (cx+r,cy) to (cx,cy+r),
        // and center.Rotate turns it in 90-degree steps.
        var delta = 360 / quadrantCount;
        for (var quad = 0; quad < quadrantCount; quad+=1)
        {
            var angle = delta * quad * Math.PI / 180.0;
            beziers[quad] = new CBezier(
                p0: center.Rotate(fourier_d - center, angle),
                p1: center.Rotate(fourier_aa - center, angle),
                p2: center.Rotate(fourier_bb - center, angle),
                p3: center.Rotate(fourier_cc - center, angle)
            );
        }

        return beziers;
    }

    /// <summary>
    /// Places n points at equal angles starting at angle 0, fits a closed BezierCurve through them
    /// and lets ComputeNobs set the handles. Each piece then runs from one node to the next.
    /// </summary>
    public static CBezier[] CircleToBeziers(Vector2d center, double radius, int n)
    {
        var points = new List<Vector2d>();

        var delta = 360.0 / n;
        for (var i = 0; i < n; i += 1)
        {
            var angle = delta * i * Math.PI / 180.0;
            points.Add(new Vector2d(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle)));
        }

        var bc = new BezierCurve(isClosed: true);
        bc.Nodes.AddRange(points.Select(x=> new BezierNode(x)));
        bc.ComputeNobs();
        var beziers = new CBezier[n];

        for (var i = 0; i < bc.Nodes.Count; i += 1)
        {
            // The modulo joins the last node back to the first, closing the circle.
            var j = (i + 1) % bc.Nodes.Count;
            CBezier bezier;
            {
                var v0 = bc.Nodes[i].Location;
                // Knobs[1] is used as a node's outgoing handle and Knobs[0] as the next node's
                // incoming handle.
                var v1 = bc.Nodes[i].Knobs[1];
                var v2 = bc.Nodes[j].Knobs[0];
                var v3 = bc.Nodes[j].Location;
                bezier = new CBezier(v0, v1, v2, v3);
            }
            beziers[i] = bezier;
        }

        return beziers;
    }

}
