using SkiaSharp;
using Zenretia.CAD.Models.Utils;

namespace Zenretia.Tests.CAD;

public class SkiaPathExtensionsTests
{
    // A circle (four conics) taken over without flattening keeps its curve: 37 points a quarter,
    // spanning the circle's bounds.
    [Fact]
    public void AnUnflattenedCircleKeepsItsCurve()
    {
        using var circle = new SKPath();
        circle.AddOval(new SKRect(0, 0, 100, 100));

        var path = Assert.Single(circle.ToCPathes(false));

        Assert.Equal(4 * 37, path.Vertices().Count());
        var bounds = path.GetBounds();
        Assert.Equal((0.0, 0.0, 100.0, 100.0), (Math.Round(bounds.MinX, 3), Math.Round(bounds.MinY, 3), Math.Round(bounds.MaxX, 3), Math.Round(bounds.MaxY, 3)));
    }
}
