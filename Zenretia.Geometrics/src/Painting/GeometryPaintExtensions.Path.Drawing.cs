/*
 * Builds a SkiaSharp path for filling from a Polygon or MultiPolygon, adding the exterior ring and
 * then each interior ring of every polygon as a closed contour. An empty collection yields an
 * empty path; any other geometry type throws.
 */
using NetTopologySuite.Geometries;
using SkiaSharp;

namespace Zenretia.Geometrics.Painting;

partial class GeometryPaintExtensions
{
    extension(Geometry geometry)
    {
        /// <summary>
        /// Converts the supported geometry types to an SKPath representing their filled forms.
        /// </summary>
        /// <returns>An SKPath containing the filled geometry.</returns>
        /// <exception cref="NotSupportedException">
        /// Thrown if the geometry type is not supported for paint extension conversion.
        /// </exception>
        public SKPath ToSKPathFill()
        {
            using var builder = new SKPathBuilder();
            switch (geometry)
            {
                // MultiPolygon derives from GeometryCollection in NetTopologySuite, so this case
                // must come before the collection case or multipolygons would throw.
                case MultiPolygon multiPolygon:
                    foreach (var item in multiPolygon)
                    {
                        // Each member of a MultiPolygon is a Polygon, so this cast does not fail.
                        var polygon = (Polygon)item;
                        var rings = polygon.InteriorRings;
                        builder.AddPoly(polygon.ExteriorRing.Coordinates.ToSKPointArray(), true);
                        for (int i = 0; i < rings.Length; i += 1)
                        {
                            var interiorRing = rings[i];
                            builder.AddPoly(interiorRing.Coordinates.ToSKPointArray(), true);
                        }
                    }
                    break;
                case Polygon polygon:
                    builder.AddPoly(polygon.ExteriorRing.Coordinates.ToSKPointArray(), true);
                    var interiorRings = polygon.InteriorRings;
                    for (int i = 0; i < interiorRings.Length; i += 1)
                    {
                        var interiorRing = interiorRings[i];
                        builder.AddPoly(interiorRing.Coordinates.ToSKPointArray(), true);
                    }
                    break;
                case GeometryCollection collection:
                    // Only a collection matching GeometryCollection.Empty passes, so the caller
                    // gets an empty path; every other collection throws.
                    if (collection != GeometryCollection.Empty)
                    {
                        throw new NotSupportedException();
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }
            // Detach hands the finished path to the caller, who owns and disposes it.
            return builder.Detach();
        }
    }
}
