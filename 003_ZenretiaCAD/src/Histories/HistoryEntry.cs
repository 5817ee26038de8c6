using System.Collections.Generic;
using Zenretia.CAD.Models;

namespace Zenretia.CAD.Histories
{
    public sealed record HistoryEntry(
        IMemento Memento,
        string? Label = null,
        string? Context = null,
        IReadOnlyList<CObject>? Targets = null);
}
