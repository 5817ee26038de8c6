using SkiaSharp;
using Zenretia.CAD.Models;
using Zenretia.CAD.Painting;
using Zenretia.Numerics;

namespace Zenretia.Tests.CAD;

public class CPainterTests
{
    // A 100 by 60 outline, 8 round it, drawn 75 pixels wide: its left side at x = 8 * 75 / 116, its middle at (37.5, 24.6).
    [Fact]
    public void ADesignsPreviewStrokesThePieceOutlineAndLeavesItsInsideEmpty()
    {
        var outline = new CPath(CSegment.Create([new Vector2d(0, 0), new(100, 0), new(100, 60), new(0, 60), new(0, 0)]))
        { Layer = new CLayer(SKColors.Black, SKColors.White) { Type = CLayerType.Boundary } };
        _ = new CPiece(new CPieceData(), [outline]);
        var design = new CDesign(new CStyleData(), [outline]);

        using var bitmap = design.ScreenShot()!;

        Assert.Equal((75, 50), (bitmap.Width, bitmap.Height));
        Assert.Contains(Enumerable.Range(4, 3), x => bitmap.GetPixel(x, 25).Alpha > 0);
        Assert.Contains(Enumerable.Range(4, 3), y => bitmap.GetPixel(37, y).Alpha > 0);
        Assert.Equal(0, bitmap.GetPixel(37, 25).Alpha);
        Assert.Equal(0, bitmap.GetPixel(1, 1).Alpha);
        Assert.Equal(0, bitmap.GetPixel(20, 15).Alpha);
    }

    // A 1000 by 20 outline is flat: its preview widens it up and down, keeping its height, so the image is 4 pixels high.
    [Fact]
    public void AFlatDesignsPreviewKeepsItsHeight()
    {
        var outline = new CPath(CSegment.Create([new Vector2d(0, 0), new(1000, 0), new(1000, 20), new(0, 20), new(0, 0)]))
        { Layer = new CLayer(SKColors.Black, SKColors.White) { Type = CLayerType.Boundary } };
        _ = new CPiece(new CPieceData(), [outline]);

        using var bitmap = new CDesign(new CStyleData(), [outline]).ScreenShot()!;

        Assert.Equal((75, 4), (bitmap.Width, bitmap.Height));
    }

    // The basic painter's background is not the colour it strokes in; an arc is stroked on its
    // circle, from its start angle over its sweep.
    [Fact]
    public void TheBasicPainterStrokesAnEntityVisiblyOverItsBackground()
    {
        using var bitmap = new SKBitmap(20, 20);
        using var canvas = new SKCanvas(bitmap);
        var painter = new CBasicPainter();

        painter.DrawBackground(canvas);
        painter.DrawEntities(canvas, [CPath.CreateLine(new(0, 10.5), new(20, 10.5))]);

        Assert.NotEqual(bitmap.GetPixel(10, 2), bitmap.GetPixel(10, 10));

        painter.DrawBackground(canvas);
        painter.DrawEntities(canvas, [new Arc { Center = new(10, 10), Radius = 8, IsCCW = true, StartAngle = 90, EndAngle = 180 }]);

        Assert.NotEqual(bitmap.GetPixel(10, 2), bitmap.GetPixel(4, 15));
    }

    // A cut notch on the outline is plotted in its own colour, not left out.
    [Fact]
    public void APlottedCutNotchIsDrawn()
    {
        var segment = CSegment.Create([new Vector2d(0, 0), new(100, 0), new(100, 100), new(0, 100), new(0, 0)]);
        _ = new CPath(segment) { Layer = CLayerGroup.Instance.BoundaryLayer };
        var notch = segment.Insert(new Vector2d(50, 0))!.ToNotch(CNotchType.I);
        notch.IsCut = true;
        using var bitmap = new SKBitmap(100, 40);
        using var canvas = new SKCanvas(bitmap);
        canvas.Clear();
        canvas.Translate(0, 20);

        new CPainter().DrawPlottingNotch(canvas, notch);

        Assert.Contains(Enumerable.Range(0, 40), y => bitmap.GetPixel(50, y).Alpha > 0);
    }
}
