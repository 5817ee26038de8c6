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
}
