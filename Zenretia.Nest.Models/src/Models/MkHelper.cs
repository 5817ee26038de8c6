using Clipper2Lib;
using NetTopologySuite.Geometries;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models
{
	public static class MkHelper
	{
		public static double LengthSquared(Point64 a, Point64 b) => (b - a).LengthSquared();

		public static double Length(Point64 a, Point64 b) => Math.Sqrt(LengthSquared(a, b));

		public static double LengthSquared(this Point64 p) => p.X * p.X + p.Y * p.Y;

		public static double Length(this Point64 p) => Math.Sqrt(p.LengthSquared());

		public static Point64 ToPoint64(this Vector2d point) => new Point64((long)point.X, (long)point.Y);

		public static Vector2d ToVector2d(this Point64 point64) => new Vector2d((double)point64.X, (double)point64.Y);

		public static Geometry ToGeometry(this Path64 path64)
		{
			return new LineString(path64.Select(pp => new Coordinate((double)pp.X, (double)pp.Y)).ToArray());
		}
	}
}
