using Microsoft.Extensions.Caching.Memory;
using ReactiveUI;
using Zenretia.Common;

namespace Zenretia.Nest.Operations;
public static class UndoHistoryExtensions
{
    public static UndoSession CreateSession(this UndoHistory history) => new UndoSession(history);
}
