using Clipper2Lib;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations;

/// <summary>The names under which the mementos call back into the context.</summary>
public partial class UndoContext
{
    public MkMarker MkGroup => Marker;

    public MkMarker GetMarker() => Marker;

    public MkPart? FindInstance(long id) => GetPart(id);

    public MkPart? FindInstance(long id, MkMarker marker) => marker.FindPart(id);

    public MkPart? GetPart(long partID, MkMarker marker) => marker.FindPart(partID);

    /// <summary>A part taken off the marker is still one of its parts: the one with the id.</summary>
    public MkPart RestorePart(long partID) => GetPart(partID)!;

    public IMemento AddPart(MkMarker marker, MkPart place, bool magnetic) => AddPlace(marker, place, magnetic);

    public IMemento RemovePart(MkPart place, bool resetPlaceFlip) => RemovePlace(place, resetPlaceFlip);

    public IMemento SetLocked(MkPart place, bool isLocked) => SetPlaceLock(place, isLocked);

    public IMemento SetGroup(MkPart place, long groupID) => SetPlaceGroup(place, groupID);

    public IMemento SetAngleOffset(MkPart place, double angle, Point64 offset64, bool? manual, bool allowLocked) =>
        SetPlaceAngleOffset(place, angle, offset64, manual, allowLocked);

    public IMemento SetFlipOffset(MkPart place, bool isFlipped, Point64 offset64, bool allowLocked) =>
        SetPlaceFlipOffset(place, isFlipped, offset64, allowLocked);
}
