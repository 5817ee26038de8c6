namespace Zenretia.Nest.Nesting;

using Clipper2Lib;

using System;
using System.Collections.Generic;
using System.Linq;

using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Nesting;
using Zenretia.Numerics;

public partial class NestPlacer
{
	private const double CUTLINE_RATIO_LONG = 200d;
	private const double CUTLINE_RATIO_EXTREME = 2e+06;
	private const double CUTLINE_RATIO_SHORT = 200000d;
	private const long EDGE_SHORT_RATIO = 10L;
	private const int DEFAULT_QUAD_SECTION = 16;
	private const int DEFAULT_QUAD_ROOT = 2;
	private const long DEFAULT_QUAD_BITSHIFT = 1L;

	public NestPlacer(NestCache cache, bool magnetic) : base()
	{ ArgumentNullException.ThrowIfNull(cache); _cache = cache; Magnetic = magnetic;}

	public bool Magnetic { get; private set; }

	private NestCache _cache { get; }

	public bool Move(MkPart place, Vector2d move)
	{
		Point64 offsetX = DoubleArithmetic.Round(move);
		if (offsetX.IsInvalid())
			return false;

		place.SetState(place.Location + offsetX);
		PartPlacer.MagnetizeNext(place.Marker);
		return true;
	}

	public bool Rotate(MkPart place)
	{
		double offsetY2 = place.LargestRotationToOOB();
		if (offsetY2 == place.PlaceAngle)
			return false;

		place.SetRotation(offsetY2);
		PartPlacer.MagnetizeWrapped(this, place);
		return true;
	}

	public bool RelocateNear(MkPart subject)
	{
		int offsetUV = 0;
		Point64 offsetXY2 = default;

		MkMarker? current = subject.Marker;
		if (current == null)
			return false;

		bool operation = false;
		if (subject.OverlapsBoundary())
		{
			Point64? nullable = MinOffsetForOOB(subject);
			if (nullable.HasValue)
			{
				Point64 offsetXY = nullable.Value;
				subject.SetState(subject.Location + offsetXY);
				PartPlacer.MagnetizeNext(current);
				operation = true;
			}
		}

		if (subject.OverlapsParts())
		{
			Point64? overlapOffset = MinOffsetForOverlap(subject);
			if (overlapOffset.HasValue)
			{
				subject.SetState(subject.Location + overlapOffset.Value);
				PartPlacer.MagnetizeNext(current);
				return true;
			}
		}

		if (operation && !subject.OverlapsParts())
			return true;

		Path64 outline = subject.PlaceExactPath64;
		int count = outline.Count;
		long[] maxX = new long[count];
		long[] minX = new long[count];
		long[] maxY = new long[count];
		long[] minY = new long[count];
		double nearest = DataTables.GetDouble(9);
		List<(double Distance, Point64 Direction)> hits = new();

		for (offsetUV = 0; offsetUV < count; offsetUV++)
		{
			Point64 pos = outline[offsetUV];
			offsetXY2 = outline[(offsetUV + 1) % count];
			minX[offsetUV] = Math.Min(pos.X, offsetXY2.X);
			maxX[offsetUV] = Math.Max(pos.X, offsetXY2.X);
			minY[offsetUV] = Math.Min(pos.Y, offsetXY2.Y);
			maxY[offsetUV] = Math.Max(pos.Y, offsetXY2.Y);
		}

		Rect64 bounds = subject.PlaceExactBounds64;
		IEnumerable<(MkPart Part, double Gap)> nearby = current.Places
			.Where(other => !ReferenceEquals(other, subject))
			.Select(other =>
			{
				Rect64 otherBounds = other.PlaceExactBounds64;
				long gapX = Math.Max(0L, Math.Max(otherBounds.left - bounds.right, bounds.left - otherBounds.right));
				long gapY = Math.Max(0L, Math.Max(otherBounds.top - bounds.bottom, bounds.top - otherBounds.bottom));
				return (other, (double)gapX * (double)gapX + (double)gapY * (double)gapY);
			})
			.Where(entry => entry.Item2 < nearest);

		foreach ((MkPart part, double gap) in nearby.OrderBy(entry => entry.Gap).ToList())
		{
			if (!(gap >= nearest))
				CollectClosest(part.PlaceExactPath64);
		}

		CollectClosest(current.Bounds64.AsPath());

		int tries = 0;
		foreach (var (_, direction) in hits.OrderBy(hit => hit.Distance))
		{
			if (++tries > DataTables.GetInt(7))
				break;

			Point64? free = NearestFreeOffset(subject, direction);
			if (!free.HasValue)
				continue;

			Point64 offset = free.Value;
			if (offset.IsInvalid())
				return operation;

			subject.SetState(subject.Location + offset);
			PartPlacer.MagnetizeNext(current);
			return true;
		}

		return operation;

		void CollectClosest(Path64 path)
		{
			for (int i = 0; i < path.Count; i++)
			{
				Point64 start = path[i];
				Point64 next = path[(i + 1) % path.Count];
				long left = Math.Min(start.X, next.X);
				long right = Math.Max(start.X, next.X);
				long top = Math.Min(start.Y, next.Y);
				long bottom = Math.Max(start.Y, next.Y);

				for (int j = 0; j < count; j++)
				{
					long dx = Math.Max(0L, Math.Max(left - maxX[j], minX[j] - right));
					long dy = Math.Max(0L, Math.Max(top - maxY[j], minY[j] - bottom));
					if ((double)dx * (double)dx + (double)dy * (double)dy >= nearest)
						continue;

					ClosestPair pair = ClosestPoints(outline[j], outline[(j + 1) % count], start, next);
					if (pair.Distance >= nearest)
						continue;

					Point64 gapDirection = pair.Second - pair.First;
					if (gapDirection.IsInvalid())
						continue;

					nearest = pair.Distance;
					hits.Add((pair.Distance, gapDirection));
				}
			}
		}
	}

