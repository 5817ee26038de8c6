/*
 * Records a part's id with an angle and offset (the part's current ones by default, or explicitly
 * given values) plus its current manual-angle flag. Execute looks the part up by id and yields
 * whatever SetAngleOffset returns.
 */
using System.Collections.Generic;
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations;

public class PlaceAngleOffsetMemento : Memento
{
	private readonly long placeId;

	public double Angle { get; }

	public Clipper2Lib.Point64 Offset64 { get; }

	public bool AngleManual { get; }

	public PlaceAngleOffsetMemento(MkPart place)
		: this(place, place.PlaceAngle, place.Offset64)
	{
	}

	public PlaceAngleOffsetMemento(MkPart place, double angle, Clipper2Lib.Point64 offset64)
	{
		placeId = place.Id;
		Angle = angle;
		Offset64 = offset64;
		// Always read from the part, even when angle and offset are passed in explicitly.
		AngleManual = place.AngleManual;
	}

	public override IEnumerable<IMemento> Execute(UndoContext context)
	{
		MkPart place = context.GetPart(placeId);
		yield return context.SetAngleOffset(place, Angle, Offset64, AngleManual, true);
	}
}
