namespace Zenretia.Nest.Operations;

/// <summary>The step of an operation that changed nothing: nothing to undo.</summary>
public class VoidMemento : Memento
{
    public override bool IsEmpty() => true;

    public override IEnumerable<IMemento> Execute(UndoContext context)
    {
        yield break;
    }
}