	private static Point64? MinOffsetForOOB(MkPart subject)
	{
		Rect64 sheetBounds = subject.Marker.Bounds64;
		Rect64 subjectBoundingBox = subject.PlaceExactBounds64;

		long offsetPX = 0;
		if (subjectBoundingBox.Width <= sheetBounds.Width)
		{
			if (subjectBoundingBox.left < sheetBounds.left)
				offsetPX = sheetBounds.left - subjectBoundingBox.left;
			else if (subjectBoundingBox.right > sheetBounds.right)
				offsetPX = sheetBounds.right - subjectBoundingBox.right;
		}

		long offsetPY = 0;
		if (subjectBoundingBox.Height <= sheetBounds.Height)
		{
			if (subjectBoundingBox.top < sheetBounds.top)
				offsetPY = sheetBounds.top - subjectBoundingBox.top;
			else if (subjectBoundingBox.bottom > sheetBounds.bottom)
				offsetPY = sheetBounds.bottom - subjectBoundingBox.bottom;
		}

		if (offsetPX == 0L && offsetPY == 0L)
			return null;

		bool overlapping =
			!(subjectBoundingBox.left >= sheetBounds.right ||
			  subjectBoundingBox.right <= sheetBounds.left ||
			  subjectBoundingBox.top >= sheetBounds.bottom) &&
			subjectBoundingBox.bottom > sheetBounds.top;

		if (!overlapping &&
			(double)offsetPX * (double)offsetPX + (double)offsetPY * (double)offsetPY > DataTables.GetDouble(9))
			return null;

		return new Point64(DoubleArithmetic.Clamp(offsetPX), DoubleArithmetic.Clamp(offsetPY));
	}

	private Point64? MinOffsetForOverlap(MkPart part)
	{
		Point64 location = part.Location;
		Paths64 obstacles = CollectObstacles(part);
		if (obstacles.Count == 0)
			return null;

		double maxDistance = DataTables.GetDouble(11);
		bool inside = ShortestIn(obstacles, location);
		List<PlacementCandidate> candidates = new();

		foreach (Path64 path in obstacles)
		{
			for (int i = 0; i < path.Count; i++)
			{
				Point64 start = path[i];
				Point64 end = path[(i + 1) % path.Count];
				ClosestPair pair = ClosestPoints(location, location, start, end);
				if (pair.Distance > maxDistance)
					continue;

				Point64 direction = pair.Second - location;
				if (!inside)
					direction = new Point64(-direction.X, -direction.Y);

				if (!direction.IsInvalid())
				{
					candidates.Add(new PlacementCandidate(pair.Distance, direction, Math.Sqrt(pair.Distance)));
				}
				else
				{
					Point64 edge = end - start;
					if (!edge.IsInvalid())
					{
						candidates.Add(new PlacementCandidate(0.0, new Point64(-edge.Y, edge.X), 1.0));
						candidates.Add(new PlacementCandidate(0.0, new Point64(edge.Y, -edge.X), 1.0));
					}
				}
			}
		}

		foreach (PlacementCandidate candidate in candidates.OrderBy(c => c.Distance).Take(DataTables.GetInt(16)))
		{
			Point64? offset = AtOptionalShortest(part, candidate.Direction, candidate.Step);
			if (offset.HasValue)
				return offset.Value;
		}

		return null;
	}

	private Paths64 CollectObstacles(MkPart place)
	{
		Rect64 bounds = place.PlaceExactBounds64;
		double maxGap = DataTables.GetDouble(9);
		Paths64 obstacles = new();

		foreach (MkPart other in place.Marker.Places)
		{
			if (ReferenceEquals(other, place))
				continue;

			Rect64 otherBounds = other.PlaceExactBounds64;
			long gapX = Math.Max(0L, Math.Max(otherBounds.left - bounds.right, bounds.left - otherBounds.right));
			long gapY = Math.Max(0L, Math.Max(otherBounds.top - bounds.bottom, bounds.top - otherBounds.bottom));
			if ((double)gapX * (double)gapX + (double)gapY * (double)gapY > maxGap)
				continue;

			Paths64 noFit = _cache.NoFitPolygon(other.GetPlaceShapeKey(), place.GetPlaceShapeKey());
			obstacles.AddRange(Clipper.TranslatePaths(noFit, other.Location.X, other.Location.Y));
		}

		if (obstacles.Count != 0)
			return Clipper.Union(obstacles, FillRule.NonZero);

		return obstacles;
	}

