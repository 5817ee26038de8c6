using SkiaSharp;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Tests.CAD;

public class CSegmentTests
{
    // A notch goes on the outline as the editor puts it there: a vertex is inserted on the
    // segment at the chosen point and turned into a notch, whose mark runs from the outline out
    // of the piece.
    [Fact]
    public void ANotchPlacedOnTheOutlinePointsOutOfThePiece()
    {
        var segment = CSegment.Create([new Vector2d(0, 0), new(100, 0), new(100, 100), new(0, 100), new(0, 0)]);
        var outline = new CPath(segment) { Layer = new CLayer(SKColors.Black, SKColors.White) { Type = CLayerType.Boundary } };
        var piece = new CPiece(new CPieceData(), [outline]);

        var notch = segment.Insert(new Vector2d(50, 0))!.ToNotch(CNotchType.I);

        Assert.Same(outline, piece.OutlinePath);
        Assert.Equal(5, segment.Edges.Count);
        Assert.Same(notch, Assert.Single(segment.Notches));
        Assert.Equal(new Vector2d(50, 0), notch.Position);
        Assert.Equal([new Vector2d(50, 0), new Vector2d(50, -notch.Depth)], notch.GetFlattenPoints());
        Assert.Equal(-90, notch.Angle, 6);
    }

    // A polyline divides through its beziers; the pieces meet at the cut and keep its length. A
    // single curve divides as a curve.
    [Fact]
    public void ADividedPolylineKeepsItsLength()
    {
        var segment = CSegment.Create([new Vector2d(0, 0), new(40, 0), new(40, 30)], false);
        var cut = new Vector2d(12, 0);

        var pieces = segment.Divide(cut);

        Assert.Equal(2, pieces.Count);
        Assert.Equal([12.0, 58.0], pieces.Select(p => Math.Round(p.Length, 6)));
        Assert.True((pieces[0].End!.Value - cut).Length < 1e-6);
        Assert.True((pieces[1].Start!.Value - cut).Length < 1e-6);

        var curve = new CBezier(new(0, 0), new(0, 100), new(100, 100), new(100, 0));
        Assert.Equal(2, CSegment.Create([curve], false).Divide(curve.Evaluate(0.5)).Count);
    }

    // Two segments that already meet cross at their shared joint.
    [Fact]
    public void SegmentsThatAlreadyMeetCrossAtTheirJoint()
    {
        var a = CSegment.Create([new Vector2d(0, 0), new(10, 0)], false);
        var b = CSegment.Create([new Vector2d(10, 0), new(10, 10)], false);

        Assert.Equal(new Vector2d(10, 0), a.GetExtendIntersection(b));
    }

    // A notch on the outline is listed once, from its segment and from each edge it ends, and
    // once from its path.
    [Fact]
    public void ANotchIsListedOnce()
    {
        var segment = CSegment.Create([new Vector2d(0, 0), new(100, 0), new(100, 100), new(0, 100), new(0, 0)]);
        var outline = new CPath(segment) { Layer = new CLayer(SKColors.Black, SKColors.White) { Type = CLayerType.Boundary } };
        var notch = segment.Insert(new Vector2d(50, 0))!.ToNotch(CNotchType.I);

        Assert.Same(notch, Assert.Single(((CObject)segment).Notches()));
        Assert.All(segment.Edges.Take(2), e => Assert.Same(notch, Assert.Single(((CObject)e).Notches())));
        Assert.Same(notch, Assert.Single(((CObject)outline).Notches()));
    }

    // An edge on no segment lies in no section.
    [Fact]
    public void AFreeEdgeLiesInNoSection()
    {
        Assert.Empty(((CObject)new CEdge(new Vector2d(0, 0), new Vector2d(10, 0))).TakeToSection());
    }

    // The tangent at a length from a curved edge's end is taken where that length lies.
    [Fact]
    public void ACurvedEdgesTangentFromTheEndIsTakenThere()
    {
        var edge = new CEdge(new Vector2d(0, 0), new Vector2d(10, 10)) { Bezier = new(new(0, 0), new(10, 0), new(10, 0), new(10, 10)) };

        var tangent = edge.Tangent(0d, 10d, false)!;

        Assert.True((tangent.End!.Value - new Vector2d(10, 20)).Length < 1e-6);
    }

    // A point beyond a curved segment's start, off every normal, has its foot on the line the
    // segment starts along.
    [Fact]
    public void APointBeyondACurvesStartDropsOntoItsStartTangent()
    {
        var segment = CSegment.Create([new CBezier(new(0, 0), new(10, 0), new(20, 0), new(20, 10)), new CBezier(new(20, 10), new(20, 20), new(30, 30), new(40, 30))], false);

        var foot = segment.GetVerticalPoint(new Vector2d(-10, 5), out _);

        Assert.True((foot!.Value - new Vector2d(-10, 0)).Length < 1e-6);
    }

    // Merging a curve and a line into one outline keeps the curve's shape.
    [Fact]
    public void AMergedCurveKeepsItsShape()
    {
        var curve = new CBezier(new(0, 0), new(0, 100), new(100, 100), new(100, 0));
        var segments = new List<(bool, CSegment)> { (true, CSegment.Create([curve], false)), (true, CSegment.CreateLine(new(100, 0), new(200, 0))) };

        var merged = CSegment.GetMergePath(segments);

        Assert.True(merged.GetNearest(curve.Evaluate(0.5), 3.0));
    }
}
