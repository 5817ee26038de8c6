/*
 * Snapshots a part's placement state (group, angle, manual flags, flip, offset, checked flag,
 * index) when constructed. Execute recreates the part from its id, reapplies that state, adds it
 * to the context's marker and yields the memento that AddPart returns.
 */
using System.Collections.Generic;
using Zenretia.CAD.Models;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations;

public class PlaceAddMemento(MkMarker marker, MkPart place) : Memento
{
	private readonly long placeId = place.Id;

	private readonly long groupId = place.GroupId;

	private readonly double angle = place.PlaceAngle;

	private readonly bool angleManual = place.AngleManual;

	private readonly bool isFlipped = place.IsPlaceFlipped;

	private readonly Clipper2Lib.Point64 offset64 = place.Offset64;

	private readonly bool offsetManual = place.OffsetManual;

	private readonly bool isChecked = place.IsChecked;

	private readonly int index = place.Index;

	public override IEnumerable<IMemento> Execute(UndoContext ctx)
	{
		MkMarker marker = ctx.Marker;
		MkPart place = ctx.RestorePart(placeId);
		place.GroupId = groupId;
		place.PlaceAngle = angle;
		place.AngleManual = angleManual;
		place.IsPlaceFlipped = isFlipped;
		place.Offset64 = offset64;
		place.OffsetManual = offsetManual;
		place.IsChecked = isChecked;
		yield return ctx.AddPart(marker, place, false);
		// Runs only when the caller enumerates past the yielded memento, so the saved index is
		// applied after AddPart and is skipped if enumeration stops at the first item.
		place.Index = index;
	}
}
