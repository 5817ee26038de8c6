/*
 * Captures a part's quantity by ID; Execute yields the replaced quantity as the inverse memento.
 */
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations;

public class PartQuantityMemento(MkPart part, int quantity) : Memento {
	private readonly long _partID = part.ID;
	private readonly int _quantity = quantity;

	public long PartID => _partID;

	public int Quantity => _quantity;

	public PartQuantityMemento(MkPart part) : this(part, part.Quantity) { }

	public override IEnumerable<IMemento> Execute(UndoContext ctx) {
		// The part must still be in ctx.MkGroup, since the lookup result is used without a null
		// check.
		var part = ctx.MkGroup.FindPart(PartID)!;
		var quantity = Quantity;
		yield return new PartQuantityMemento(part);
		part.Quantity = quantity;
	}
}
