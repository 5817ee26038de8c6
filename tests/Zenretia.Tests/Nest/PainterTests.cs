using SkiaSharp;
using Zenretia.Nest.Models;
using Zenretia.Nest.Operations;
using Zenretia.Nest.Painting;
using Zenretia.Numerics;

namespace Zenretia.Tests.Nest;

public class PainterTests
{
    [Fact]
    public void ThePainterFillsAPlacedPieceWhereItLies()
    {
        var size = new MkSize("M", true);
        var marker = Markers.Create(200, 400, Markers.Bundle((size, 1)), Markers.Part(size, new MkPieceShape(100, 40), "back"));
        var place = marker.Parts.Single();
        new UndoHistory(() => new UndoContext(marker), null).Execute(c =>
            [c.AddPlace(marker, place), c.SetPlaceAngleOffset(place, 0, new Clipper2Lib.Point64(50 * MkPart.ExactScale, 60 * MkPart.ExactScale))]);

        using var bitmap = new SKBitmap(400, 200);
        using (var canvas = new SKCanvas(bitmap))
        {
            var painter = new MkPainter();
            painter.DrawBackground(canvas, marker.Width, marker.Margin);
            painter.DrawPlaces(canvas, marker);
        }

        var background = bitmap.GetPixel(300, 150);
        var inside = bitmap.GetPixel(100, 80);
        Assert.Equal(SKColors.Ivory, background);
        Assert.NotEqual(background, inside);
        Assert.Equal(255, inside.Alpha);
        Assert.Equal(background, bitmap.GetPixel(100, 110));
        Assert.Equal(background, bitmap.GetPixel(160, 80));
        Assert.Equal(inside, bitmap.GetPixel(60, 95));
    }

    [Fact]
    public void AnArrowBendsAtItsHead()
    {
        var end = new SKPoint(100, 0);
        using var arrow = SKPathArrowBuilder.CreateArrowPath(new SKPoint(0, 0), end);

        // the head's point lies 7.5 (0.75 cm) back from the end, 11 degrees off the line
        Assert.Equal(7.5, SKPoint.Distance(arrow[1], end), 3);
        Assert.Equal(7.5 * Math.Sin(11 * Math.PI / 180), Math.Abs(arrow[1].Y), 3);
    }

    [Fact]
    public void PartsOfOneShapeDrawTheirOwnFolderInternals()
    {
        var size = new MkSize("M", true);
        var shape = new MkPieceShape(100, 40);
        shape.MkInternals.Add(new NetTopologySuite.Geometries.LineSegment(10, 20, 90, 20));
        var arrowed = Markers.Part(size, shape, "back");
        var lined = Markers.Part(size, shape, "front");
        lined.FolderCount = 7;

        var cache = new SKShapeCache();
        Assert.True(cache.TryGet(arrowed, out var arrow));
        Assert.True(cache.TryGet(lined, out var line));
        Assert.Equal(3, arrow.InternalPath.PointCount);
        Assert.Equal(2, line.InternalPath.PointCount);
    }
}
