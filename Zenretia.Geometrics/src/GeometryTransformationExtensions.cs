using NetTopologySuite.Geometries.Utilities;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

/// <summary>
/// Provides extension methods for applying geometric transformations.
/// </summary>
public static partial class GeometryTransformationExtensions
{
    /// <summary>
    /// Converts the specified matrix to an AffineTransformation object.
    /// </summary>
    /// <param name="matrix">The matrix to convert to an affine transformation.</param>
    /// <returns>An AffineTransformation instance initialized with the values from the specified matrix.</returns>
    public static AffineTransformation ToAffineTransformation(this Matrix3x2d matrix)
    {
        return new AffineTransformation(
            matrix.M11, matrix.M21, matrix.M31,
            matrix.M12, matrix.M22, matrix.M32);
    }
}
