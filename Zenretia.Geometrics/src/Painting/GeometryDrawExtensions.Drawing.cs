using NetTopologySuite.Geometries;
using SkiaSharp;

namespace Zenretia.Geometrics.Painting;

public static class GeometryDrawExtensions
{
    /// <summary>
    /// Draws the specified geometry onto the canvas using its type-specific drawing logic.
    /// </summary>
    /// <param name="canvas">The <see cref="SKCanvas"/> on which to draw the geometry. Cannot be null.</param>
    /// <param name="geometry">The geometry to draw. Supports LineString, LinearRing, and GeometryCollection types.</param>
    /// <exception cref="NotSupportedException">
    /// Thrown if the geometry type is not supported for drawing.
    /// </exception>
    public static void DrawGeometry(this SKCanvas canvas, Geometry geometry)
    {
        switch (geometry)
        {
            case GeometryCollection collection:
                foreach (var item in collection)
                {
                    canvas.DrawGeometry(item);
                }
                break;
            case LinearRing or LineString:
                break;
            default:
                throw new NotSupportedException();
        }
    }
}
