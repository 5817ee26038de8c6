/*
 * Extension helpers that find the matrix carrying one 3x3 matrix to another, and apply a 3x3
 * matrix to a 2D point in homogeneous form.
 */
namespace Zenretia.Numerics;

public static class Matrix3x3Extensions
{
    public static Matrix3x3d? GetAffineTransform(this Matrix3x3d prev, Matrix3x3d next)
    {
        // If prev cannot be inverted, there is no transform to return, so the result is null.
        if (!Matrix3x3d.Invert(prev, out var itransform))
            return null;
        return next * itransform;
    }

    public static Matrix3x3d? MapTo(this Matrix3x3d prev, Matrix3x3d next) => prev.GetAffineTransform(next);
    public static Matrix3x3d? TransformTo(this Matrix3x3d prev, Matrix3x3d next) => prev.GetAffineTransform(next);
    public static Vector2d Apply(this Matrix3x3d transform, Vector2d position) => transform.GetAffinePosition(position);

    public static Vector2d GetAffinePosition(this Matrix3x3d transform, Vector2d position)
    {
        // The point is stored as (X, Y, 1) in the first column, and the other columns are zero.
        var p = new Matrix3x3d(
            position.X, 0, 0,
            position.Y, 0, 0,
            1, 0, 0
        );
        var t = transform * p;
        // Only the top two entries of the product's first column are read back as the mapped
        // point.
        return new Vector2d(t.M11, t.M21);
    }
}
