/*
 * Converts Clipper2 integer points and paths into SkiaSharp points and paths by casting each
 * coordinate to float. The SKPath conversions close every polygon, while point arrays repeat the
 * first point only on request.
 */
using Clipper2Lib;
using SkiaSharp;

namespace Zenretia.Nest.Painting
{
	public static class SKClipperExtensions
	{
		public static SKPoint ToSKPoint(this Point64 p64) => new((float)p64.X, (float)p64.Y);

		public static SKPoint[] ToSKPointArray(this Path64 path, bool isClosed = false)
		{
			// Closing applies only with three or more points, so a two-point path stays open even
			// when isClosed is true.
			return isClosed && path.Count > 2? path.Select(x=>x.ToSKPoint()).Append(path[0].ToSKPoint()).ToArray()
				: path.Select(x=>x.ToSKPoint()).ToArray();
		}

		public static SKPath ToSKPath(this Path64 path64)
		{
			var skPoints = path64.Select(x => x.ToSKPoint()).ToArray();

			using var builder = new SKPathBuilder();
			builder.AddPoly(skPoints, true);
			return builder.Detach();
		}

		public static SKPath ToSKPath(this Paths64 paths64)
		{
			using var builder = new SKPathBuilder();
			foreach (var path64 in paths64)
			{
				var skPoints = path64.Select(x => x.ToSKPoint()).ToArray();
				builder.AddPoly(skPoints, true);
			}
			return builder.Detach();
		}
	}
}
