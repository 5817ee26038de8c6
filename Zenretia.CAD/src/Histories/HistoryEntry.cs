using System.Collections.Generic;
using Zenretia.CAD.Models;

namespace Zenretia.CAD.Histories
{
    public sealed record HistoryEntry(
        IMemento Memento,
        string? Label = null,
        string? Context = null,
        IReadOnlyList<CObject>? Targets = null)
    {
        /// <summary>
        /// The same entry holding the memento that reverses the one just executed.
        /// </summary>
        public HistoryEntry WithMemento(IMemento memento) => this with { Memento = memento };
    }
}
