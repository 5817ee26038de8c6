/*
 * Holds a part's PieceRotation by ID; Execute yields the previous rotation as a memento, then
 * applies the stored one.
 */
using Zenretia.Nest.Models;
using Zenretia.CAD.Models;

namespace Zenretia.Nest.Operations;

public class PartRotationMemento(MkPart part, PieceRotation rotation) : Memento {
	private readonly long _partID = part.ID;
	private readonly PieceRotation _rotation = rotation;

	public long PartID => _partID;

	public PieceRotation Rotation => _rotation;

	public PartRotationMemento(MkPart part) : this(part, part.Rotation) { }

	public override IEnumerable<IMemento> Execute(UndoContext ctx) {
		var part = ctx.MkGroup.FindPart(PartID)!;
		var rotation = Rotation;
		yield return new PartRotationMemento(part);
		// The rotation stays unchanged if the caller stops enumerating at the yield.
		part.Rotation = rotation;
	}
}
