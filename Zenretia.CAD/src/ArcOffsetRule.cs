/*
 * Stretches or shrinks a piece's outer path by moving one or both ends of a measured vertex pair
 * along the line that joins them. TryApply gets the pair from GetMeasurementVertexPair. That
 * method first tries GetAxisVertexPair, which orders the neck and shoulder vertices using the
 * piece's any-direction constraint. If that yields nothing, it falls back to PairWithFirst and
 * FirstVertexAtLandmarks. The shifts are gathered into one list through
 * PathEdgeSolver.CollectOffsetSegments and written to the piece only by the final
 * ApplyPieceOffsets call. The POMConstraintType enum it reads is declared at the end.
 */
using System.Collections.Generic;
using System.Linq;
using Zenretia.CAD.Models;
using Zenretia.Numerics;

/// <summary>Moves the measured vertex pair along the axis between them; one end for a single-sided apply, both ends otherwise.</summary>
internal sealed partial class ArcOffsetRule : PomApplyHandler
{
    public bool CanApply(POMApplyDirection d) => true;

    public bool TryApply(CPiece piece, CPOMItem pom, POMApplyDirection direction, double distance)
    {
        CPath? outer = piece.GetOuterPath();
        if (outer == null)
            return false;

        var pair = GetMeasurementVertexPair(piece, pom.ConstraintType, direction);
        if (pair == null)
            return false;

        (CVertex startVertex, CVertex endVertex) = pair.Value;
        // The axis points from start to end, so a positive distance pushes the end vertex away
        // from the start and lengthens the pair.
        Vector2d delta = endVertex.ZenretiaVector2d() - startVertex.ZenretiaVector2d();
        double ln = delta.Length;
        // Pairs closer than IntConstants.DoubleConstant(2) are rejected before normalising, so
        // Normalize never sees a zero or near-zero vector.
        if (ln < IntConstants.DoubleConstant(2))
            return false;
        // A negative distance whose size reaches the pair length minus the same margin is refused,
        // so a shrink cannot pull the end vertex onto or past the start.
        if (distance < 0 && -distance >= ln - IntConstants.DoubleConstant(2))
            return false;

        Vector2d axis = Vector2d.Normalize(delta);
        // Both calls below add to this one list, and the piece is changed only after all of them
        // succeed, so a failed second call leaves the piece untouched.
        var vertexShift = new List<(CVertex vertex, Vector2d target, Vector2d alt)>();
        if (direction == POMApplyDirection.Horizontal)
        {
            if (!PathEdgeSolver.CollectOffsetSegments(outer, new List<CVertex> { endVertex }, axis * distance, vertexShift))
                return false;
        }
        else
        {
            // Every non-horizontal apply moves both ends in opposite directions along the axis,
            // each by distance scaled by IntConstants.DoubleConstant(6).
            if (!PathEdgeSolver.CollectOffsetSegments(outer, new List<CVertex> { endVertex }, axis * (distance * IntConstants.DoubleConstant(6)), vertexShift))
                return false;
            if (!PathEdgeSolver.CollectOffsetSegments(outer, new List<CVertex> { startVertex }, -axis * (distance * IntConstants.DoubleConstant(6)), vertexShift))
                return false;
        }

        PathEdgeSolver.ApplyPieceOffsets(piece, outer, vertexShift);
        return true;
    }

    /// <summary>
    /// The measured pair of a shoulder seam: the side neck point and the shoulder point, ordered by
    /// the any-direction constraint when the piece has one; otherwise the first side neck vertex
    /// paired with the first shoulder vertex.
    /// </summary>
    private static (CVertex StartVertex, CVertex EndVertex)? GetMeasurementVertexPair(CPiece piece, POMConstraintType constraintType, POMApplyDirection direction)
    {
        Dictionary<LandmarkPoint, List<CVertex>> vertsByLandmark = piece.GetOrInferLandmarks().LandmarkToVertices;
        // The landmark-based ordering is tried first, and a null result falls through to the
        // simple first-vertex pairing.
        return GetAxisVertexPair(piece, vertsByLandmark, LandmarkPoint.NP_S, LandmarkPoint.SP_F, direction)
            ?? PairWithFirst(PathEdgeSolver.GetLandmarkVertices(vertsByLandmark, LandmarkPoint.NP_S), FirstVertexAtLandmarks(vertsByLandmark, LandmarkPoint.SP_F, LandmarkPoint.SP_B));
    }

    private static (CVertex StartVertex, CVertex EndVertex)? PairWithFirst(List<CVertex> vertices, CVertex? vertex)
    {
        if (vertices.Count <= 0 || vertex == null)
            return null;
        // If both picks are the same vertex there is no measurable span, so the pair is reported
        // as missing.
        if (ReferenceEquals(vertices[0], vertex))
            return null;
        return (vertices[0], vertex);
    }

    private static CVertex? FirstVertexAtLandmarks(Dictionary<LandmarkPoint, List<CVertex>> vertsByLandmark, params LandmarkPoint[] landmarks)
    {
        // Landmarks are tried in the order given, so a front shoulder vertex wins over a back one
        // whenever both exist.
        foreach (LandmarkPoint landmark in landmarks)
        {
            List<CVertex> vertices = PathEdgeSolver.GetLandmarkVertices(vertsByLandmark, landmark);
            if (vertices.Count <= 0)
                continue;
            return vertices[0];
        }
        return null;
    }

    private static (CVertex StartVertex, CVertex EndVertex)? GetAxisVertexPair(CPiece piece, Dictionary<LandmarkPoint, List<CVertex>> vertsByLandmark, LandmarkPoint landmark1, LandmarkPoint landmark2, POMApplyDirection direction)
    {
        List<CVertex>? landmarkVertices = PathEdgeSolver.GetPairVertices(vertsByLandmark, landmark1, landmark2);
        if (landmarkVertices == null)
            return null;

        List<CPOMItem> poms = piece.GetOrInferLandmarks().Items;
        // Only the first any-direction item is consulted, and its edge endpoints form the set
        // tested below.
        CPOMItem? anyDir = poms.FirstOrDefault(m => m.ConstraintType == POMConstraintType.AnyDirection);
        if (anyDir != null && anyDir.Edges.Count > 0)
        {
            HashSet<CVertex> excludeGrain = new();
            foreach (CEdge edge in anyDir.Edges)
            {
                if (edge.FromVertex != null) excludeGrain.Add(edge.FromVertex);
                if (edge.ToVertex != null) excludeGrain.Add(edge.ToVertex);
            }
            bool landmarkOnGrain1 = excludeGrain.Contains(landmarkVertices[0]);
            // When exactly one vertex lies on a constraint edge, that vertex becomes the start.
            // For example, if only vertex 1 is on an edge, the result is (vertex 1, vertex 0).
            if (landmarkOnGrain1 != excludeGrain.Contains(landmarkVertices[1]))
                return (!landmarkOnGrain1) ? (landmarkVertices[1], landmarkVertices[0]) : (landmarkVertices[0], landmarkVertices[1]);
        }

        // When both vertices or neither lie on constraint edges, only a vertical apply keeps the
        // stored order; other directions return null and use the fallback.
        if (direction != POMApplyDirection.Vertical)
            return null;
        return (landmarkVertices[0], landmarkVertices[1]);
    }
}

/// <summary>How a point of measure is constrained when it is applied.</summary>
public enum POMConstraintType
{
    None,
    AnyDirection,
}
