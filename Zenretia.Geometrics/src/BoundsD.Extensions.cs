using SkiaSharp;
using Zenretia.Numerics;

namespace Zenretia.Geometrics;

public static class BoundsDExtensions
{
	public static BoundsD GetBounds(this IEnumerable<Vector2d> points)
		{
		BoundsD b = BoundsD.Empty;
		foreach (Vector2d p in points)
			b = BoundsD.Union(b, p);

		return b;
		}

	public static BoundsD GetBounds(this IEnumerable<BoundsD> items)
		{
		BoundsD result = BoundsD.Empty;
		foreach (BoundsD bounds in items)
			result = BoundsD.Union(result, bounds);

		return result;
		}

	public static SKRect ToSKRect(this BoundsD bounds) => BoundsD.ToSKRect(bounds);

	public static SKRect AsSKRect(this BoundsD bounds) => BoundsD.ToSKRect(bounds);

	public static BoundsD ToBoundsD(this BoundsI bounds)
		=> new
			(
			bounds.MinX,
			bounds.MinY,
			bounds.MaxX,
			bounds.MaxY
			);
	}
