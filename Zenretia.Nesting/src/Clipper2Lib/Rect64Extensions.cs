using System.Runtime.CompilerServices;
using Zenretia.Geometrics;

namespace Clipper2Lib;

public static class Rect64Extensions
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Int64 MinX(this Rect64 rect64)
	{
		return rect64.left;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Int64 MinY(this Rect64 rect64)
	{
		return rect64.top;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Int64 MaxX(this Rect64 rect64)
	{
		return rect64.right;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Int64 MaxY(this Rect64 rect64)
	{
		return rect64.bottom;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Point64 Min(this Rect64 rect64)
	{
		return new Point64(rect64.left, rect64.top);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Point64 Max(this Rect64 rect64)
	{
		return new Point64(rect64.right, rect64.bottom);
	}

	public static IEnumerable<Point64> Corners(this Rect64 rect64)
	{
		yield return new Point64(rect64.left, rect64.top);
		yield return new Point64(rect64.right, rect64.top);
		yield return new Point64(rect64.right, rect64.bottom);
		yield return new Point64(rect64.left, rect64.bottom);
	}

	public static Rect64 Translate(this Rect64 rect64, Point64 pos64)
	{
		return new Rect64(rect64.left + pos64.X, rect64.top + pos64.Y, rect64.right + pos64.X, rect64.bottom + pos64.Y);
	}

	public static Rect64 Translate(this Rect64 rect, Int64 dx, Int64 dy)
	{
		return new Rect64(rect.left + dx, rect.top + dy, rect.right + dx, rect.bottom + dy);
	}

	public static Rect64 Union(this Rect64 @this, Point64 point)
	{
		if (@this.IsEmpty())
		{
			return new Rect64(point.X, point.Y, point.X, point.Y);
		}

		var minX = Math.Min(@this.left, point.X);
		var maxX = Math.Max(@this.right, point.X);
		var minY = Math.Min(@this.top, point.Y);
		var maxY = Math.Max(@this.bottom, point.Y);

		return new Rect64(minX, minY, maxX, maxY);
	}

	public static Rect64 Union(this Rect64 @this, Rect64 rect)
	{
		if (@this.IsEmpty())
		{
			return rect;
		}

		if (rect.IsEmpty())
		{
			return @this;
		}

		var minX = Math.Min(@this.left, rect.left);
		var minY = Math.Min(@this.top, rect.top);
		var maxX = Math.Max(@this.right, rect.right);
		var maxY = Math.Max(@this.bottom, rect.bottom);

		return new Rect64(minX, minY, maxX, maxY);
	}

	public static Rect64 GetRect64(this IEnumerable<Rect64> items)
	{
		var result = new Rect64(false);

		foreach (var item in items)
		{
			if (!item.IsEmpty())
			{
				result = result.Union(item);
			}
		}

		return result;
	}

    public static Rect64 Intersect(Rect64 a, Rect64 b)
    {
	    return new Rect64(Math.Max(a.left, b.left), Math.Max(a.top, b.top), Math.Min(a.right, b.right), Math.Min(a.bottom, b.bottom));
    }

    public static Rect64 Inflate(this Rect64 bounds, Int64 thickness)
    {
	    return bounds.IsEmpty() ? bounds : new Rect64(bounds.left - thickness, bounds.top - thickness, bounds.right + thickness, bounds.bottom + thickness);
    }

    public static BoundsD ToBoundsD(this Rect64 rect64)
    {
	    return rect64.IsEmpty() ? BoundsD.Empty : new BoundsD((double)rect64.left, (double)rect64.top, (double)rect64.right, (double)rect64.bottom);
    }
}
