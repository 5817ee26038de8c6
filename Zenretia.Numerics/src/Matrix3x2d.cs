using System;

namespace Zenretia.Numerics;

/// <summary>
/// 3x2 affine matrix for double-precision 2D transformations (row vectors, as System.Numerics.Matrix3x2):
/// a point p maps to (p.X * M11 + p.Y * M21 + M31, p.X * M12 + p.Y * M22 + M32), and A * B applies A first.
/// </summary>
public struct Matrix3x2d : IEquatable<Matrix3x2d>
{
    public double M11, M12, M21, M22, M31, M32;

    private static readonly Matrix3x2d _identity = new Matrix3x2d(1, 0, 0, 1, 0, 0);

    public static Matrix3x2d Identity => _identity;

    public Matrix3x2d(double m11, double m12, double m21, double m22, double m31, double m32)
    {
        M11 = m11; M12 = m12;
        M21 = m21; M22 = m22;
        M31 = m31; M32 = m32;
    }

    public readonly double GetDeterminant() => M11 * M22 - M21 * M12;

    public static Matrix3x2d CreateTranslation(double x, double y) => new(1, 0, 0, 1, x, y);
    public static Matrix3x2d CreateTranslation(Vector2d position) => CreateTranslation(position.X, position.Y);

    public static Matrix3x2d Translate(double x, double y) => CreateTranslation(x, y);
    public static Matrix3x2d FromTranslation(double x, double y) => CreateTranslation(x, y);

    public static Matrix3x2d CreateScale(double x, double y) => new(x, 0, 0, y, 0, 0);
    public static Matrix3x2d ScaleFactor(double x, double y) => CreateScale(x, y);
    public static Matrix3x2d FromScale(double x, double y) => CreateScale(x, y);
    public static Matrix3x2d CreateScale(double x, double y, Vector2d center) =>
        new(x, 0, 0, y, center.X * (1 - x), center.Y * (1 - y));

    /// <summary>
    /// Counter-clockwise rotation by <paramref name="radians"/> about the origin.
    /// </summary>
    public static Matrix3x2d CreateRotation(double radians)
    {
        var c = Math.Cos(radians);
        var s = Math.Sin(radians);
        return new(c, s, -s, c, 0, 0);
    }

    public static Matrix3x2d RotateDeg(double degrees) => CreateRotation(degrees * Math.PI / 180.0);

    /// <summary>
    /// Counter-clockwise rotation by <paramref name="radians"/> about <paramref name="center"/>.
    /// </summary>
    public static Matrix3x2d CreateRotation(double radians, Vector2d center)
    {
        var m = CreateRotation(radians);
        m.M31 = center.X * (1 - m.M11) + center.Y * m.M12;
        m.M32 = center.Y * (1 - m.M11) - center.X * m.M12;
        return m;
    }

    public static Matrix3x2d Multiply(Matrix3x2d a, Matrix3x2d b) => new(
        a.M11 * b.M11 + a.M12 * b.M21,
        a.M11 * b.M12 + a.M12 * b.M22,
        a.M21 * b.M11 + a.M22 * b.M21,
        a.M21 * b.M12 + a.M22 * b.M22,
        a.M31 * b.M11 + a.M32 * b.M21 + b.M31,
        a.M31 * b.M12 + a.M32 * b.M22 + b.M32);

    /// <summary>
    /// This transform followed by <paramref name="next"/>.
    /// </summary>
    public readonly Matrix3x2d Multiply(Matrix3x2d next) => Multiply(this, next);
    public readonly Matrix3x2d Then(Matrix3x2d next) => Multiply(this, next);
    public readonly Matrix3x2d Rotate(double radians) => Multiply(this, CreateRotation(radians));

    public readonly Vector2d Transform(Vector2d point) => Vector2d.Transform(point, this);

    /// <summary>
    /// The rotation, in degrees, that <paramref name="m"/> gives the x axis.
    /// </summary>
    public readonly double GetRotationAngle(Matrix3x2d m) => Math.Atan2(m.M12, m.M11) * 180.0 / Math.PI;

    public static Matrix3x2d operator *(Matrix3x2d a, Matrix3x2d b) => Multiply(a, b);

    public static bool Invert(Matrix3x2d matrix, out Matrix3x2d result)
    {
        var det = matrix.GetDeterminant();
        if (Math.Abs(det) < double.Epsilon)
        {
            result = new Matrix3x2d(double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN);
            return false;
        }

        var inv = 1.0 / det;
        result = new Matrix3x2d(
            matrix.M22 * inv, -matrix.M12 * inv,
            -matrix.M21 * inv, matrix.M11 * inv,
            (matrix.M21 * matrix.M32 - matrix.M31 * matrix.M22) * inv,
            (matrix.M31 * matrix.M12 - matrix.M11 * matrix.M32) * inv);
        return true;
    }

    public readonly bool Equals(Matrix3x2d other) =>
        M11 == other.M11 && M12 == other.M12 &&
        M21 == other.M21 && M22 == other.M22 &&
        M31 == other.M31 && M32 == other.M32;
    public override readonly bool Equals(object? obj) => obj is Matrix3x2d other && Equals(other);
    public static bool operator ==(Matrix3x2d left, Matrix3x2d right) => left.Equals(right);
    public static bool operator !=(Matrix3x2d left, Matrix3x2d right) => !left.Equals(right);
    public override readonly int GetHashCode() => HashCode.Combine(M11, M12, M21, M22, M31, M32);
}
