/*
 * Converts between the float vector and matrix types of System.Numerics and their double
 * counterparts from Zenretia.Numerics, and compares point pairs as unordered segments. Narrowing
 * to float keeps only single precision.
 */
using System.Numerics;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

public static class Extensions
{
    public static Vector2 ToVector2(this Vector2d vd) => new Vector2((float)vd.X, (float)vd.Y);

    public static Vector2d ToVector2d(this Vector2 vf) => new Vector2d(vf.X, vf.Y);

    public static Matrix3x2 ToMatrix3x2(this Matrix3x2d m) =>
        new Matrix3x2((float)m.M11, (float)m.M12, (float)m.M21, (float)m.M22, (float)m.M31, (float)m.M32);

    public static Matrix3x2d ToMatrix3x2d(this Matrix3x2 m) =>
        new Matrix3x2d(m.M11, m.M12, m.M21, m.M22, m.M31, m.M32);

    /// <summary>
    /// True when the pair equals (v1, v2) in either order within tolerance, so a segment matches
    /// its reverse.
    /// </summary>
    public static bool IsEqual(this (Vector2d, Vector2d) t1, Vector2d v1, Vector2d v2, double tolerance = 0.0001) 
    {
        return t1.Item1.IsEqual(v1, tolerance) && t1.Item2.IsEqual(v2, tolerance) || t1.Item1.IsEqual(v2, tolerance) && t1.Item2.IsEqual(v1, tolerance);
    }

    /// <summary>
    /// Same either-order test, using Vector2d.Match on each endpoint.
    /// </summary>
    public static bool Match(this (Vector2d, Vector2d) t1, Vector2d v1, Vector2d v2, double tolerance = 0.0001) 
    {
        return t1.Item1.Match(v1) && t1.Item2.Match(v2) || t1.Item1.Match(v2) && t1.Item2.Match(v1);
    }
}
