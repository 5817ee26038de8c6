using System.Windows;
using System.Windows.Media;
using Zenretia.Numerics;

namespace System.Windows;

public static class WindowsNumericsExtensions
{
    public static Vector2d ToVector2d(this Point @this)
    {
        return new Vector2d(@this.X, @this.Y);
    }

    public static Point ToPoint(this Vector2d vector)
    {
        return new Point(vector.X, vector.Y);
    }

    public static Matrix ToMatrix(this Matrix3x2d m)
    {
        return new Matrix(
            m.M11, m.M12,
            m.M21, m.M22,
            m.M31, m.M32);
    }

    public static Vector2d ToVector2d(this Size size)
    {
        return new Vector2d(size.Width, size.Height);
    }
}
