/*
 * Static 2D geometry helpers on Vector2d and raw coordinates: point-to-segment distance and
 * nearest point, point-in-polygon by ray crossing, the circumcircle centre and the in-circle test.
 * Near-zero checks go through IsEqual with an absolute epsilon, which by default is the double
 * machine epsilon. The methods keep no shared state, so they can be called in any order.
 */
using System;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

public static class Geom2D
{
    private const double RULE_CIRCUM_SQUARE_MIN = 1E-16;
    private const double RULE_CIRCUM_DENOM_MIN = 1E-10;
    private const double TOLERANCE_UV = 1E-07;
    private const double EPS_DISTANCE_SQUARE = 1E-10;
    /// <summary>
    /// Absolute rather than relative comparison against about 2.2e-16, so it only separates values
    /// near zero, not large magnitudes.
    /// </summary>
    public static bool IsEqual(double a, double b) => 
        Geom2D.IsEqual(a, b, 2.220446049250313E-16);

    public static bool IsEqual(double a, double b, double epsilon)
    {
        double num = a - b;
        return (double) -epsilon <= num && num <= (double) epsilon;
    }

    public static double DistancePointLine(Vector2d p, Vector2d A, Vector2d B)
    {
        if (A == B)
            return p.Distance(A);
        // num is the projection parameter of p onto AB, 0 at A and 1 at B; outside that range the
        // nearest point is an endpoint.
        double num = ((p.X - A.X) * (B.X - A.X) + (p.Y - A.Y) * (B.Y - A.Y)) / ((B.X - A.X) * (B.X - A.X) + (B.Y - A.Y) * (B.Y - A.Y));
        if (num <= 0.0)
            return p.Distance(A);
        // Inside the segment the distance is |cross(A - p, B - A)| / |B - A|, written as cross
        // over squared length times length. Example: p = (1, 1), A = (0, 0), B = (2, 0) gives t
        // 0.5, |-2| / 4 = 0.5, times 2 = 1.
        return num >= 1.0 ? p.Distance(B) : Math.Abs(((A.Y - p.Y) * (B.X - A.X) - (A.X - p.X) * (B.Y - A.Y)) / ((B.X - A.X) * (B.X - A.X) + (B.Y - A.Y) * (B.Y - A.Y))) * Math.Sqrt((B.X - A.X) * (B.X - A.X) + (B.Y - A.Y) * (B.Y - A.Y));
    }

    /// <summary>
    /// Even-odd ray test toward smaller x; a point on a vertex or on a horizontal edge counts as
    /// inside. The polygon must hold at least one vertex, since its last vertex seeds the previous
    /// endpoint of the first edge.
    /// </summary>
    public static bool IsPointInPolygon(Vector2d point, Vector2d[] polygon)
    {
        Vector2d vector2d1 = polygon[polygon.Length - 1];
        bool flag = false;
        foreach (var vector2d2 in polygon)
        {
            if (vector2d2.X == point.X && vector2d2.Y == point.Y)
                return true;
            if (vector2d2.Y == vector2d1.Y && point.Y == vector2d1.Y && (vector2d1.X <= point.X && point.X <= vector2d2.X || vector2d2.X <= point.X && point.X <= vector2d1.X))
                return true;
            // An edge toggles the flag when it straddles point.Y half-open, so a vertex shared by
            // two edges is counted once, and when its x at point.Y is at or left of point.X.
            if ((vector2d2.Y < point.Y && vector2d1.Y >= point.Y || vector2d1.Y < point.Y && vector2d2.Y >= point.Y) && vector2d2.X + (point.Y - vector2d2.Y) / (vector2d1.Y - vector2d2.Y) * (vector2d1.X - vector2d2.X) <= point.X)
                flag = !flag;
            vector2d1 = vector2d2;
        }
        return flag;
    }

