using NetTopologySuite.Geometries;
using SkiaSharp;

namespace Zenretia.Geometrics.Painting;

partial class GeometryPaintExtensions
{
    /// <summary>
    /// Adds a sequence of geometries to the path builder, forcing no-close for closed geometries.
    /// </summary>
    /// <param name="builder">The <see cref="SKPathBuilder"/> to which the geometries are added. Cannot be null.</param>
    /// <param name="geometries">An <see cref="IEnumerable{Geometry}"/> of geometries to add to the builder.</param>
    public static void AddGeometries(this SKPathBuilder builder, IEnumerable<Geometry> geometries)
    {
        foreach (var geometry in geometries)
        {
            builder.AddGeometry(geometry);
        }
    }

    /// <summary>
    /// Adds the specified geometry or collection of geometries to the path builder, converting linear and polygonal shapes to stroke paths.
    /// </summary>
    /// <param name="builder">The SKPathBuilder instance to which the geometry will be added. Cannot be null.</param>
    /// <param name="geometry">The geometry to add. Supported types include Polygon, MultiPolygon, LineString, LinearRing, and GeometryCollection. If the geometry is null or empty, no action is taken; an unsupported type throws.</param>
    public static void AddGeometry(this SKPathBuilder builder, Geometry geometry)
    {
        switch (geometry)
        {
            case null:
                return;
            case { IsEmpty: true }:
                return;
            case LinearRing linearRing:
                builder.AddPoly(linearRing.Coordinates.ToSKPointArray(), false);
                return;
            case LineString lineString:
                builder.AddPoly(lineString.Coordinates.ToSKPointArray(), false);
                return;
            case MultiPolygon multiPolygon:
                foreach (var item in multiPolygon)
                {
                    builder.AddGeometry(item);
                }
                return;
            case Polygon polygon:
                builder.AddGeometry(polygon.ExteriorRing);
                var interiorRings = polygon.InteriorRings;
                for (int i = 0; i < interiorRings.Length; i += 1)
                {
                    var interiorRing = interiorRings[i];
                    builder.AddGeometry(interiorRing);
                }
                return;
            case GeometryCollection collection:
                foreach (var item in collection)
                {
                    builder.AddGeometry(item);
                }
                return;
            default:
                throw new NotSupportedException(geometry.GetType().FullName);
        }
    }
}
