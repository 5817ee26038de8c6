namespace Zenretia.CAD.Models;

/// <summary>
/// Which of the optional invariant checks run.
/// </summary>
public sealed class InvariantOptions
{
    /// <summary>Also checks the design's entities that belong to no piece.</summary>
    public bool CheckDiagram { get; init; } = true;

    /// <summary>Also checks the edges of every section of a path.</summary>
    public bool CheckSectionEdges { get; init; } = true;
}
