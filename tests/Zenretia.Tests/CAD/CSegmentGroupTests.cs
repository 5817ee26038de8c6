using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace Zenretia.Tests.CAD;

public class CSegmentGroupTests
{
    private static CSegment Line(double x0, double y0, double x1, double y1)
        => CSegment.Create([new Vector2d(x0, y0), new(x1, y1)], false);

    // Loose segments chain end to end; one stored the other way round is flagged to run reversed.
    [Fact]
    public void SegmentsChainIntoOneOpenGroup()
    {
        var a = Line(0, 0, 10, 0);
        var b = Line(10, 10, 10, 0);
        var c = Line(10, 10, 0, 10);

        var groups = CSegment.GetGroup([a, b, c], out var isStarts, out var isCloseds);

        Assert.Equal([a, b, c], Assert.Single(groups));
        Assert.Equal([true, false, true], Assert.Single(isStarts));
        Assert.False(Assert.Single(isCloseds));
    }

    // Four sides of a square make one path: closed when asked, open at its start otherwise. The
    // chain grows at both ends from the first side, so it starts on the top side, reversed.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ARingOfSegmentsClosesOnlyWhenAsked(bool setClose)
    {
        List<CSegment> sides = [Line(0, 0, 10, 0), Line(10, 0, 10, 10), Line(0, 10, 10, 10), Line(0, 10, 0, 0)];

        var path = Assert.Single(CSegment.GetPath(sides, setClose));

        Assert.Equal(setClose, path.IsClosed);
        Assert.Equal(4, path.Segments.Count);
        Assert.Equal(new Vector2d(10, 10), path.Start);
    }

    // A chain whose tail runs back to an inner joint is open: its real ends lie apart, though
    // the first segment's stored start meets the last one's stored end.
    [Fact]
    public void AChainEndingOnAnInnerJointStaysOpen()
    {
        var a = Line(0, 0, 10, 0);
        var d = Line(0, 0, -10, 0);
        var b = Line(10, 0, 10, 10);
        var c = Line(10, 10, 0, 0);

        CSegment.GetGroup([a, d, b, c], out _, out var isCloseds);

        Assert.False(Assert.Single(isCloseds));
        Assert.False(Assert.Single(CSegment.GetGroup([a, d, b, c])).Item3);
    }
}
