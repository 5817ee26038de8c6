using System.Numerics;

namespace Zenretia.Geometrics;

public partial struct BoundsF
	{
	/// <summary>
	/// Create a new bounds by the specified x, y, width and height
	/// </summary>
	public static BoundsF Rect(float x, float y, float width, float height)
		=> new BoundsF(x, y, x + width, y + height);

	/// <summary>
	/// Create a new bounds from a single point
	/// </summary>
	public static BoundsF Point(float x, float y)
		=> new BoundsF(x, y);

	/// <summary>
	/// Create a new bounds from a single point
	/// </summary>
	public static BoundsF Point(Vector2 v)
		=> new BoundsF(v);

	/// <summary>
	/// Create a new bounds from two points
	/// </summary>
	public static BoundsF Points(Vector2 v0, Vector2 v1)
		=> new BoundsF(v0, v1);

	/// <summary>
	/// Create a new bounds that contains all the specified point arguments
	/// </summary>
	public static BoundsF Points(IEnumerable<Vector2> points)
		{
		BoundsF r = BoundsF.Empty;

		foreach (Vector2 p in points)
			r = BoundsF.Union(r, p);

		return r;
		}

	/// <summary>
	/// Create a new bounds that contains all the specified point arguments
	/// </summary>
	public static BoundsF Points(IEnumerable<(float X, float Y)> list)
		{
		BoundsF result = BoundsF.Empty;

		foreach (var p in list)
			result = result.Union(p.X, p.Y);

		return result;
		}

	/// <summary>
	/// Create a new bounds that includes all the bounds supplied.
	/// </summary>
	public static BoundsF GetBounds(IEnumerable<BoundsF> items)
		{
		BoundsF result = BoundsF.Empty;

		foreach (BoundsF p in items)
			result = result.Union(p);

		return result;
		}

	public static BoundsF Line(float x1, float y1, float x2, float y2)
		{
		BoundsF b = BoundsF.Point(x1, y1);
		b = b.Union(x2, y2);
		return b;
		}

	/// <summary>
	/// Create a new bounds that contains a circle, centered on point.
	/// </summary>
	public static BoundsF Circle(float x, float y, float r)
		=> new BoundsF(
			new Vector2(x - r, y - r),
			new Vector2(x + r, y + r));

	/// <summary>
	/// Create a new bounds that contains a circle, centered on point.
	/// </summary>
	public static BoundsF Circle(Vector2 v, float r)
		=> BoundsF.Circle(v.X, v.Y, r);

	public readonly bool IntersectsWith(BoundsF rect)
		{
		if (this.IsEmpty)
			return false;

		if (rect.IsEmpty)
			return false;

		if (this.MaxXValue < rect.MinXValue)
			return false;

		if (this.MinXValue > rect.MaxXValue)
			return false;

		if (this.MaxYValue < rect.MinYValue)
			return false;

		if (this.MinYValue > rect.MaxYValue)
			return false;

		return true;
		}

	/// <summary>
	/// Checks whether bounds "a" already contains the bounds "b".
	/// </summary>
	public static bool TryInclude(BoundsF a, BoundsF b)
		{
		if (a.IsEmpty == false)
			if (b.IsEmpty == false)
				if (a.MaxXValue >= b.MaxXValue)
					if (a.MinXValue <= b.MinXValue)
						if (a.MaxYValue >= b.MaxYValue)
							if (a.MinYValue <= b.MinYValue)
								return true;

		return false;
		}

	/// <summary>Creates the minimum rect containing the bounds and the point.</summary>
	public static BoundsF Union(BoundsF a, Vector2 b)
		=> a.Union(b);
	}
