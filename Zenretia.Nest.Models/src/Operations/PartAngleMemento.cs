/*
 * Stores a part's angle by ID; Execute restores that angle and yields a memento of the replaced
 * angle as its inverse.
 */
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations;

public class PartAngleMemento(MkPart part, double angle) : Memento {
	private readonly long _partID = part.ID;
	private readonly double _angle = angle;

	public long PartID => _partID;

	public double Angle => _angle;

	public PartAngleMemento(MkPart part) : this(part, part.Angle) { }

	public override IEnumerable<IMemento> Execute(UndoContext ctx) {
		var part = ctx.MkGroup.FindPart(PartID)!;
		var angle = Angle;
		// The assignment runs only after the caller enumerates past this yield.
		yield return new PartAngleMemento(part);
		part.Angle = angle;
	}
}
