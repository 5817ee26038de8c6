using Clipper2Lib;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations;

/// <summary>Puts a place back where it was before a move.</summary>
public class PlaceMoveMemento(MkPart place) : Memento
{
    private readonly long placeId = place.ID;

    public Point64 Offset64 { get; } = place.Offset64;

    public override IEnumerable<IMemento> Execute(UndoContext context)
    {
        MkPart place = context.GetPart(placeId);
        var redo = new PlaceMoveMemento(place);
        place.Offset64 = Offset64;
        place.InvalidatePreview();
        place.Marker?.InvalidatePreview(place);
        yield return redo;
    }
}