    /// <summary>
    /// Projects p onto the segment p0 to p1, clamps to the ends and reports the nearest point and
    /// distance; t stays the unclamped projection parameter. Returns false only for a zero-length
    /// segment, with t 0 and p0 as nearest.
    /// </summary>
    public static bool NearestPointLineSegment(
        Vector2d p,
        Vector2d p0,
        Vector2d p1,
        out Vector2d nearest,
        out double t,
        out double distance)
    {
        double a = p1.X - p0.X;
        double b = p1.Y - p0.Y;
        if (a == 0.0 && b == 0.0)
        {
            t = 0.0;
            nearest = p0;
            a = p.X - p0.X;
            b = p.Y - p0.Y;
            distance = Math.Sqrt(a * a + b * b);
            return false;
        }
        else
        {
            // Example: p0 = (0, 0), p1 = (4, 0), p = (6, 3) gives t = 24 / 16 = 1.5, so nearest is
            // p1 and distance is sqrt(4 + 9) = sqrt(13).
            t = (double) ((p.X - p0.X) * a + (p.Y - p0.Y) * b) / ((double) (a * a + b * b));
            switch (t)
            {
                case < 0.0:
                    nearest = new Vector2d(p0.X, p0.Y);
                    a = p.X - p0.X;
                    b = p.Y - p0.Y;
                    break;
                case > 1.0:
                    nearest = new Vector2d(p1.X, p1.Y);
                    a = p.X - p1.X;
                    b = p.Y - p1.Y;
                    break;
                default:
                    nearest = new Vector2d(p0.X + t * a, p0.Y + t * b);
                    a = p.X - nearest.X;
                    b = p.Y - nearest.Y;
                    break;
            }
        }
        distance = Math.Sqrt(a * a + b * b);
        return true;
    }

    /// <summary>
    /// Centre of the circle through three points, solved from the perpendicular bisector equations
    /// taken relative to (x1, y1). Example: (0, 0), (2, 0), (0, 2) gives denominator 8, num6 and
    /// num7 both 4, and centre (1, 1).
    /// </summary>
    public static Vector2d CircumCenter(
        double x1,
        double y1,
        double x2,
        double y2,
        double x3,
        double y3)
    {
        double num1 = x2 - x1;
        double num2 = y2 - y1;
        double num3 = x3 - x1;
        double num4 = y3 - y1;
        double num5 = 2.0 * (num1 * (y3 - y2) - num2 * (x3 - x2));
        // Collinear or coincident points make the denominator zero, so NaN coordinates are
        // returned instead of dividing.
        if (Geom2D.IsEqual(num5, 0.0))
            return new Vector2d(double.NaN, double.NaN);
        double num6 = num1 * (x1 + x2) + num2 * (y1 + y2);
        double num7 = num3 * (x1 + x3) + num4 * (y1 + y3);
        double num8 = (num4 * num6 - num2 * num7) / num5;
        double num9 = (num1 * num7 - num3 * num6) / num5;
        return new Vector2d(num8, num9);
    }

    public static Vector2d CircumCenter(Vector2d p1, Vector2d p2, Vector2d p3) => 
        Geom2D.CircumCenter(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y);

    /// <summary>
    /// In-circle determinant with all points shifted by p: positive means p lies inside the circle
    /// through the three points when they run counter-clockwise, and the sign flips for clockwise
    /// order. A result within machine epsilon of zero, p on the circle, is reported as Collinear.
    /// </summary>
    public static OrientationConst InCircle(
        double x1,
        double y1,
        double x2,
        double y2,
        double x3,
        double y3,
        double px,
        double py)
    {
        double a = x1 - px;
        double num1 = y1 - py;
        double num2 = x2 - px;
        double num3 = y2 - py;
        double num4 = x3 - px;
        double num5 = y3 - py;
        // num6, num7 and num8 are the 2x2 cross terms and num9 to num11 the squared distances to
        // p; num12 expands the 3x3 determinant along its squared-distance column.
        double num6 = a * num3 - num2 * num1;
        double num7 = num2 * num5 - num4 * num3;
        double num8 = num4 * num1 - a * num5;
        double num9 = a * a + num1 * num1;
        double num10 = num2 * num2 + num3 * num3;
        double num11 = num4 * num4 + num5 * num5;
        double num12 = num9 * num7 + num10 * num8 + num11 * num6;
        return Geom2D.IsEqual(num12, 0.0) ? OrientationConst.Collinear : (num12 > 0.0 ? OrientationConst.LeftHandSide : OrientationConst.RightHandSide);
    }

    public static OrientationConst InCircle(Vector2d c1, Vector2d c2, Vector2d c3, Vector2d p) => 
        Geom2D.InCircle(c1.X, c1.Y, c2.X, c2.Y, c3.X, c3.Y, p.X, p.Y);
}

public enum OrientationConst
{
    Collinear,
    LeftHandSide,
    RightHandSide
}
