using System;

namespace Zenretia.Numerics;

/// <summary>
/// 3x3 matrix for double-precision transformations. Points are taken as columns (x, y, 1).
/// </summary>
public struct Matrix3x3d : IEquatable<Matrix3x3d>
{
    public double M11, M12, M13, M21, M22, M23, M31, M32, M33;

    public Matrix3x3d(
        double m11, double m12, double m13,
        double m21, double m22, double m23,
        double m31, double m32, double m33)
    {
        M11 = m11; M12 = m12; M13 = m13;
        M21 = m21; M22 = m22; M23 = m23;
        M31 = m31; M32 = m32; M33 = m33;
    }

    /// <summary>
    /// The matrix whose columns are the three points in homogeneous form (x, y, 1).
    /// </summary>
    public Matrix3x3d(Vector2d p0, Vector2d p1, Vector2d p2)
        : this(p0.X, p1.X, p2.X, p0.Y, p1.Y, p2.Y, 1, 1, 1)
    {
    }

    public readonly double GetDeterminant() =>
        M11 * (M22 * M33 - M23 * M32) -
        M12 * (M21 * M33 - M23 * M31) +
        M13 * (M21 * M32 - M22 * M31);

    public static Matrix3x3d operator *(Matrix3x3d a, Matrix3x3d b) => new(
        a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31,
        a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32,
        a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33,
        a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31,
        a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32,
        a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33,
        a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31,
        a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32,
        a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33);

    public readonly bool Invert(out Matrix3x3d result) => Invert(this, out result);

    public static bool Invert(Matrix3x3d m, out Matrix3x3d result)
    {
        var det = m.GetDeterminant();
        if (Math.Abs(det) < double.Epsilon)
        {
            result = default;
            return false;
        }

        var inv = 1.0 / det;
        result = new Matrix3x3d(
            (m.M22 * m.M33 - m.M23 * m.M32) * inv,
            (m.M13 * m.M32 - m.M12 * m.M33) * inv,
            (m.M12 * m.M23 - m.M13 * m.M22) * inv,
            (m.M23 * m.M31 - m.M21 * m.M33) * inv,
            (m.M11 * m.M33 - m.M13 * m.M31) * inv,
            (m.M13 * m.M21 - m.M11 * m.M23) * inv,
            (m.M21 * m.M32 - m.M22 * m.M31) * inv,
            (m.M12 * m.M31 - m.M11 * m.M32) * inv,
            (m.M11 * m.M22 - m.M12 * m.M21) * inv);
        return true;
    }

    public readonly bool Equals(Matrix3x3d other) =>
        M11 == other.M11 && M12 == other.M12 && M13 == other.M13 &&
        M21 == other.M21 && M22 == other.M22 && M23 == other.M23 &&
        M31 == other.M31 && M32 == other.M32 && M33 == other.M33;
    public override readonly bool Equals(object? obj) => obj is Matrix3x3d other && Equals(other);
    public static bool operator ==(Matrix3x3d left, Matrix3x3d right) => left.Equals(right);
    public static bool operator !=(Matrix3x3d left, Matrix3x3d right) => !left.Equals(right);
    public override readonly int GetHashCode() =>
        HashCode.Combine(HashCode.Combine(M11, M12, M13, M21, M22, M23), M31, M32, M33);
}
