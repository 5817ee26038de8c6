using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Caching.Memory;
using ReactiveUI;
using SkiaSharp;
using Zenretia.Common;

namespace Zenretia.Nest.Operations;
public class UndoSession : IDisposable
{
    readonly UndoHistory history;
    readonly UndoContext context;

   
    UndoHistory History => history;
    UndoContext Context => context;

    bool dirty;


    public UndoSession(UndoHistory history)
    {
        this.history = history;

        this.context = history.CreateContext();
    }

    public bool Execute(Func<UndoContext, IEnumerable<IMemento>> operation, bool canMerge = false)
    {
        var executed = ExecuteCore(operation, canMerge);
        dirty |= executed;
        return executed;
    }

    public bool ExecuteCore(Func<UndoContext, IEnumerable<IMemento>> operation, bool canMerge = false)
    {
        var mementos = operation(Context).Where(m => !m.IsEmpty()).ToList();

        if (mementos.Count is 0) return false;

        IMemento memento;
        if (mementos.Count == 1)
        {
            var mm = mementos.First();
            memento = mm;
        }
        else
            memento = Memento.Merge(mementos);

        if (!History.MergeIntoLastGroup(memento, canMerge) && !History.RecordMemento(memento))
            return false;
        return true;
    }

    public bool Save()
    {
        var now = Time.PresentTimestamp;

        var after = History.AfterExecute;
        if (after is not null)
            after(Context, now);

        return true;
    }

    public void Dispose()
    {
    }
}
