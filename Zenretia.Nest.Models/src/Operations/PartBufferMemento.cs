/*
 * Keeps a part's buffer by ID; Execute captures the current buffer as the inverse memento, then
 * sets the stored one.
 */
using Zenretia.Nest.Models;

namespace Zenretia.Nest.Operations;

public class PartBufferMemento(MkPart part, double buffer) : Memento {
	private readonly long _partID = part.ID;
	private readonly double _buffer = buffer;

	public long PartID => _partID;

	public double Buffer => _buffer;

	public PartBufferMemento(MkPart part) : this(part, part.Buffer) { }

	public override IEnumerable<IMemento> Execute(UndoContext ctx) {
		var part = ctx.MkGroup.FindPart(PartID)!;
		var buffer = Buffer;
		// With a current buffer of 2 and a stored one of 5, this yields a memento holding 2, then
		// sets the buffer to 5.
		yield return new PartBufferMemento(part);
		part.Buffer = buffer;
	}
}
