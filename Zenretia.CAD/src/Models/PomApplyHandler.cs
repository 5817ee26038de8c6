using Zenretia.Numerics;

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

/// <summary>
/// The walk and the move that the POM rules share: the vertices from a measured edge back to a
/// landmark are moved together, so the measure grows by the change and the rest of the outline
/// keeps its shape.
/// </summary>
internal static class ApplyPOMHelper
{
    /// <summary>
    /// The vertices of the first landmark, or of the second when the first has none; null when
    /// neither is marked.
    /// </summary>
    public static List<CVertex>? GetLandmarkVertices(this Dictionary<LandmarkPoint, List<CVertex>> landmarks, LandmarkPoint first, LandmarkPoint second)
    {
        if (landmarks.TryGetValue(first, out var vertices) && vertices.Count > 0)
            return vertices;
        return landmarks.TryGetValue(second, out vertices) && vertices.Count > 0 ? vertices : null;
    }

    public static bool TryWalkCounterClockwise(CPath path, CEdge start, List<CVertex> stops, double delta, List<(CVertex, Vector2d, Vector2d)> anchors) =>
        TryWalkCounterClockwise(path, start, stops, stops.Contains, delta, anchors);

    /// <summary>
    /// Walks back from the start of <paramref name="start"/> to the first stop vertex, and records
    /// each vertex met, the stop included, with its place now and its place moved by
    /// <paramref name="delta"/> along the edge away from its end. False when no stop is met
    /// within one round of the path.
    /// </summary>
    public static bool TryWalkCounterClockwise(CPath path, CEdge start, List<CVertex> stops, Func<CVertex, bool> isStop, double delta, List<(CVertex, Vector2d, Vector2d)> anchors)
    {
        if (start.PrevVertex is not CVertex vertex || start.NextVertex is not CVertex end)
            return false;

        var direction = vertex.Position - end.Position;
        if (direction.Length <= 0)
            return false;
        var offset = direction * (delta / direction.Length);

        var walked = new List<(CVertex, Vector2d, Vector2d)>();
        int limit = path.Vertices().Count();
        for (int i = 0; i <= limit && vertex is not null; i++)
        {
            walked.Add((vertex, vertex.Position, vertex.Position + offset));
            if (isStop(vertex))
            {
                anchors.AddRange(walked);
                return true;
            }
            vertex = vertex.PrevEdge?.PrevVertex;
        }
        return false;
    }

    /// <summary>
    /// Moves every recorded vertex to its new place, once, and lets the piece measure itself anew.
    /// </summary>
    public static void Apply(CPiece piece, CPath path, List<(CVertex, Vector2d, Vector2d)> anchors)
    {
        foreach (var (vertex, _, target) in anchors.DistinctBy(a => a.Item1))
            vertex.Position = target;
        path.InvalidateGeometry();
        piece.InvalidateGeometry();
    }
}
