using NetTopologySuite.Geometries;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

partial class GeometryTransformationExtensions
{
    /// <summary>
    /// Applies the specified 2D affine transformation matrix to all coordinates in the given geometry.
    /// </summary>
    /// <param name="source">The geometry object to be transformed. Cannot be null.</param>
    /// <param name="matrix">The Matrix3x2d representing the affine transformation to apply to the geometry's coordinates.</param>
    /// <returns>A new geometry of the same type as the input, with all coordinates transformed by the specified matrix.</returns>
    public static Geometry Transform(this Geometry source, Matrix3x2d matrix)
    {
        return matrix.ToAffineTransformation().Transform(source);
    }

    /// <summary>
    /// Returns a new LineString with all vertex coordinates transformed according to the specified transformation matrix.
    /// </summary>
    /// <param name="source">The source LineString to be transformed. Cannot be null.</param>
    /// <param name="matrix">The transformation matrix to apply to each coordinate of the LineString.</param>
    /// <returns>A new LineString instance with its coordinates transformed by the specified matrix.</returns>
    public static LineString Transform(this LineString source, Matrix3x2d matrix)
    {
        return (LineString)matrix.ToAffineTransformation().Transform(source);
    }
}
