/*
 * Stores a 2x2 double matrix as four public fields, with M11, M12 as the top row, and compares
 * matrices element by element, hashing the same four values so that equal matrices hash alike.
 */
using System;

namespace Zenretia.Numerics;

/// <summary>
/// 2x2 matrix for double-precision transformations.
/// </summary>
public struct Matrix2x2d : IEquatable<Matrix2x2d>
{
    public double M11, M12, M21, M22;

    private static readonly Matrix2x2d _identity = new Matrix2x2d(1, 0, 0, 1);

    public static Matrix2x2d Identity => _identity;

    /// <summary>
    /// Exact comparison, so a value left by rounding, such as M11 = 0.9999999999, is not treated as
    /// identity.
    /// </summary>
    public readonly bool IsIdentity => M11 == 1 && M12 == 0 && M21 == 0 && M22 == 1;

    public Matrix2x2d(double m11, double m12, double m21, double m22)
    {
        M11 = m11; M12 = m12;
        M21 = m21; M22 = m22;
    }

    /// <summary>
    /// Uses double ==, so a matrix holding a NaN element is not equal to itself.
    /// </summary>
    public readonly bool Equals(Matrix2x2d other) =>
        M11 == other.M11 &&
        M12 == other.M12 &&
        M21 == other.M21 &&
        M22 == other.M22;
    public override readonly bool Equals(object? obj) => obj is Matrix2x2d other && Equals(other);
    public static bool operator ==(Matrix2x2d left, Matrix2x2d right) => left.Equals(right);
    public static bool operator !=(Matrix2x2d left, Matrix2x2d right) => !left.Equals(right);
    public override readonly int GetHashCode() => HashCode.Combine(M11, M12, M21, M22);
}
