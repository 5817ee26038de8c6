using System.Collections.Generic;
using Zenretia.CAD.Models;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations;

/// <summary>
/// Memento that removes a place when executed.
/// </summary>
public class PlaceRemoveMemento(MkMarker marker, MkPart place) : Memento
{
	private readonly long placeId = place.Id;

	/// <summary>
	/// Executes the memento.
	/// </summary>
	/// <returns>A list of mementos, each one memento per action.</returns>
	public override IEnumerable<IMemento> Execute(UndoContext context)
	{
		MkMarker marker = context.Marker;
		MkPart place = context.GetPart(placeId, marker);
		yield return context.RemovePart(place, true);
	}
}
