using NetTopologySuite.Geometries;
using SkiaSharp;

namespace Zenretia.Geometrics.Painting;

/// <summary>
/// Provides extension methods for converting NetTopologySuite geometry types to SkiaSharp types for painting and rendering.
/// </summary>
public static partial class GeometryPaintExtensions
{
    extension(Coordinate coord)
    {
        /// <summary>
        /// Converts the specified coordinate to an equivalent SKPoint representation.
        /// </summary>
        /// <returns>An SKPoint instance containing the X and Y values of the coordinate, cast to float.</returns>
        public SKPoint ToSKPoint()
        {
            return new((float)coord.X, (float)coord.Y);
        }
    }

    extension(Coordinate[] coords)
    {
        /// <summary>
        /// Converts an array of Coordinate objects to an array of SKPoint structures, representing the same positions in 2D space.
        /// </summary>
        /// <returns>An array of SKPoint structures corresponding to the X and Y values of each Coordinate in the input array.</returns>
        public SKPoint[] ToSKPointArray()
        {
            var array = new SKPoint[coords.Length];
            for (int i = 0; i < coords.Length; i += 1)
            {
                array[i] = new((float)coords[i].X, (float)coords[i].Y);
            }
            return array;
        }
    }
}
