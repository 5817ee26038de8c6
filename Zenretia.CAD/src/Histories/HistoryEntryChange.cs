namespace Zenretia.CAD.Histories;

/// <summary>
/// Describes how a <see cref="History"/> changes when the owning entry
/// executes, undoes, or redoes its command.
/// </summary>
public enum HistoryEntryChange
{
    /// <summary>
    /// The command executes normally, clearing any redo entries.
    /// </summary>
    Executed,

    /// <summary>
    /// The command is undone, so its entry can be redone.
    /// </summary>
    Undone,

    /// <summary>
    /// The command is redone, preserving the remaining redo chain.
    /// </summary>
    Redone,
}
