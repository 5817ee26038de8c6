/*
 * Builds open SkiaSharp paths between two points, either a straight line or an arrow-like polyline
 * that bends once near the end. The bend direction and distance come from fixed values set once in
 * the static constructor, and the same values serve every call.
 */
using SkiaSharp;
using Zenretia.Geometrics;

namespace Zenretia.Nest.Painting
{
	public static class SKPathArrowBuilder
	{
		private static readonly float arrowLength = ValueEx.ToCM(.75f);
		private static readonly float arrowAngle =-11.Radians();
		private static readonly float cosAngle;
		private static readonly float sinAngle;
		private static readonly float arrowShift;

		static SKPathArrowBuilder()
		{
			cosAngle=(float)Math.Cos(arrowAngle);
			sinAngle=(float)Math.Sin(arrowAngle);
			arrowShift=arrowLength;
		}

		public static SKPath CreateArrowPath(SKPoint start, SKPoint end)
		{	
			var dx = end.X - start.X;
			var dy =  end.Y - start.Y;
			var length = (float)Math.Sqrt(dx * dx + dy * dy);

			// Normalizing a near-zero vector would divide by almost nothing, so coincident points
			// fall back to a plain line.
			if (length < MkEx.k_Epsilon)
				return CreateLinePath(start, end);

			var nx = dx / length;
			var ny = dy / length;
			// Rotates the unit direction by arrowAngle, then steps arrowShift back from end along
			// that rotated direction to get p2. The path runs start to p2 to end, so its last
			// segment meets end at arrowAngle off the start-to-end line.
			var p1x = nx * cosAngle - ny * sinAngle;
			var p1y = nx * sinAngle + ny * cosAngle;
			var p2x = end.X - p1x * arrowShift;
			var p2y = end.Y - p1y * arrowShift;

			using var builder = new SKPathBuilder();
			builder.MoveTo(start);
			builder.LineTo(p2x, p2y);
			builder.LineTo(end);
			return builder.Detach();
		}

		public static SKPath CreateLinePath(SKPoint start, SKPoint end)
		{
			using var builder = new SKPathBuilder();
			
			builder.MoveTo(start);
			builder.LineTo(end);
			return builder.Detach();
		}
	}
}
