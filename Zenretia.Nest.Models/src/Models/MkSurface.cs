using DynamicData;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Prepared;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.Operation.OverlayNG;
using NetTopologySuite.Operation.Union;
using ReactiveUI;
using Splat;
using System;
using System.Linq;

namespace Zenretia.Nest.Models;

public class MkSurface
{
	public Polygon Polygon { get; private set; } = null!;

	public Geometry ConvexHull { get; private set; } =
		GeometryCollection.Empty;

	public double Area { get; private set; }

	public Point InteriorPoint { get; private set; } = null!;

	public MkSurface(
		Polygon polygon)
	{
		if (!polygon.IsValid)
		{
			var geometry = GeometryFixer.Fix(polygon);
			polygon = (geometry as Polygon) ??

				(geometry is MultiPolygon multiPolygon
					? (Polygon)multiPolygon.MaxBy(x => x.Area)!

					: throw new InvalidOperationException());
		}
		Polygon = polygon;

		Area = Polygon.Area;
		ConvexHull = Polygon.ConvexHull();
		InteriorPoint = FindInteriorPoint();

		return;
	}

	private Point FindInteriorPoint()
	{
		if (Polygon.IsEmpty)
		{
			return Point.Empty;
		}
		var candidate = Polygon.Centroid;
		if (Polygon.Contains(candidate))
		{
			return candidate;
		}
		candidate = Polygon.InteriorPoint;
		return candidate;
	}

	public void ApplyTransform(
		AffineTransformation xform)
	{
		Polygon = (Polygon)xform.Transform(Polygon);

		InteriorPoint = (Point)xform.Transform(InteriorPoint);

		ConvexHull = Polygon.ConvexHull();
		Area = Polygon.Area;

		return;
	}

	public Polygon Shape => Polygon;

	public IEnumerable<Zenretia.Numerics.Vector2d> Path => BufferPath;

	public Polygon Geometry => Polygon;

	/// <summary>The outline's points.</summary>
	public IEnumerable<Zenretia.Numerics.Vector2d> BufferPath =>
		Polygon.Shell.Coordinates.Select(c => new Zenretia.Numerics.Vector2d(c.X, c.Y));

	/// <summary>Where the label goes: a point inside the outline.</summary>
	public Zenretia.Numerics.Vector2d LabelPoint => new(InteriorPoint.X, InteriorPoint.Y);

	/// <summary>A copy of the surface transformed by <paramref name="m"/>.</summary>
	public MkSurface Transformed(Zenretia.Numerics.Matrix3x2d m)
	{
		var copy = new MkSurface((Polygon)Polygon.Copy());
		copy.ApplyTransform(Zenretia.Geometrics.GeometryTransformationExtensions.ToAffineTransformation(m));
		return copy;
	}
}