	private static bool ShortestIn(Paths64 pl, Point64 at)
	{
		int offsetX = 0;

		foreach (Path64 offsetPathUV in pl)
		{
			if (Clipper.PointInPolygon(at, offsetPathUV) != PointInPolygonResult.IsOutside)
				offsetX++;
		}

		return offsetX % 2 == 1;
	}

	private static Point64? AtOptionalShortest(MkPart where, Point64 point, double offsetPY)
	{
		if ((point.IsInvalid() || offsetPY > DataTables.GetDouble(12)))
		{
			return null;
		}

		long offsetPX = DataTables.GetInt(17);
		long upper = Math.Clamp((long)Math.Ceiling(offsetPY), 1L, offsetPX);
		Point64 offsetPathUV = ToSpecialMagnitude(point, upper);
		long lower = 0;

		for (; !FitsAt(where, offsetPathUV) && upper < offsetPX; upper = Math.Min(offsetPX, upper * 2), offsetPathUV = ToSpecialMagnitude(point, upper))
		{
			lower = upper;
		}

		if (!FitsAt(where, offsetPathUV))
			return null;

		while (upper - lower > 1)
		{
			long middle = lower + (upper - lower) / 2;
			Point64 probe = ToSpecialMagnitude(point, middle);
			if (FitsAt(where, probe))
			{
				upper = middle;
				offsetPathUV = probe;
			}
			else
			{
				lower = middle;
			}
		}

		return offsetPathUV;
	}

	private static Point64 ToSpecialMagnitude(Point64 pl, long to)
	{
		double n = Math.Sqrt(pl.LengthSquared());
		return new(
			(long)Math.Round((pl.X / n) * to, MidpointRounding.AwayFromZero),
			(long)Math.Round((pl.Y / n) * to, MidpointRounding.AwayFromZero));
	}

	private static Point64? NearestFreeOffset(MkPart place, Point64 direction)
	{
		long[] xs =
		{
			(long)Math.Round(direction.X / DataTables.GetDouble(10)),
			direction.X / DataTables.GetInt(15),
			direction.X / DataTables.GetInt(15) + Math.Sign(direction.X),
		};
		long[] ys =
		{
			(long)Math.Round(direction.Y / DataTables.GetDouble(10)),
			direction.Y / DataTables.GetInt(15),
			direction.Y / DataTables.GetInt(15) + Math.Sign(direction.Y),
		};

		IEnumerable<Point64> samples = xs
			.SelectMany(x => ys.Select(y => new Point64(x, y)))
			.Distinct()
			.OrderBy(sample => new Point64(sample.X * DataTables.GetInt(15), sample.Y * DataTables.GetInt(15)).DistanceSquared(direction));

		foreach (Point64 sample in samples)
		{
			if (sample.IsInvalid())
				return sample;

			if (FitsAt(place, sample))
				return sample;
		}

		return null;
	}

	private static Path64 ScalePath(Path64 path, long factor)
	{
		Path64 scaled = new(path.Count);
		foreach (Point64 point in path)
			scaled.Add(new Point64(point.X * factor, point.Y * factor));
		return scaled;
	}

	private static bool FitsAt(MkPart place, Point64 offset)
	{
		Point64 location = place.Location;
		place.SetState(location + offset);
		bool fits = !place.OverlapsBoundary() && !place.OverlapsParts();
		place.SetState(location);
		return fits;
	}

	private static ClosestPair ClosestPoints(Point64 a, Point64 b, Point64 c, Point64 d)
	{
		double ax = a.X, ay = a.Y, cx = c.X, cy = c.Y;
		long abX = b.X - a.X, abY = b.Y - a.Y;
		long cdX = d.X - c.X, cdY = d.Y - c.Y;
		double rX = ax - cx, rY = ay - cy;

		long lengthAB = abX * abX + abY * abY;
		long lengthCD = cdX * cdX + cdY * cdY;
		long dot = abX * cdX + abY * cdY;
		double projAB = abX * rX + abY * rY;
		double projCD = cdX * rX + cdY * rY;
		long denominator = lengthAB * lengthCD - dot * dot;

		double s = 0.0, t = 0.0;
		if (lengthAB > 0 && lengthCD > 0 && denominator > 0)
			s = Math.Clamp((dot * projCD - lengthCD * projAB) / denominator, 0.0, 1.0);

		if (lengthCD > 0)
			t = Math.Clamp((dot * s + projCD) / lengthCD, 0.0, 1.0);

		if (lengthAB > 0)
			s = Math.Clamp((dot * t - projAB) / lengthAB, 0.0, 1.0);

		Point64 first = new(Math.Round(ax + abX * s), Math.Round(ay + abY * s));
		Point64 second = new(Math.Round(cx + cdX * t), Math.Round(cy + cdY * t));
		return new ClosestPair(first, second, first.DistanceSquared(second));
	}

	internal readonly record struct ClosestPair(Point64 First, Point64 Second, double Distance);

	internal readonly record struct PlacementCandidate(double Distance, Point64 Direction, double Step);
}
