using System.Windows.Media;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace System.Windows;

public static class Extensions
{
    public static Vector2d ToVector2d(this Vector vector)
    {
        return new Vector2d(vector.X, vector.Y);
    }

    public static bool IsNaN(this Size size) => double.IsNaN(size.Width) || double.IsNaN(size.Height);

    public static Vector2d ToSizeD(this Size size)
    {
        if (size.IsNaN() == true)
        {
            return Vector2d.Invalid;
        }

        return new Vector2d(size.Width, size.Height);
    }

    public static Matrix3x2d ToMatrix3x2d(this Matrix m)
    {
        return new Matrix3x2d(
            m.M11, m.M12,
            m.M21, m.M22,
            m.OffsetX, m.OffsetY);
    }

    public static Size Half(this Size size)
    {
        return new Size((size.Width) * 0.5, (size.Height) * 0.5);
    }

    public static Point Center(this Size size)
    {
        return new Point((size.Width) * 0.5, (size.Height) * 0.5);
    }

    public static Point Center(this Rect rect)
    {
        return new Point((rect.Left + rect.Right) * 0.5, (rect.Top + rect.Bottom) * 0.5);
    }

    public static Rect Meet(this Rect outer, Size inner)
    {
        var destRatio = outer.Width / inner.Width;
        var outerCenter = outer.Center();

        if (destRatio < ((double)outer.Height / (double)inner.Height))
        {
            var ratio = (double)outer.Width / inner.Width;

            return new Rect(
                    outer.Left,
                    outerCenter.Y - (ratio * inner.Height) * 0.5,
                    outer.Width,
                    ratio * inner.Height);
        }
        else
        {
            var ratio = (double)outer.Height / inner.Height;

            return new Rect(
                    outerCenter.X - (ratio * inner.Width) * 0.5,
                    outer.Top,
                    ratio * inner.Width,
                    outer.Height);
        }
    }
}
