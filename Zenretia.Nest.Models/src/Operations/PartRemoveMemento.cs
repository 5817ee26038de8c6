/*
 * Keeps only a part's ID; executing it deletes the part with that ID from the context's
 * destination on enumeration and streams on the redo steps the delete yields.
 */
using System;
using System.Collections.Generic;

namespace Zenretia.Nest.Operations
{
	using Models;

	public class PartRemoveMemento : Memento
	{
		readonly Int64 partID;

		public Int64 PartID => partID;

		public PartRemoveMemento(MkPart part)
		{
			this.partID = part.PartID();
		}

		public override IEnumerable<IMemento> Execute(UndoContext ctx)
		{
			using IEnumerator<IMemento> remover =
				ctx.Destination
				.Part
				.Delete(ctx.Destination.Global.FindPart(this.PartID))
				.GetEnumerator();

			while (remover.MoveNext())
				yield return remover.Current;
		}
	}
}
