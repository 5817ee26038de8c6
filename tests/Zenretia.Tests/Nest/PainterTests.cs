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
}
