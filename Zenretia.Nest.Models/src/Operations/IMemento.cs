namespace Zenretia.Nest.Operations;

public interface IMemento {
  bool IsEmpty();
  IEnumerable<IMemento> Execute(UndoContext context);

  /// <summary>Undoes (or redoes) the step and hands back the steps that reverse it.</summary>
  IEnumerable<IMemento> Restore(UndoContext context) => Execute(context);
}
