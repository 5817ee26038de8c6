using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Tests.Geometrics;

public class BezierTests
{
    private const double Kappa = 0.5522847498;

    private static CBezier QuarterCircle(double r) =>
        new(new Vector2d(r, 0), new Vector2d(r, Kappa * r), new Vector2d(Kappa * r, r), new Vector2d(0, r));

    [Fact]
    public void CubicLengthAndNearestPoint()
    {
        var arc = QuarterCircle(10);

        Assert.Equal(Math.PI * 5, arc.Length(), 2);

        Assert.True(new Vector2d(10, 10).GetNearest(arc, 20, out var nearest));
        Assert.True(nearest!.Value.IsEqual(new Vector2d(10 / Math.Sqrt(2), 10 / Math.Sqrt(2)), 0.01));
        Assert.False(new Vector2d(30, 30).GetNearest(arc, 5, out _));
    }

    [Fact]
    public void CurveCrossesALineAtBothRoots()
    {
        var hump = new CBezier(new Vector2d(0, 0), new Vector2d(0, 10), new Vector2d(10, 10), new Vector2d(10, 0));
        var line = new CBezier(new Vector2d(-1, 5), new Vector2d(11, 5));

        var points = CBezier.GetIntersection(hump, line).ToList();

        // y(t) = 30 t (1 - t) = 5 at t = (1 ± 1/√3) / 2, where x = 10 t² (3 - 2t).
        Assert.Contains(points, p => p.IsEqual(new Vector2d(1.1510, 5), 0.05));
        Assert.Contains(points, p => p.IsEqual(new Vector2d(8.8490, 5), 0.05));
        Assert.Empty(CBezier.GetIntersection(hump, new CBezier(new Vector2d(-1, 20), new Vector2d(11, 20))));
    }

    [Fact]
    public void CircleQuartersRunAlongTheCircle()
    {
        var center = new Vector2d(5, -3);
        foreach (var quarter in CBezier.CircleToBeziers(center, 10))
            Assert.Equal(10, (quarter.CalculatePoint(0.5) - center).Norm2, 0.01);
    }

    [Fact]
    public void ALoopThatEndsWhereItStartsHasItsLength()
    {
        // the loop's length, summed over 100 000 chords, is 20.367
        var loop = new CBezier(new Vector2d(0, 0), new Vector2d(10, 10), new Vector2d(-10, 10), new Vector2d(0, 0));

        Assert.Equal(20.367, loop.Length(), 0.05);
    }

    [Fact]
    public void GaussQuadratureMeasuresAQuarterCircle()
    {
        var arc = QuarterCircle(10);

        Assert.Equal(Math.PI * 5, CubicBezierLengthGaussianQuadrature.CalculateBezierArcLength(
            arc.ControlPoint0, arc.ControlPoint1, arc.ControlPoint2, arc.ControlPoint3), 0.01);
    }

    [Fact]
    public void AClosedSplineThroughPointsOfACircleKeepsToTheCircle()
    {
        var points = Enumerable.Range(0, 8).Select(i => new Vector2d(10 * Math.Cos(i * Math.PI / 4), 10 * Math.Sin(i * Math.PI / 4))).ToArray();
        var knots = Zenretia.Geometrics.Curves.CubicSpline.GetBezierPoints(points, true).ToArray();

        for (var i = 0; i + 3 < knots.Length; i += 3)
        {
            var segment = new CBezier(knots[i], knots[i + 1], knots[i + 2], knots[i + 3]);
            Assert.Equal(10, segment.CalculatePoint(0.5).Norm2, 0.05);
        }
    }
}
