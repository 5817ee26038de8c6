using System;
using System.Globalization;

namespace Zenretia.Numerics;

/// <summary>
/// 2D vector (or point) for double-precision geometry.
/// </summary>
public struct Vector2d : IEquatable<Vector2d>
{
    public double X, Y;

    public static Vector2d Zero => new(0, 0);
    public static Vector2d One => new(1, 1);
    public static Vector2d UnitX => new(1, 0);
    public static Vector2d UnitY => new(0, 1);
    public static Vector2d XAxisVector2d => UnitX;
    public static Vector2d YAxisVector2d => UnitY;
    public static Vector2d PositiveInfinity => new(double.PositiveInfinity, double.PositiveInfinity);
    public static Vector2d Invalid => new(double.NaN, double.NaN);
    public static Vector2d Empty => Zero;

    public Vector2d(double x, double y)
    {
        X = x; Y = y;
    }

    public Vector2d(Vector2d v) : this(v.X, v.Y) { }

    public readonly double Length => Math.Sqrt(LengthSquared());
    public readonly double Norm2 => Length;
    public readonly double Magnitude() => Length;
    public readonly double GetLength() => Length;
    public readonly double GetMagnitude() => Length;
    public readonly double ToLength() => Length;
    public readonly double Norm() => Length;
    public readonly double LengthSquared() => X * X + Y * Y;
    public readonly double SquareLength() => LengthSquared();
    public readonly double SQNorm2 => LengthSquared();
    public readonly double MagnitudeSquared => LengthSquared();
    public readonly bool IsFinite => double.IsFinite(X) && double.IsFinite(Y);
    public readonly bool IsValid() => IsFinite;

    public readonly Vector2d Normalize() => Normalize(this);
    public readonly Vector2d Normalized() => Normalize(this);
    public readonly Vector2d GetNormalize() => Normalize(this);
    public readonly Vector2d unitVector => Normalize(this);
    public readonly Vector2d NormalizeX(double length) => Normalize(this) * length;
    public readonly Vector2d Transform(Matrix3x2d matrix) => Transform(this, matrix);
    public readonly double DistanceSquared(Vector2d v) => DistanceSquared(this, v);

    /// <summary>
    /// Equal within <paramref name="tolerance"/> of distance.
    /// </summary>
    public readonly bool Equals(Vector2d other, double tolerance) => (other - this).Length <= tolerance;

    public static double Distance(Vector2d v0, Vector2d v1) => (v1 - v0).Length;
    public static double DistanceSquared(Vector2d v0, Vector2d v1) => (v1 - v0).LengthSquared();
    public static double Range(Vector2d v0, Vector2d v1) => Distance(v0, v1);
    public static double Dot(Vector2d v0, Vector2d v1) => v0.X * v1.X + v0.Y * v1.Y;
    public static double Cross(Vector2d v0, Vector2d v1) => v0.X * v1.Y - v0.Y * v1.X;
    public static double CrossProduct(Vector2d v0, Vector2d v1) => Cross(v0, v1);
    public static Vector2d Normalize(Vector2d v) => v / v.Length;
    public static Vector2d Subtract(Vector2d v0, Vector2d v1) => v0 - v1;
    public static Vector2d Lerp(Vector2d v0, Vector2d v1, double t) => v0 + (v1 - v0) * t;

    /// <summary>
    /// Transforms a point by an affine matrix (row vector times matrix, translation included).
    /// </summary>
    public static Vector2d Transform(Vector2d v, Matrix3x2d m) =>
        new(v.X * m.M11 + v.Y * m.M21 + m.M31, v.X * m.M12 + v.Y * m.M22 + m.M32);

    public static Vector2d operator +(Vector2d v0, Vector2d v1) => new(v0.X + v1.X, v0.Y + v1.Y);
    public static Vector2d operator -(Vector2d v0, Vector2d v1) => new(v0.X - v1.X, v0.Y - v1.Y);
    public static Vector2d operator -(Vector2d v) => new(-v.X, -v.Y);
    public static Vector2d operator *(Vector2d v, double d) => new(v.X * d, v.Y * d);
    public static Vector2d operator *(double d, Vector2d v) => new(v.X * d, v.Y * d);
    public static Vector2d operator *(Vector2d v, Matrix3x2d m) => Transform(v, m);
    public static Vector2d operator *(Vector2d v0, Vector2d v1) => new(v0.X * v1.X, v0.Y * v1.Y);
    public static Vector2d operator /(Vector2d v, double d) => new(v.X / d, v.Y / d);
    public static Vector2d operator /(Vector2d v0, Vector2d v1) => new(v0.X / v1.X, v0.Y / v1.Y);
    public static Vector2d operator +(Vector2d v, double d) => new(v.X + d, v.Y + d);
    public static Vector2d operator -(Vector2d v, double d) => new(v.X - d, v.Y - d);

    public readonly bool Equals(Vector2d other) => X == other.X && Y == other.Y;
    public override readonly bool Equals(object? obj) => obj is Vector2d other && Equals(other);
    public static bool operator ==(Vector2d left, Vector2d right) => left.Equals(right);
    public static bool operator !=(Vector2d left, Vector2d right) => !left.Equals(right);
    public override readonly int GetHashCode() => HashCode.Combine(X, Y);
    public override readonly string ToString() => string.Format(CultureInfo.InvariantCulture, "<{0}, {1}>", X, Y);
}
