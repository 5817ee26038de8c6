using NetTopologySuite.Geometries;
using Zenretia.Numerics;

namespace Zenretia.Geometrics
{
    public static class LineSegmentExtensions
    {
        public static BoundsD GetBounds(this LineSegment segment) => new BoundsD
            ( segment.P0.ToVector2d()
            , segment.P1.ToVector2d()
            );

        public static LineSegment Transform(this LineSegment segment, Matrix3x2d matrix)
        {
            var point0 = Vector2d.Transform(segment.P0.ToVector2d(), matrix);
            var point1 = Vector2d.Transform(segment.P1.ToVector2d(), matrix);

            return new LineSegment(point0.ToCoordinate(), point1.ToCoordinate());
        }
    }
}
