using Zenretia.CAD.Models;
using Zenretia.Numerics;

namespace Zenretia.Tests.CAD;

public class CPathTests
{
    static CPath Square() => CPath.CreatePolyline([new(0, 0), new(100, 0), new(100, 100), new(0, 100)], true);

    static CPath Line() => CPath.CreateLine(new(-10, 50), new(110, 50));

    static bool Near(Vector2d a, Vector2d b) => (a - b).Length < 1e-6;

    [Fact]
    public void PathsCrossWhereTheirEdgesMeet()
    {
        var withLine = Square().GetIntersection(Line(), true)!;
        var withSquare = Square().GetIntersection(CPath.CreatePolyline([new(50, 50), new(150, 50), new(150, 150), new(50, 150)], true), true)!;

        Assert.Equal(2, withLine.Count);
        Assert.Contains(withLine, p => Near(p, new(0, 50)));
        Assert.Contains(withLine, p => Near(p, new(100, 50)));
        Assert.Equal(2, withSquare.Count);
        Assert.Contains(withSquare, p => Near(p, new(100, 50)));
        Assert.Contains(withSquare, p => Near(p, new(50, 100)));
    }

    [Fact]
    public void ASeamAllowanceRunsRoundTheOutlineOutside()
    {
        var outline = Square();

        var seam = Assert.Single(outline.Parallel(10, 10, !outline.IsCounterClockwise));

        Assert.True(seam.IsClosed);
        var bounds = seam.GetBounds();
        Assert.Equal(-10, bounds.MinX, 6);
        Assert.Equal(-10, bounds.MinY, 6);
        Assert.Equal(110, bounds.MaxX, 6);
        Assert.Equal(110, bounds.MaxY, 6);
    }

    [Fact]
    public void AnOpenPathDividesAtItsPointsAndAClosedOneSplitsInTwo()
    {
        var pieces = Line().Divide([new Vector2d(30, 50), new Vector2d(70, 50)]).Cast<CPath>().ToList();
        var halves = Square().SplitAt([new Vector2d(50, 0), new Vector2d(50, 100)], false).Cast<CPath>().ToList();

        Assert.Equal([40.0, 40.0, 40.0], pieces.Select(p => Math.Round(p.Length, 6)));
        Assert.True(Near(pieces[1].Start!.Value, new(30, 50)) && Near(pieces[1].End!.Value, new(70, 50)));
        Assert.Empty(Square().Divide([new Vector2d(50, 0)]));
        Assert.Equal(2, halves.Count);
        Assert.All(halves, h => { Assert.False(h.IsClosed); Assert.Equal(200, h.Length, 6); });
    }

    [Fact]
    public void TrimmingKeepsThePieceBetweenTheTwoPoints()
    {
        var kept = Line().Trim([new Vector2d(30, 50), new Vector2d(70, 50)]);

        Assert.NotNull(kept);
        Assert.Equal(40, kept.Length, 6);
        Assert.True(Near(kept.Start!.Value, new(30, 50)));
        Assert.True(Near(kept.End!.Value, new(70, 50)));
    }

    // The pointer snaps to the inner vertex nearest to it; the path's own ends are never taken.
    [Fact]
    public void SnappingTakesTheNearestInnerVertex()
    {
        var path = CPath.CreatePolyline([new(0, 0), new(100, 0), new(100, 100), new(0, 100)]);

        Assert.Equal(new Vector2d(100, 0), path.GetNearestVertex(new(90, 8)).Position);
        Assert.Equal(new Vector2d(100, 100), path.GetNearestVertex(new(5, 95)).Position);
    }

    // A rectangle is a closed path round all four sides.
    [Fact]
    public void ARectangleIsClosedAndRunsRoundAllFourSides()
    {
        var rectangle = CPath.CreateRectangle(new(0, 0), new(100, 50));

        Assert.True(rectangle.IsClosed);
        Assert.Equal(300, rectangle.Length, 6);
    }

    // A control point put on the first edge of a segment splits that edge in place.
    [Fact]
    public void AControlPointOnTheFirstEdgeIsInsertedInOrder()
    {
        var path = CPath.CreateCurve([new(0, 0), new(100, 0), new(100, 100)]);

        Assert.NotNull(path.Insert(new Vector2d(50, 0), true));

        var edges = path.Segments[0].Edges;
        Assert.Equal(3, edges.Count);
        for (int i = 1; i < edges.Count; i++)
            Assert.Same(edges[i - 1].NextVertex, edges[i].PrevVertex);
        Assert.Equal(200, path.Length, 6);
    }

