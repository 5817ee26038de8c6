using Clipper2Lib;
using Zenretia.Geometrics;
using Zenretia.Nesting;
using Zenretia.Numerics;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Nesting
{
	public partial class NestSlider
	{
		private readonly NestCache _core;

		private readonly double _maxSlideLength;
		private readonly long _maxSlideLength64;


		public NestCache Cache => _core;

		public double MaxSlideLength => _maxSlideLength;
		public long MaxSlideLength64 => _maxSlideLength64;


		public NestSlider(NestCache cache)
		{
			ArgumentNullException.ThrowIfNull(cache, nameof(cache));

			this._maxSlideLength = 40.0;
			this._core = cache;
			this._maxSlideLength64 = ((double)this.MaxSlideLength).UnitToFromUnit64();
		}

		public bool SlideDirection(
			MkMarker marker,
			MkPart subject,
			Vector2d move, double maxLimitRight)
		{

			if (marker == null)
				throw new ArgumentNullException(nameof(marker));

			if (subject == null)
				throw new ArgumentNullException(nameof(subject));

			if (move.X.IsApproximatelyEqual(0.0) && move.Y.IsApproximatelyEqual(0.0)) // (0,0)
				throw new ArgumentException("Zero vector", nameof(move));


			Point64 move64 = move.ToPoint64();


			Point64 start = subject.Min;

			NestShape subject64 = subject.PlaceShape64;

			var others = marker.Places.Where(_ => !ReferenceEquals(_, subject))
							   .Select(_ => _.GetPlaceKey())
							   .ToList();
			Paths64? inflated = _core.CalculatePositions(
										marker.ID,
										others, subject.GetPlaceShapeKey());


			if (inflated is null || inflated.Count == 0) { return false; }

			Point64 clipDir = new(move64.Y, -move64.X);

			var box = new
			{
				Start = start,
				Start1 = start + clipDir
			};

			// inflated 경로에서 subject 기준으로 가장 가까운 꼭짓점을 선택한다.
			Point64? hit = inflated
				.SelectMany(path => path)
				.Where(point => point != box.Start)
				.Where(point => IsLeftOfEdge(box.Start, box.Start1, point))
				.Select(point => (Point64?)point)
				.MinBy(point => (point!.Value - box.Start).Length());

			if (hit != null)
			{
				var maxLimit = maxLimitRight.UnitToFromUnit64();
				var move2 = ProjectOutside(box.Start, hit.Value, MaxSlideLength64);
				if (move2.X + subject64.GetWidth() > maxLimit)
				{
					move2 = new Point64(maxLimit - subject64.GetWidth(), move2.Y);
				}

				subject.SetXY(move2);

				return true;
			}

			return false;
		}

		// a→b 기준으로 m의 외적이 Epsilon보다 큰지 검사한다.
		private static bool IsLeftOfEdge(Point64 a, Point64 b, Point64 m)
		{
			var ab = b - a;
			var am = m - a;
			var cross = ab.X * am.Y - ab.Y * am.X;
			return cross > Epsilon;
		}

		// a에서 b 기준으로 m만큼 떨어진 점
		private static Point64 ProjectOutside(Point64 a, Point64 b, double m)
		{
			var ab = b - a;
			var len = (double)ab.Length();
			if (len <= m) return b;

			var offsetX = ab.X / len * m;
			var offsety = ab.Y / len * m;
			return a + new Point64(offsetX, offsety);
		}
	}
}
