using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace Zenretia.Tests.CAD;

public class ArcTests
{
    // A quarter arc of radius 5 offset by -10 would turn inside out; it is refused and keeps its radius.
    [Fact]
    public void AnOffsetPastTheCentreIsRefused()
    {
        var arc = Arc.Create(new Vector2d(0, 0), new Vector2d(5, 0), new Vector2d(0, 5));

        Assert.False(arc.Parallel(-10));
        Assert.Equal(5, arc.Radius);
        Assert.True(arc.Length > 0);
    }

    // The quarter from 0° to 90° and the quarter from -90° to 0° share a centre, a radius, a
    // sweep and one end point, but are different arcs; the same quarter traced back is a duplicate.
    [Fact]
    public void OnlyTheSameArcEitherWayRoundIsADuplicate()
    {
        var quarter = Arc.Create(new Vector2d(0, 0), new Vector2d(10, 0), new Vector2d(0, 10));
        var below = Arc.Create(new Vector2d(0, 0), new Vector2d(0, -10), new Vector2d(10, 0));
        var back = Arc.Create(new Vector2d(0, 0), new Vector2d(0, 10), new Vector2d(10, 0));

        Assert.False(quarter.IsDuplicate(below));
        Assert.True(quarter.IsDuplicate(back));
        Assert.False(quarter.IsDuplicate(Arc.Create(new Vector2d(0, 0), new Vector2d(10, 0), new Vector2d(0, -10))));
    }
}
