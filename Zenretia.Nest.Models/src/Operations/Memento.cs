/*
 * Base for undo steps: executing a memento against an UndoContext yields further mementos, while
 * the shared Empty instance yields none and is the only kind reporting IsEmpty.
 */
namespace Zenretia.Nest.Operations
{
	public abstract class Memento : IMemento
	{
		private static readonly IMemento empty = new EmptyMemento();

		internal class EmptyMemento : Memento
		{
			public override bool IsEmpty() => true;
			public override IEnumerable<IMemento> Execute(UndoContext context)
			{
				yield break;
			}
		}

		public static IMemento Empty => empty;

		public static MementoGroup Merge(IEnumerable<IMemento> mementos) => new(mementos);

		public abstract IEnumerable<IMemento> Execute(UndoContext context);
		public virtual bool IsEmpty() => false;
	}
}
