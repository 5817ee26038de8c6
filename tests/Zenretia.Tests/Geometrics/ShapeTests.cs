using NetTopologySuite.Geometries;
using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Geometrics.Painting;
using Zenretia.Numerics;

namespace Zenretia.Tests.Geometrics;

public class ShapeTests
{
    private static Vector2d V(double x, double y) => new(x, y);

    [Fact]
    public void DouglasPeuckerDropsPointsWithinTolerance()
    {
        Vector2d[] line = [V(0, 0), V(5, 0.05), V(10, 0), V(10, 4), V(10.05, 7), V(10, 10)];
        Assert.Equal([V(0, 0), V(10, 0), V(10, 10)], LineSimplifier.Simplify(line, false, 0.1));
        Assert.Equal(line, LineSimplifier.Simplify(line, false, 0.01));

        Vector2d[] square = [V(0, 0), V(5, 0.05), V(10, 0), V(10, 10), V(0, 10)];
        Assert.Equal(4, LineSimplifier.Simplify(square, true, 0.1).Length);
    }

    [Fact]
    public void RingRegionClassifiesPointsOfAConcaveRing()
    {
        Vector2d[] ring = [V(0, 0), V(10, 0), V(10, 10), V(5, 10), V(5, 5), V(0, 5), V(0, 0)];
        var index = new RingRegionIndex(ring);

        foreach (var (point, region) in new[] { (V(7, 7), RingRegion.Inside), (V(2, 7), RingRegion.Outside), (V(5, 7), RingRegion.On), (V(20, 2), RingRegion.Outside) })
        {
            Assert.Equal(region, ring.ClassifyRegion(point));
            Assert.Equal(region, index.Classify(point));
        }
        Assert.True(index.IsCCW);
    }

    [Fact]
    public void BoundsUnionAndIntersection()
    {
        var a = BoundsD.Rect(0, 0, 10, 10);
        var b = BoundsD.Rect(5, 5, 10, 10);

        var union = BoundsD.Union(a, b);
        Assert.Equal(new BoundsD(0, 0, 15, 15), union);
        Assert.True(a.IntersectsWith(b));
        Assert.False(a.IntersectsWith(BoundsD.Rect(11, 0, 1, 1)));
        Assert.True(a.Intersects(BoundsD.Rect(10.01, 0, 1, 1), 0.01));
        Assert.True(BoundsD.Empty.IsEmpty);
        Assert.Equal(new BoundsD(2, 3, 2, 3), BoundsD.Union(BoundsD.Empty, V(2, 3)));

        var polygon = new GeometryFactory().CreatePolygon([new(1, 2), new(8, 2), new(8, 5), new(1, 2)]);
        Assert.Equal(new BoundsD(1, 2, 8, 5), polygon.GetBounds());
    }

    [Fact]
    public void BoundsGrownFromEmptyHoldOnlyTheirPoints()
    {
        var moved = BoundsF.Transform(BoundsF.Rect(0, 0, 1, 1), System.Numerics.Matrix3x2.CreateTranslation(5, 5));

        Assert.Equal(BoundsF.Rect(5, 5, 1, 1), moved);
        Assert.Equal(new BoundsF(-3, -4, -1, -2), BoundsF.Points([(-3f, -4f), (-1f, -2f)]));
        Assert.Equal(new BoundsI(3, 4, 5, 6), BoundsI.Empty + (3, 4) + (5, 6));
        Assert.Equal(new BoundsI(0, 0, 5, 6), new BoundsI(0, 0) + (5, 6));
    }

    [Fact]
    public void BoundsIncludeBoundsThatShareAnEdge()
    {
        Assert.True(BoundsF.TryInclude(BoundsF.Rect(0, 0, 4, 4), BoundsF.Rect(1, 0, 2, 2)));
    }

    [Fact]
    public void LinesCrossBeyondTheirEndsOnlyWhenNotClipped()
    {
        var line = (V(0, 0), V(1, 0));

        Assert.Equal(V(5, 0), line.GetIntersection(V(5, -1), V(5, 1), false));
        Assert.Null(line.GetIntersection(V(5, -1), V(5, 1), true));
        // lying on one line, two segments meet only where they overlap, upright ones too
        Assert.Null((V(0, 0), V(0, 1)).GetIntersection(V(0, 2), V(0, 3), false));
    }

    [Fact]
    public void ClosedTriangleBecomesAPolygon()
    {
        Assert.Equal(2, new[] { V(0, 0), V(2, 0), V(0, 2), V(0, 0) }.CreatePolygon().Area);
    }

    [Fact]
    public void PolygonWithHoleBecomesAFilledSkiaPathAndBack()
    {
        var factory = new GeometryFactory();
        var shell = factory.CreateLinearRing([new(0, 0), new(0, 10), new(10, 10), new(10, 0), new(0, 0)]);
        var hole = factory.CreateLinearRing([new(3, 3), new(7, 3), new(7, 7), new(3, 7), new(3, 3)]);
        var polygon = factory.CreatePolygon(shell, [hole]);

        using var path = polygon.ToSKPathFill();

        Assert.True(path.Contains(1, 1));
        Assert.False(path.Contains(5, 5));
        Assert.False(path.Contains(11, 5));

        var points = path.Points.Select(p => new Coordinate(p.X, p.Y)).ToArray();
        var back = factory.CreatePolygon(factory.CreateLinearRing(points[..5]), [factory.CreateLinearRing(points[5..])]);
        Assert.True(back.EqualsExact(polygon));
    }
}
