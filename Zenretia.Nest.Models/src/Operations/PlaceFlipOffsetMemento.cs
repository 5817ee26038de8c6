/*
 * Records a part's id with a flip state and offset, taken from the part unless given explicitly.
 * Execute finds the part by id and yields the memento returned by SetFlipOffset.
 */
using System.Collections.Generic;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations;

public class PlaceFlipOffsetMemento : Memento
{
	private readonly long placeId;

	public bool IsFlipped { get; }

	public Clipper2Lib.Point64 Offset64 { get; }

	/// <summary>
	/// Captures the part's current flip and offset, so executing later puts these values back.
	/// </summary>
	public PlaceFlipOffsetMemento(MkPart place)
		: this(place, place.IsPlaceFlipped, place.Offset64)
	{
	}

	public PlaceFlipOffsetMemento(MkPart place, bool isFlipped, Clipper2Lib.Point64 offset64)
	{
		placeId = place.Id;
		IsFlipped = isFlipped;
		Offset64 = offset64;
	}

	public override IEnumerable<IMemento> Execute(UndoContext context)
	{
		MkPart place = context.GetPart(placeId);
		yield return context.SetFlipOffset(place, IsFlipped, Offset64, true);
	}
}
