/*
 * Bundles several undo steps into one, which counts as empty when every child is empty, including
 * when it holds none.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.Nest.Operations
{
	public class MementoGroup : IMemento
	{
		readonly List<IMemento> items;

		public List<IMemento> Items => items;

		public List<IMemento> Mementos => items;

		public Boolean IsEmpty() => Items.All(x => x.IsEmpty());

		public MementoGroup(IEnumerable<IMemento> items)
		{
			this.items = items.ToList();
		}

		public IEnumerable<IMemento> Execute(UndoContext context)
		{
			// Children run in reverse list order, so the last-added step runs first, and their
			// redo steps stream out lazily.
			foreach (IMemento memento in this.Items.AsEnumerable().Reverse())
				foreach (IMemento redo in memento.Execute(context))
					yield return redo;
		}
	}
}
