namespace Zenretia.CAD.Models;

/// <summary>
/// Writes a changed POM value back into the outline of a piece.
/// </summary>
public interface PomApplyHandler
{
    /// <summary>
    /// True when the handler can apply a change in <paramref name="direction"/>.
    /// </summary>
    bool CanApply(POMApplyDirection direction);

    /// <summary>
    /// Moves the outline of <paramref name="piece"/> so that <paramref name="item"/> measures
    /// <paramref name="deltaMm"/> more; false when nothing could be applied.
    /// </summary>
    bool TryApply(CPiece piece, CPOMItem item, POMApplyDirection direction, double deltaMm);
}
