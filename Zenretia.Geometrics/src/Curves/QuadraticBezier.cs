using Zenretia.Numerics;

namespace Zenretia.Geometrics.Curves;

/// <summary>
/// Quadratic bezier curve.
/// </summary>
public static class QuadraticBezier
{
	/// <summary>
	/// Splits a quadratic bezier curve into two new curves at the specified location.
	/// </summary>
	/// <returns>The two new curves, having overlapping end/start points at the location together yielding the same
	/// shape as the original curve.</returns>
	public static Vector2d[] Split(Vector2d p0, Vector2d p1, Vector2d p2, double t)
	{
		var p01 = Vector2d.Lerp( p0, p1, t );
		var p12 = Vector2d.Lerp( p1, p2, t );
		var p012 = Vector2d.Lerp( p01, p12, t );

		return new[]
		{
			p0,
			p01,
			p012,
			p12,
			p2
		};
	}

	/// <summary>
	/// Converts a quadratic bezier curve into the cubic bezier curve of the same shape.
	/// </summary>
	public static Vector2d[] ConvertToCubic(Vector2d q0, Vector2d q1, Vector2d q2)
	{
		var p0 = q0;
		var p1 = q0 + 2.0 / 3.0 * (q1 - q0);
		var p2 = q2 + 2.0 / 3.0 * (q1 - q2);
		var p3 = q2;
		return new Vector2d[]
		{
			p0,
			p1,
			p2,
			p3
		};
	}
}