    // Lengths measured from the end run back over the segments; a hit within the tolerance counts.
    [Fact]
    public void PositionsFromTheEndAndNearHitsAreFound()
    {
        var path = CPath.CreatePolyline([new(0, 0), new(3, 0), new(3, 4)]);
        var fromEnd = path.GetPosition(5, out _, out _, out _, out _, out _, false);

        Assert.True(Near(fromEnd!.Value, new(2, 0)));
        Assert.True(Line().GetNearest(new Vector2d(50, 53), 5.0));
    }

    // The points dividing a segment are listed in the path's direction.
    [Fact]
    public void DividePositionsFollowThePath()
    {
        var path = CPath.CreatePolyline([new(0, 0), new(100, 0), new(100, 100)]);

        var map = path.GetSegmentToDividePositions([new(100, 100), new(100, 50)]);

        Assert.Equal([new Vector2d(100, 50), new Vector2d(100, 100)], map[path.Segments[1]]);
    }

    // A straight grain line becomes start, end and one arrow point.
    [Fact]
    public void AGrainLineGetsThreePointsAndNoneAtTheOrigin()
    {
        var grain = CPath.CreateLine(new(10, 10), new(110, 10)).ConvertGrainPolyline()!;

        Assert.Equal(3, grain.Vertices().Count());
        Assert.Equal(128, grain.Length, 6);
    }

    // A grain across a shape the probe crosses four times runs through the middle of a span
    // inside the shape.
    [Fact]
    public void AGrainAcrossAHollowShapeRunsThroughItsInside()
    {
        var shape = CPath.CreatePolyline([new(0, 0), new(100, 0), new(100, 100), new(0, 100), new(0, 70), new(80, 70), new(80, 30), new(0, 30)], true);

        var grain = shape.CreateGrain()!;

        var middle = (grain.Start!.Value + grain.End!.Value) * 0.5;
        Assert.True(Near(middle, new(50, 15)) || Near(middle, new(50, 85)));
    }

    // Cutting a curve keeps each piece on the curve, also where its ends are split off, and
    // leaves the path in its own direction.
    [Fact]
    public void CutPiecesOfACurveStayOnIt()
    {
        var curve = new Zenretia.Geometrics.CBezier(new(0, 0), new(0, 100), new(100, 100), new(100, 0));
        var path = new CPath(CSegment.Create([curve], false));

        var pieces = path.CutAt([curve.Evaluate(0.5)]);

        Assert.NotEmpty(pieces);
        Assert.True(Near(path.Start!.Value, new(0, 0)));
        Assert.All(pieces.SelectMany(p => p.GetFlattenPoints()), p => Assert.True(Enumerable.Range(0, 1001).Min(i => (curve.Evaluate(i / 1000.0) - p).Length) < 0.5));
    }

    // Two sections at right angles are fanned from their crossing in equal 30 degree steps, in
    // either order; the first sections of two separate closed paths are not duplicates.
    [Fact]
    public void EqualDivisionFansEvenlyBetweenTwoSections()
    {
        var a = CPath.CreatePolyline([new(10, 0), new(20, 0), new(30, 0)]);
        var b = CPath.CreatePolyline([new(0, 10), new(0, 20), new(0, 30)]);
        var r = 10 / (Math.Cos(Math.PI / 6) + Math.Sin(Math.PI / 6));
        Vector2d at30 = new(r * Math.Cos(Math.PI / 6), r / 2), at60 = new(r / 2, r * Math.Cos(Math.PI / 6));

        var lines = a.Sections[0].EqualDivideLine(b.Sections[0], [true, true], 3);
        var back = b.Sections[0].EqualDivideLine(a.Sections[0], [true, true], 3);

        Assert.Equal(2, lines.Count);
        Assert.True(Near(lines[0].Start!.Value, at30) && Near(lines[1].Start!.Value, at60));
        Assert.True(Near(back[0].Start!.Value, at60) && Near(back[1].Start!.Value, at30));
        Assert.False(Square().Sections[0].IsDuplicate(CPath.CreatePolyline([new(0, 200), new(50, 300), new(0, 300)], true).Sections[0]));
    }

