namespace Zenretia.CAD.Models;

/// <summary>
/// Per-group merge state.
/// </summary>
public sealed record SizeMergeGroup(
    string PieceName,
    SizeMergeStatus Status,
    SizeMergeSkipReason? Reason,
    string Detail,
    int PieceCount,
    int ApproximatedPoints = 0,
    int UnmatchedEntities = 0);
