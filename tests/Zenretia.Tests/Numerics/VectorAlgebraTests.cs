using Zenretia.Numerics;

namespace Zenretia.Tests.Numerics;

public class VectorAlgebraTests
{
    [Fact]
    public void PointMeasuredAgainstALine()
    {
        var start = new Vector2d(0, 0);
        var end = new Vector2d(10, 10);
        var point = new Vector2d(0, 10);

        Assert.Equal(10 * Math.Sqrt(2), Vector2d.Distance(start, end), 12);
        Assert.True(point.Perpendicular(start, end).IsEqual(new Vector2d(5, 5), 1e-12));
        Assert.Equal(5 * Math.Sqrt(2), point.PerpendicularDistance(start, end), 12);
        Assert.True(point.Mirror(start, end).IsEqual(new Vector2d(10, 0), 1e-12));
    }

    [Fact]
    public void AngleIsSignedByTurningDirection()
    {
        var center = new Vector2d(1, 1);

        Assert.Equal(Math.PI / 2, center.Angle(new Vector2d(2, 1), new Vector2d(1, 2)), 12);
        Assert.Equal(-Math.PI / 2, center.Angle(new Vector2d(1, 2), new Vector2d(2, 1)), 12);
        Assert.Equal(Math.PI * 3 / 4, new Vector2d(-1, 1).Angle(), 12);
    }

    [Fact]
    public void PlacingTransformsComposeInOrderAndInvert()
    {
        var pivot = new Vector2d(5, 0);
        var rotate = Matrix3x2d.CreateRotation(Math.PI / 2, pivot);
        var mirror = Matrix3x2d.CreateScale(-1, 1);
        var place = rotate * mirror * Matrix3x2d.CreateTranslation(100, 50);

        Assert.True(new Vector2d(6, 0).Transform(rotate).IsEqual(new Vector2d(5, 1), 1e-12));
        Assert.True(new Vector2d(6, 0).Transform(place).IsEqual(new Vector2d(95, 51), 1e-12));

        Assert.True(Matrix3x2d.Invert(place, out var back));
        Assert.True(new Vector2d(95, 51).Transform(back).IsEqual(new Vector2d(6, 0), 1e-12));
        Assert.False(Matrix3x2d.Invert(Matrix3x2d.CreateScale(0, 1), out _));
    }

    [Fact]
    public void ChordFrameCarriesInteriorPointsToTheMovedChord()
    {
        Vector2d p0 = new(0, 0), p1 = new(10, 0), q0 = new(0, 0), q1 = new(0, 20);
        var source = new Matrix3x3d(p0, p1, p0 + (p1 - p0).Normal(true));
        var target = new Matrix3x3d(q0, q1, q0 + (q1 - q0).Normal(true));

        var map = source.GetAffineTransform(target);

        Assert.NotNull(map);
        Assert.True(map.Value.GetAffinePosition(new Vector2d(5, 1)).IsEqual(new Vector2d(-2, 10), 1e-9));
        Assert.Null(new Matrix3x3d(p0, p1, p1).GetAffineTransform(target));
    }
}
