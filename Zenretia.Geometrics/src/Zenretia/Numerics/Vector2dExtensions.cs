using System;
using System.Collections.Generic;
using SkiaSharp;
using Zenretia.Geometrics;

namespace Zenretia.Numerics;

/// <summary>
/// The other names that callers use for the operations of <see cref="Vector2Extensions"/>,
/// and the SkiaSharp forms of <see cref="Vector2d"/> and <see cref="Matrix3x2d"/>.
/// </summary>
public static class Vector2dExtensions {
    /// <summary>
    /// 직선 위의 점이 선분(start, end) 구간 안에 있는지 허용 오차 내에서 확인합니다.
    /// </summary>
    public static bool IsInsideLine(this Vector2d v, Vector2d start, Vector2d end, double tolerance = 0.0001) =>
        v.Distance(start) + v.Distance(end) <= start.Distance(end) + tolerance;

    public static bool IsNear(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool isNear(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool Near(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool NearBy(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool IsNearly(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool IsNearlyEquals(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool EpsilonEquals(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool AreEqual(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool IsClose(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool IsCloseTo(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool EqualsDedge(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool CheckIsSame(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool Match(this Vector2d v0, Vector2d v1, double tolerance = 0.0001) => v0.IsEqual(v1, tolerance);
    public static bool IsValidEqual(this Vector2d v0, Vector2d v1) => v0.IsEqual(v1);
    public static bool IsEquals(this Vector2d v0, Vector2d v1) => v0.IsEqual(v1);
    public static bool EqualsTo(this Vector2d v0, Vector2d v1) => v0.IsEqual(v1);

    public static bool IsNear(this Vector2d v0, List<Vector2d> vectors, double tolerance = 0.0001) => v0.IsContain(vectors, tolerance);
    public static bool NearBy(this Vector2d v0, List<Vector2d> vectors, double tolerance = 0.0001) => v0.IsContain(vectors, tolerance);
    public static bool EpsilonEquals(this Vector2d v0, List<Vector2d> vectors, double tolerance = 0.0001) => v0.IsContain(vectors, tolerance);
    public static bool IsNearAny(this Vector2d v0, List<Vector2d> vectors, double tolerance = 0.0001) => v0.IsContain(vectors, tolerance);
    public static bool IsContainedIn(this Vector2d v0, List<Vector2d> vectors, double tolerance = 0.0001) => v0.IsContain(vectors, tolerance);

    /// <summary>
    /// 0 when the list already holds the vector (within the default tolerance), otherwise -1.
    /// </summary>
    public static int Cmp(this Vector2d v0, List<Vector2d> vectors) => v0.IsContain(vectors) ? 0 : -1;

    public static bool Between(this Vector2d v, Vector2d start, Vector2d end) => v.IsInsideLine(start, end);
    public static bool IsBetween(this Vector2d v, Vector2d start, Vector2d end) => v.IsInsideLine(start, end);
    public static bool IsOnSegment(this Vector2d v, Vector2d start, Vector2d end) => v.IsInsideLine(start, end);
    public static bool IsWithinRange(this Vector2d v, Vector2d start, Vector2d end) => v.IsInsideLine(start, end);

    public static bool IsOnCircle(this Vector2d v, Vector2d center, double radius, double tolerance = 0.0001) => v.IsNearest(center, radius, tolerance);
    public static IEnumerable<Vector2d> DividedLine(this Vector2d start, Vector2d end, int n) => (start, end).DividePoints(n);

    public static Vector2d GetProjection(this Vector2d v, Vector2d start, Vector2d end) => v.Perpendicular(start, end);
    public static Vector2d PerpendicularTo(this Vector2d v, Vector2d start, Vector2d end) => v.Perpendicular(start, end);
    public static Vector2d PointOnLine(this Vector2d v, Vector2d start, Vector2d end) => v.Perpendicular(start, end);
    public static Vector2d Project(this Vector2d v, Vector2d start, Vector2d end) => v.Perpendicular(start, end);
    public static double DistanceToLine(this Vector2d v, Vector2d start, Vector2d end) => v.PerpendicularDistance(start, end);
    public static double DistanceTo(this Vector2d v0, Vector2d v1) => v0.Distance(v1);

    public static Vector2d GetNormal(this Vector2d v, bool ccw = true) => v.Normal(ccw);
    public static Vector2d RVector(this Vector2d v, bool ccw = true) => v.Normal(ccw);
    public static Vector2d Tangent(this Vector2d v, bool ccw = true) => v.Normal(ccw);
    public static Vector2d Perpendicular(this Vector2d v, bool ccw) => v.Normal(ccw);

    public static double DotProduct(this Vector2d v0, Vector2d v1) => v0.Dot(v1);
    public static Vector2d Opposite(this Vector2d v) => v.Reverse();
    public static Vector2d difference(this Vector2d v0, Vector2d v1) => v0 - v1;
    public static Vector2d SubtractSafe(this Vector2d v0, Vector2d v1) => v0 - v1;
    public static Vector2d Scale(this Vector2d v0, Vector2d v1) => v0 * v1;
    public static Vector2d Rotated(this Vector2d v, double angle) => v.Rotate(angle);
    public static Vector2d Advance(this Vector2d v0, Vector2d offset, double angle) => v0.Rotate(offset, angle);
    public static Vector2d Snap(this Vector2d v, int n) => v.Round(n);
    public static bool isNaN(this Vector2d v) => v.IsNaN();

    /// <summary>
    /// Sign of the dot product: -1 when the two directions point away from each other.
    /// </summary>
    public static int CompareLeftDown(this Vector2d v0, Vector2d v1) => double.Sign(v0.Dot(v1));

    public static double ToAngle(this Vector2d v) => v.Angle();
    public static double Atan2(this Vector2d v) => v.Angle();
    public static double VectorAngle(this Vector2d v) => v.Angle();

    /// <summary>
    /// 원점 기준으로 v0에서 v1까지의 부호 있는 각도(라디안)를 구합니다.
    /// </summary>
    public static double Angle(this Vector2d v0, Vector2d v1) => Vector2d.Zero.Angle(v0, v1);

    extension(Vector2d v) {
        public double Radian => v.Angle();
        public BoundsD BoundsD => new(v);
    }

    public static BoundsD GetBounds(this Vector2d v) => new(v);

    public static SKPoint ToSKPoint(this Vector2d v) => new((float)v.X, (float)v.Y);
    public static SKPoint AsSKPoint(this Vector2d v) => v.ToSKPoint();

    public static SKMatrix ToSKMatrix(this Matrix3x2d m) =>
        new((float)m.M11, (float)m.M21, (float)m.M31, (float)m.M12, (float)m.M22, (float)m.M32, 0, 0, 1);
    public static SKMatrix AsSKMatrix(this Matrix3x2d m) => m.ToSKMatrix();

    /// <summary>
    /// This transform followed by a translation.
    /// </summary>
    public static Matrix3x2d Translate(this Matrix3x2d m, double x, double y) => m * Matrix3x2d.CreateTranslation(x, y);
}

/// <summary>
/// The static forms that callers use on <see cref="Vector2d"/> for operations of <see cref="Vector2Extensions"/>.
/// </summary>
public static class Vector2dStaticExtensions {
    extension(Vector2d) {
        public static Vector2d Rotate(Vector2d center, Vector2d v, double angle) => center.Rotate(v, angle);
        public static Vector2d RotateAround(Vector2d center, Vector2d v, double angle) => center.Rotate(v, angle);
        public static double Angle(Vector2d center, Vector2d v0, Vector2d v1) => center.Angle(v0, v1);

        /// <summary>
        /// The signed angle (radians) from b to c, both measured against the axis a.
        /// </summary>
        public static double AngleABC(Vector2d a, Vector2d b, Vector2d c) => a.Angle(c) - a.Angle(b);

        /// <summary>
        /// The signed angle from v0 to v1 in degrees.
        /// </summary>
        public static double GetAngle(Vector2d v0, Vector2d v1) => v0.Angle(v1).ToDegree();

        public static Vector2d Mirror(Vector2d v, Vector2d v0, Vector2d v1) => v.Mirror(v0, v1);
        public static Vector2d FromAxisPoint(Vector2d v, Vector2d start, Vector2d end) => v.Perpendicular(start, end);
        public static Vector2d FromAngleRad(Vector2d center, double radius, double angle) => center.Rotate(radius, angle);
        public static Vector2d CreateCircle(double radius, double angle) => Vector2d.Zero.Rotate(radius, angle);
        public static Vector2d ToPeep(Vector2d v, bool ccw) => v.Normal(ccw);
        public static bool IsNear(Vector2d v0, Vector2d v1, double tolerance) => v0.IsEqual(v1, tolerance);

        public static Vector2d? SegmentIntersection(Vector2d start1, Vector2d end1, Vector2d start2, Vector2d end2) =>
            (start1, end1).GetIntersection(start2, end2, true);
    }
}
