namespace Zenretia.Nest.Operations;

public interface IMemento {
  bool IsEmpty();
  IEnumerable<IMemento> Execute(UndoContext context);
}
