using NetTopologySuite.Geometries;
using SkiaSharp;

namespace Zenretia.Geometrics.Painting;

partial class GeometryPaintExtensions
{
    extension(Geometry geometry)
    {
        /// <summary>
        /// Converts a single geometry to an <see cref="SKPath"/> for stroke painting.
        /// </summary>
        /// <returns>An <see cref="SKPath"/> representing the geometry stroke.</returns>
        public SKPath ToSKPathStroke()
        {
            using var builder = new SKPathBuilder();
            builder.AddGeometry(geometry);
            return builder.Detach();
        }
    }

    extension(IEnumerable<Geometry> geometries)
    {
        /// <summary>
        /// Converts the specified collection of geometries to an SKPath for stroke painting.
        /// </summary>
        /// <returns>An SKPath representing the stroke outline of the geometry.</returns>
        public SKPath ToSKPathStroke()
        {
            using var builder = new SKPathBuilder();
            builder.AddGeometries(geometries);
            return builder.Detach();
        }
    }
}
