using System.Collections.Generic;

namespace Zenretia.CAD.Models;

/// <summary>
/// Applies a piece where the user changed a real POM value. Each POM data type that
/// supports a write-back has a registered <see cref="PomApplyHandler"/>; items without
/// one cannot be applied.
/// </summary>
public static class CPOMApplier
{
    private static readonly Dictionary<POMDataType, PomApplyHandler> iei;

    internal static void AddApplier(POMDataType type, PomApplyHandler handler)
    {
        // Indexer assignment replaces a handler already registered for the type instead of
        // throwing on a duplicate key.
        iei[type] = handler;
    }

    internal static bool HasApplier(POMDataType type)
    {
        return iei.ContainsKey(type);
    }

    /// <summary>
    /// True iff a write-back handler is registered for this POM data type and it
    /// supports the given direction.
    /// </summary>
    public static bool CanApply(POMDataType type, POMApplyDirection direction)
    {
        return
            (iei.TryGetValue(type, out var handler) && handler.CanApply(direction));
    }

    /// <summary>
    /// Writes the changed POM value of <paramref name="item"/> back into
    /// <paramref name="piece"/>. A zero delta, an unregistered item type or an
    /// unsupported direction applies nothing.
    /// </summary>
    public static bool TryApply(CPiece piece, CPOMItem item, POMApplyDirection direction, double deltaMm)
    {
        // Exact comparison, so only a delta of precisely zero is skipped and any tiny non-zero
        // value still reaches the handler. A false result here does not mean the type is
        // unsupported.
        if (deltaMm == 0.0)
        {
            return false;
        }

        if (!iei.TryGetValue(item.Type, out var handler))
        {
            return false;
        }

        // Checked here so a handler's TryApply is never called with a direction it rejects.
        if (!handler.CanApply(direction))
        {
            return false;
        }

        return handler.TryApply(piece, item, direction, deltaMm);
    }

    static CPOMApplier()
    {
        var table = new Dictionary<POMDataType, PomApplyHandler>();

        table[POMDataType.Q_SHOULDER_SEAM_WIDTH] = new ArcOffsetRule();

        // Each type gets its own handler instance, even where several types share a handler class.
        table[POMDataType.Q_KNEEDIAMETER] = new FallbackLandmarkPomRule();
        table[POMDataType.Q_KNEE_CIRCUMFERENCE] = new FallbackLandmarkPomRule();

        table[POMDataType.Q_INNER_DIAMETER] = new ArcTrimRule();
        table[POMDataType.Q_APEX_CURVE_DIM_APEX_CURVE_VERTEX] = new ArcTrimRule();

        table[POMDataType.Q_FRONT_PATTERN_SQUARE] = new LandmarkEdgePomRule();
        table[POMDataType.Q_SKIRT_WAIST_GIRTH] = new LandmarkEdgePomRule();
        table[POMDataType.Q_SKIRT_LENGTH] = new LandmarkEdgePomRule();
        table[POMDataType.Q_FRONT_BOTTOM_CIRCUMFERENCE_HALF] = new LandmarkEdgePomRule();
        table[POMDataType.Q_SMOCK_LENGTH] = new LandmarkEdgePomRule();

        table[POMDataType.Q_FRONT_WIDTH] = new DirectPathPomRule();

        // Assigned only after every entry is in place.
        iei = table;
    }
}
