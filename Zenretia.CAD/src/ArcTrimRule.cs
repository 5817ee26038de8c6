/*
 * Trims or extends an arc by sliding its end vertex, and for non-horizontal applies its start
 * vertex too, to points found along the outer path. FindPointAtDistance seeds each search from an
 * edge of the measurement's sequence. All shifts are collected first and applied together at the
 * end.
 */
using System.Collections.Generic;
using Zenretia.CAD.Models;
using Zenretia.Numerics;

/// <summary>Moves the arc end vertices along the edges of the measured landmark sequence.</summary>
internal sealed class ArcTrimRule : PomApplyHandler
{
    public bool CanApply(POMApplyDirection d) => true;

    public bool TryApply(CPiece piece, CPOMItem pom, POMApplyDirection direction, double distance)
    {
        CPath? outer = piece.GetOuterPath();
        // At least one edge is required, because the first and last edges of the sequence seed the
        // searches.
        if (outer == null || pom.Edges.Count == 0)
            return false;

        Dictionary<LandmarkPoint, List<CVertex>> vertsByLandmark = piece.GetOrInferLandmarks().LandmarkToVertices;
        List<CVertex> startVertices = PathEdgeSolver.GetLandmarkVertices(vertsByLandmark, LandmarkPoint.ArcStart);
        List<CVertex> endVertices = PathEdgeSolver.GetLandmarkVertices(vertsByLandmark, LandmarkPoint.ArcEnd);
        // When no ArcEnd landmark exists, the ArcMidpoint vertex serves as the moving end instead.
        if (endVertices.Count == 0)
            endVertices = PathEdgeSolver.GetLandmarkVertices(vertsByLandmark, LandmarkPoint.ArcMidpoint);
        if (startVertices.Count == 0 || endVertices.Count == 0)
            return false;

        CVertex startVertex = startVertices[0];
        CVertex endVertex = endVertices[0];
        Vector2d delta = endVertex.ZenretiaVector2d() - startVertex.ZenretiaVector2d();
        if (delta.Length < IntConstants.DoubleConstant(2))
            return false;

        Vector2d axis = Vector2d.Normalize(delta);
        var vertexShift = new List<(CVertex vertex, Vector2d target, Vector2d alt)>();
        if (direction == POMApplyDirection.Horizontal)
        {
            // A horizontal apply moves only the end vertex, searching from the first sequence edge
            // in the start-to-end direction.
            Vector2d? endTarget = PathEdgeSolver.FindPointAtDistance(outer, pom.Edges[0], endVertex, axis, distance);
            if (!endTarget.HasValue)
                return false;
            if (!PathEdgeSolver.CollectOffsetSegments(outer, new List<CVertex> { endVertex }, endTarget.Value, vertexShift))
                return false;
        }
        else
        {
            Vector2d? endTarget = PathEdgeSolver.FindPointAtDistance(outer, pom.Edges[0], endVertex, axis, distance * IntConstants.DoubleConstant(6));
            if (!endTarget.HasValue)
                return false;
            if (!PathEdgeSolver.CollectOffsetSegments(outer, new List<CVertex> { endVertex }, endTarget.Value, vertexShift))
                return false;

            List<CEdge> sequence = pom.Edges;
            // The start vertex is searched from the last edge of the sequence in the opposite
            // direction, mirroring the end-vertex search.
            Vector2d? startTarget = PathEdgeSolver.FindPointAtDistance(outer, sequence[sequence.Count - 1], startVertex, -axis, distance * IntConstants.DoubleConstant(6));
            if (!startTarget.HasValue)
                return false;
            if (!PathEdgeSolver.CollectOffsetSegments(outer, new List<CVertex> { startVertex }, startTarget.Value, vertexShift))
                return false;
        }

        // This runs only when every target was found, so any missing point leaves the piece
        // unchanged.
        PathEdgeSolver.ApplyPieceOffsets(piece, outer, vertexShift);
        return true;
    }
}
