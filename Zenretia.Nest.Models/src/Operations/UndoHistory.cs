using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Caching.Memory;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Common;

namespace Zenretia.Nest.Operations;
public partial class UndoHistory : ReactiveObject
{
    public UndoHistory(Func<UndoContext> createContext, Action<UndoContext, long>? afterExecute)
    {
        if (createContext is null)
            throw new ArgumentNullException(nameof(createContext));

        CreateContext = createContext;
        AfterExecute = afterExecute;
    }

    public Func<UndoContext> CreateContext { get; }
    public Action<UndoContext, long>? AfterExecute { get; }

    [Reactive] public partial bool CanUndo { get; private set; }
    [Reactive] public partial bool CanRedo { get; private set; }

    DateTime? LastExecutedTimestamp { get; set; }

    protected readonly Stack<IMemento> undoStack = [];
    protected readonly Stack<IMemento> redoStack = [];

    void UpdateUndoRedoState()
    {
        CanUndo = undoStack.Count > 0;
        CanRedo = redoStack.Count > 0;
    }

    static readonly TimeSpan mergingThreshold = TimeSpan.FromSeconds(1);

    /// <summary>
    /// Clear undo and redo stacks
    /// </summary>
    public void Clear()
    {
        undoStack.Clear();
        redoStack.Clear();
        UpdateUndoRedoState();
    }

    /// <summary>
    /// Undo the last executed operation
    /// </summary>
    /// <returns>If there was anything to undo</returns>
    public bool Undo()
    {
        if (undoStack.Count is 0)
            throw new InvalidOperationException("Can not undo as the undo stack is empty.");

        LastExecutedTimestamp = null;

        var context = CreateContext();

        List<IMemento> mementos;
        IMemento memento;

        mementos = [.. undoStack.Pop().Restore(context)];

        memento = mementos.Count is 1 ? mementos.First() : Memento.Merge(mementos);

        // push memento into redo stack

        redoStack.Push(memento);

        UpdateUndoRedoState();

        var after = AfterExecute;
        if (after is not null)
        {
            var now = Time.PresentTimestamp;
            after(context, now);
        }

        return true;
    }

    /// <summary>
    /// Redoes the operation that was last undone if any
    /// </summary>
    /// <returns>If there was anything to redo</returns>
    public bool Redo()
    {
        if (redoStack.Count is 0)
            throw new InvalidOperationException("Can not undo as the undo stack is empty.");

        LastExecutedTimestamp = null;

        var context = CreateContext();

        List<IMemento> mementos;
        IMemento memento;

        mementos = [.. redoStack.Pop().Restore(context)];

        memento = mementos.Count is 1 ? mementos.First() : Memento.Merge(mementos);

        // push memento into undo stack

        undoStack.Push(memento);

        UpdateUndoRedoState();

        var after = AfterExecute;
        if (after is not null)
        {
            var now = Time.PresentTimestamp;
            after(context, now);
        }

        return true;
    }

    public bool Execute(Func<UndoContext, IEnumerable<IMemento>> operation, bool canMerge = false)
    {
        var context = CreateContext();
        var mementos = operation(context).ToList();
        IMemento memento = mementos.Count is 1 ? mementos.First() : Memento.Merge(mementos);

        if (memento.IsEmpty())
            return false;
        if (!MergeIntoLastGroup(memento, canMerge))
        {
            if (!RecordMemento(memento))
                return false;
        }

        var now = Time.PresentTimestamp;

        var after = AfterExecute;
        if (after is not null)
            after(context, now);

        return true;
    }

    public bool Execute(Func<UndoContext, IMemento> operation, bool canMerge = false)
    {
        var context = CreateContext();

        var memento = operation(context);

        if (memento.IsEmpty())
            return false;
        if (!MergeIntoLastGroup(memento, canMerge))
        {
            if (!RecordMemento(memento))
                return false;
        }

        var now = Time.PresentTimestamp;

        var after = AfterExecute;
        if (after is not null)
            after(context, now);

        return true;
    }

    internal bool RecordMemento(IMemento memento)
    {
        if (memento.IsEmpty())
            return false;

        // push memento into undo stack
        undoStack.Push(memento);

        redoStack.Clear();

        UpdateUndoRedoState();

        return true;
    }

    bool IsOfSameType(IMemento memento)
    {
        if (undoStack.Count is 0 || LastExecutedTimestamp is not { } lastExecuted || DateTime.UtcNow - lastExecuted >= mergingThreshold)
            return false;

        var type = memento.GetType();

        var lastMementoInStack = undoStack.Peek();

        MementoGroup? lastMementosInStack;
        int isSameType;
        if ((lastMementosInStack = lastMementoInStack as MementoGroup) is not null)
            isSameType = lastMementosInStack.Mementos.First().GetType() == type ? 1 : 0;
        else if (lastMementoInStack is Memento)
            isSameType = lastMementoInStack.GetType() == type ? 1 : 0;
        else
            isSameType = 1;

        return isSameType is not 0;
    }

    internal bool MergeIntoLastGroup(IMemento memento, bool canMerge)
    {
        if (!canMerge)
        {
            LastExecutedTimestamp = null;
            return false;
        }

        if (!IsOfSameType(memento))
        {
            LastExecutedTimestamp = DateTime.UtcNow;
            return false;
        }

        var lastMementoInStack = undoStack.Peek();
        if (lastMementoInStack is not MementoGroup lastMementosInStack)
        {
            lastMementosInStack = Memento.Merge([lastMementoInStack]);
            undoStack.Pop();
            undoStack.Push(lastMementosInStack);
        }

        lastMementosInStack.Mementos.Add(memento);
        return true;
    }
}
