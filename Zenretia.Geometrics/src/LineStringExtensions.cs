using NetTopologySuite.Geometries;

namespace Zenretia.Geometrics
{
    public static class LineStringExtensions
    {
        public static IEnumerable<LineSegment> LineSegments(this LineString lineString)
        {
            for (int i = 0; i < lineString.Coordinates.Length - 1; i++)
            {
                var t = lineString.Coordinates[i];
                var d = lineString.Coordinates[i + 1];
                yield return new LineSegment(t, d);
            }
        }
    }
}
