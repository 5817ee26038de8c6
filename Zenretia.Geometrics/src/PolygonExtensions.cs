using NetTopologySuite;
using NetTopologySuite.Geometries;
using Zenretia.Numerics;

namespace Zenretia.Geometrics
{
    public static class PolygonExtensions
    {
        public static Polygon CreatePolygon(this IEnumerable<Vector2d> vectors)
        {
            if(vectors == null ||  vectors.Count() < 4)
            {
                throw new ArgumentException("Polygon requires at least 4 vectors (including the closing vector).");
            }

            if (vectors.First() != vectors.Last())
            {
                throw new ArgumentException("The first and last vectors must be identical.");
            }

            return NtsGeometryServices.Instance.CreateGeometryFactory()
                    .CreatePolygon(vectors.Select(v => v.ToCoordinate()).ToArray());
        }
    }
}
