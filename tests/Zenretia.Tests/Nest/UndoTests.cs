using Zenretia.CAD.Models;
using Zenretia.Nest.Models;
using Zenretia.Nest.Operations;
using Zenretia.Numerics;

namespace Zenretia.Tests.Nest;

public class UndoTests
{
    [Fact]
    public void APlaceTurnedAndMovedIsUndoneAndRedone()
    {
        var size = new MkSize("M", true);
        var marker = Markers.Create(500, 2000, Markers.Bundle((size, 1)),
            Markers.Part(size, new MkPieceShape(100, 40), "back", rotation: PieceRotation.Fourway));
        var place = marker.Parts.Single();
        var history = new UndoHistory(() => new UndoContext(marker), null);

        Assert.True(history.Execute(c => c.AddPlace(marker, place)));
        var placed = (place.PlaceAngle, place.PlaceBounds);
        Assert.True(history.Execute(c => c.RotatePlace([place], false)));
        Assert.True(history.Execute(c => c.MovePlace(marker, [place], new Vector2d(30, 20), false)));
        var turnedAndMoved = (place.PlaceAngle, place.PlaceBounds);

        Assert.Equal(90, turnedAndMoved.PlaceAngle);
        Assert.Equal(40, turnedAndMoved.PlaceBounds.Width, 0.01);
        Assert.Equal(100, turnedAndMoved.PlaceBounds.Height, 0.01);
        Assert.Equal(placed.PlaceBounds.Center() + new Vector2d(30, 20), turnedAndMoved.PlaceBounds.Center(), (a, b) => (a - b).Length < 0.01);

        history.Undo();
        history.Undo();
        Assert.Equal(placed.PlaceAngle, place.PlaceAngle);
        Assert.Equal(placed.PlaceBounds.Min, place.PlaceBounds.Min, (a, b) => (a - b).Length < 0.01);
        Assert.True(history.CanRedo);

        history.Redo();
        history.Redo();
        Assert.Equal(turnedAndMoved.PlaceAngle, place.PlaceAngle);
        Assert.Equal(turnedAndMoved.PlaceBounds.Min, place.PlaceBounds.Min, (a, b) => (a - b).Length < 0.01);
        Assert.False(history.CanRedo);
    }

    [Fact]
    public void APlaceSlidesLeftAndDownToTheMarkerEdges()
    {
        var size = new MkSize("M", true);
        var marker = Markers.Create(500, 2000, Markers.Bundle((size, 1)),
            Markers.Part(size, new MkPieceShape(100, 40), "back"));
        var place = marker.Parts.Single();
        var history = new UndoHistory(() => new UndoContext(marker), null);
        history.Execute(c => c.AddPlace(marker, place));
        history.Execute(c => c.MovePlace(marker, [place], new Vector2d(300, 200), false));

        Assert.True(history.Execute(c => c.SlidePlaces(marker, [place], new Vector2d(-1, 0))));
        Assert.True(history.Execute(c => c.SlidePlaces(marker, [place], new Vector2d(0, -1))));

        Assert.Equal(0, place.PlaceBounds.Left, 0.1);
        Assert.Equal(0, place.PlaceBounds.Top, 0.1);
    }

    /// <summary>A front and a back on a 1500 mm wide marker with a 5 mm margin, dropped as the layout drops a part.</summary>
    static (MkMarker Marker, MkPart Front, MkPart Back, UndoHistory History) FrontAndBack()
    {
        var size = new MkSize("M", true);
        var marker = Markers.Create(1500, 3000, Markers.Bundle((size, 1)),
            Markers.Part(size, new MkPieceShape(400, 300), "front"), Markers.Part(size, new MkPieceShape(300, 250), "back"));
        marker.Margin = 5;
        return (marker, marker.Parts[0], marker.Parts[1], new UndoHistory(() => new UndoContext(marker), null));
    }

    static void Drop(UndoHistory history, MkMarker marker, MkPart part, double x, double y, bool magnetic)
    {
        var unit = marker.GetPlaceableUnits([part], [.. marker.Places], 1, false).Single();
        unit.PlaceOffset = new Vector2d(x, y);
        unit.PlaceAngle = unit.DefaultAngle;
        Assert.True(history.Execute(c => c.AddPlace(marker, unit, magnetic)));
    }

    [Fact]
    public void ADropOntoAPlaceMarksBothOverlappedAndItsUndoNeither()
    {
        var (marker, front, back, history) = FrontAndBack();
        Drop(history, marker, front, 100, 100, false);
        Assert.False(front.Overlapping);

        Drop(history, marker, back, 300, 200, false);
        Assert.True(front.Overlapping);
        Assert.True(back.Overlapping);

        history.Undo();
        Assert.False(front.Overlapping);
        history.Redo();
        Assert.True(front.Overlapping);
        Assert.True(back.Overlapping);
    }

    [Fact]
    public void AMagneticDropAcrossTheWidthEndsInsideTheMargin()
    {
        var (marker, _, back, history) = FrontAndBack();
        Drop(history, marker, back, 1500, 1300, true);

        Assert.InRange(back.PlaceBounds.Bottom, 1300, 1495.01);
        Assert.False(back.OutOfBounds);
    }
}
