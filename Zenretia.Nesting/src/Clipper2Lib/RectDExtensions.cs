using System.Runtime.CompilerServices;

namespace Clipper2Lib;

public static class RectDExtensions
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static double MinX(this RectD rectD)
	{
		return rectD.left;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static double MinY(this RectD rectD)
	{
		return rectD.top;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static double MaxX(this RectD rectD)
	{
		return rectD.right;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static double MaxY(this RectD rectD)
	{
		return rectD.bottom;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static PointD Min(this RectD rectD)
	{
		return new PointD(rectD.left, rectD.top);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static PointD Max(this RectD rectD)
	{
		return new PointD(rectD.right, rectD.bottom);
	}

	public static IEnumerable<PointD> Corners(this RectD rect)
	{
		yield return new PointD(rect.left, rect.top);
		yield return new PointD(rect.right, rect.top);
		yield return new PointD(rect.right, rect.bottom);
		yield return new PointD(rect.left, rect.bottom);
	}

	public static RectD Translate(this RectD rectD, PointD pos)
	{
		return rectD.IsEmpty() ? rectD : new RectD(rectD.left + pos.x, rectD.top + pos.y, rectD.right + pos.x, rectD.bottom + pos.y);
	}

	public static RectD Translate(this RectD rect, double dx, double dy)
	{
		return rect.IsEmpty() ? rect : new RectD(rect.left + dx, rect.top + dy, rect.right + dx, rect.bottom + dy);
	}

	public static RectD Union(this RectD @this, RectD rect)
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

		return new RectD(minX, minY, maxX, maxY);
	}

	public static RectD GetRectD(this IEnumerable<RectD> items)
	{
		var result = new RectD(false);

		foreach (var item in items)
		{
			if (!item.IsEmpty())
			{
				result = result.Union(item);
			}
		}

		return result;
	}
}