    // Removing the seam of the only section of an open path clears both outer sides too.
    [Fact]
    public void RemovingTheSeamOfAnOpenPathsOnlySectionClearsBothEnds()
    {
        var section = CPath.CreatePolyline([new(0, 0), new(10, 0), new(20, 0)]).Sections[0];
        var start = section.Edges[0].StartVertex!;
        var end = section.Edges[^1].EndVertex!;
        start.SeamIn = start.SeamOut = end.SeamIn = end.SeamOut = 5;

        section.RemoveSeam();

        Assert.Equal([0.0, 0.0, 0.0, 0.0], [start.SeamIn, start.SeamOut, end.SeamIn, end.SeamOut]);
    }

    // Removing the segments from an index on takes exactly those off the path.
    [Fact]
    public void RemovingTheTailSegmentsDetachesThem()
    {
        var path = CPath.CreatePolyline([new(0, 0), new(10, 0), new(10, 10), new(0, 10)]);

        var removed = path.Segments.RemoveRange(1);

        Assert.Equal(2, removed.Length);
        Assert.Single(path.Segments);
        Assert.All(removed, s => Assert.Null(s.Path));
    }

    // A plain straight path inside the bounds is kept whole and listed as a length line, in
    // segment and in section mode.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AStraightPathIsSortedIntoTheLengthLines(bool isSegment)
    {
        var path = Line();
        var sorts = new CSorts(new Zenretia.Geometrics.BoundsD(-200, -200, 200, 200), isSegment);

        sorts.GetObjects([path]);

        Assert.Contains(path.Segments[0], sorts.LengthLines);
    }

    // Two open halves of a square, joined and asked to close, make the closed square.
    [Fact]
    public void JoiningTwoHalvesIntoAClosedOutlineClosesIt()
    {
        var first = CPath.CreatePolyline([new(0, 0), new(100, 0), new(100, 100)], false);
        var second = CPath.CreatePolyline([new(100, 100), new(0, 100), new(0, 0)], false);

        var joined = Assert.IsType<CPath>(new List<CObject> { first, second }.GetEntity([], true));

        Assert.True(joined.IsClosed);
        Assert.Equal(10000, joined.Area, 6);
    }

    // A 100 square offset outward by 10 gives the one ring of the 120 square round it.
    [Fact]
    public void OffsettingAClosedOutlineGivesTheRingRoundIt()
    {
        List<Vector2d> square = [new(0, 0), new(100, 0), new(100, 100), new(0, 100), new(0, 0)];

        var ring = Assert.Single(square.GetParallelClosedPolyPoints(10, false));

        Assert.Equal(5, ring.Count);
        Assert.Equal((-10.0, 110.0), (ring.Min(p => p.X), ring.Max(p => p.X)));
        Assert.Equal((-10.0, 110.0), (ring.Min(p => p.Y), ring.Max(p => p.Y)));
    }

    // A buffer ring handed over counter-clockwise, with its top vertex last, comes back clockwise.
    [Fact]
    public void AnAlignedBufferRingRunsClockwise()
    {
        var factory = NetTopologySuite.Geometries.GeometryFactory.Default;
        var line = factory.CreateLineString([new(0, 0), new(10, 0)]);
        foreach (var ring in new[] { new[] { new NetTopologySuite.Geometries.Coordinate(0, 0), new(10, 0), new(5, 5), new(0, 0) },
                                     [new(0, 0), new(10, 0), new(10, 10), new(0, 12), new(0, 0)] })
        {
            var aligned = CExtensions.AlignBufferRing(line, factory.CreatePolygon(ring), 2);

            Assert.False(NetTopologySuite.Algorithm.Orientation.IsCCW(aligned.Coordinates));
        }
    }

    // Hiding or clearing a selected path, or selecting it again, reports its IsSelected change.
    [Fact]
    public void ASelectionChangeIsReportedAsIsSelected()
    {
        var path = Line();
        var changes = new List<string?>();
        path.IsSelected = true;
        path.PropertyChanged += (_, e) => changes.Add(e.PropertyName);

        path.IsVisible = false;
        path.SelectAll();
        path.ClearSelection();

        Assert.Equal(3, changes.Count(n => n == nameof(CPath.IsSelected)));
        Assert.False(path.IsSelected);
    }
}
