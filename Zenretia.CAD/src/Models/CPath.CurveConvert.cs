/*
 * Reshapes a path's segment structure: cutting away the parts that lie inside a circle or a closed
 * polygon, refitting long curved runs to fewer fitted points, and switching vertices between
 * segment-splitting and merged states. The two RemoveVertex overloads share one pattern:
 * intersect, split with SplitAt, then keep or drop each piece by testing one inner point. Simplify
 * and ConvertRunToCurve rewrite edge lists in place and then call Update so derived geometry is
 * rebuilt. ConvertVertex merges two adjacent segments or splits one, then finds the vertex again
 * by its saved position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath
{
    /// <summary>
    /// Returns the pieces left after removing what lies within radius of center. Below the
    /// DoubleConstant(9) threshold the path is only cut at center and every piece is kept;
    /// otherwise it is cut where it meets the circle and the pieces inside are dropped.
    /// </summary>
    public List<CPath> RemoveVertex(Vector2d center, double radius)
    {
        var shape = new List<Vector2d>();

        if ( radius < IntConstants.DoubleConstant(9) )
            shape.Add(center);
        else
            shape = this.GetIntersection(center, radius, true);

        // No cut points means nothing to remove, so the unchanged path is returned as the only
        // piece.
        if ( shape.Count == 0 )
            return [this];

        var polys = this.SplitAt(shape, false)
                           .Cast<CPath>()
                           .ToList();

        if ( polys.Count == 0 )
            return [this];

        // A bare point cut leaves no piece inside a circle, so all pieces are returned unfiltered.
        if ( radius < IntConstants.DoubleConstant(9) )
            return polys;

        var result = new List<CPath>();

        foreach ( var path in polys )
        {
            var point = path.GetInnerPoint();

            // A piece is dropped when its inner point IsEqual to center within radius, or when it
            // has no inner point at all, so the result can be empty if every piece falls inside.
            if ( point.HasValue && !point.Value.IsEqual(center, radius) )
                result.Add(path);
        }

        return result;
    }

    /// <summary>
    /// Same cut-and-filter pattern as the circle overload, using a closed polygon as the region. An
    /// open polygon has no inside, so the path comes back unchanged.
    /// </summary>
    public List<CPath> RemoveVertex(CPath polygon)
    {
        if ( !polygon.IsClosed )
            return [this];

        // A null intersection result is treated as no crossings.
        var shape = this.GetIntersection(polygon, true) ?? [];

        if ( shape.Count == 0 )
            return [this];

        var polys = this.SplitAt(shape, false)
                           .Cast<CPath>()
                           .ToList();

        if ( polys.Count == 0 )
            return [this];

        var result = new List<CPath>();

        foreach ( var path in polys )
        {
            var point = path.GetInnerPoint();

            // Only pieces whose inner point lies outside the polygon survive.
            if ( point.HasValue && !polygon.IsInside(point.Value) )
                result.Add(path);
        }

        return result;
    }

    /// <summary>
    /// Refits curved runs whose vertex count is above minCount, using tolerance for
    /// BezierFitter.Fit. With several segments each curved segment is rewritten in place and this
    /// path is returned; a single curved segment is rebuilt and a new path is returned.
    /// </summary>
    public CPath Simplify ( int minCount = 5, double tolerance = 0.02 )
    {
        if ( Segments.Count == 0 ) return this;

        if ( Segments.Count > 1 )
        {
            foreach ( CSegment segment in Segments )
            {
                if ( segment.IsCurve )
                {
                    // The outer vertices are captured before Edges.Clear so the rebuilt chain can
                    // reuse the same end vertex objects.
                    var edgeStart = segment.Edges[0].StartVertex;
                    var edgeEnd = segment.Edges[segment.Edges.Count - 1].EndVertex;

                    var runPoints = segment.Vertices
                        .Select ( v => v.Position )
                        .ToList ();

                    if ( runPoints.Count > minCount )
                    {
                        List<Vector2d> selectedIndexes;

                        segment.Edges.Clear();

                        selectedIndexes =
                            [.. BezierFitter.Fit(runPoints.ToArray(), false, tolerance)];

                        // The first and last fitted points are removed because edgeStart and
                        // edgeEnd stand in for them. Example: five fitted points p0..p4 leave
                        // p1..p3, which become the edges start→p1, p1→p2, p2→p3 and p3→end.
                        selectedIndexes.RemoveAt(0);
                        selectedIndexes.RemoveAt(selectedIndexes.Count - 1);

                        if ( selectedIndexes.Count > 1 )
                        {
                            var newEdges = new List<CEdge>();

                            for ( int i = 0; i < selectedIndexes.Count; i++ )
                            {
                                var position = selectedIndexes[i];
                                CEdge newEdge;

                                if ( i == 0 )
                                {
                                    var cvertex = new CVertex(position);
                                    newEdge = new CEdge(edgeStart, cvertex);
                                }
                                else if ( i == selectedIndexes.Count - 1 )
                                {
                                    var lastVertex = newEdges[newEdges.Count - 1].EndVertex;
                                    var cvertex = new CVertex(position);
                                    newEdge = new CEdge(lastVertex, cvertex);
                                    newEdges.Add(newEdge);

                                    newEdge = new CEdge(newEdges[newEdges.Count - 1].EndVertex, edgeEnd);
                                }
                                else
                                {
                                    var lastVertex = newEdges[newEdges.Count - 1].EndVertex;
                                    var cvertex = new CVertex(position);
                                    newEdge = new CEdge(lastVertex, cvertex);
                                }

                                newEdges.Add(newEdge);
                            }

                            segment.Edges.AddRange(newEdges);
                        }
                        else if ( selectedIndexes.Count == 1 )
                        {
                            var position = selectedIndexes[0];
                            var cvertex = new CVertex(position);

                            CEdge newEdge = new CEdge(edgeStart, cvertex);
                            segment.Edges.Add(newEdge);

                            newEdge = new CEdge(cvertex, edgeEnd);

                            segment.Edges.Add(newEdge);
                        }
                        else
                        {
                            // With no interior fitted points left, the run becomes a single edge
                            // from start to end.
                            var newEdge = new CEdge(edgeStart, edgeEnd);
                            segment.Edges.Add(newEdge);
                        }
                    }
                }
            }

            // Update runs once after all segments are rewritten, and only in this branch.
            Update();
        }
        else if ( IsCurved )
        {
            var segment = Segments[0];
            var isClosed = segment.IsClosed;
            var edgeStart = segment.Edges[0].StartVertex;
            var edgeEnd = segment.Edges[segment.Edges.Count - 1].EndVertex;

            // Ends that nearly coincide within the DoubleConstant(9) threshold are treated as
            // closed even if the segment is not flagged so.
            if ( Vector2d.IsNear(
                    edgeStart.Position, edgeEnd.Position, IntConstants.DoubleConstant(9)) )
                isClosed = true;

            var runPoints = segment.Vertices
                .Select ( v => v.Position )
                .ToList ();

            if ( isClosed )
                runPoints.Add(runPoints[0]);

            if ( runPoints.Count > minCount )
            {
                List<Vector2d> fittedPoints =
                    [.. BezierFitter.Fit(runPoints.ToArray(), false, tolerance)];

                if ( isClosed )
                {
                    // A closed fit needs at least four points, two beyond the repeated ends; an
                    // open fit needs two, or the path is left as is.
                    if ( fittedPoints.Count - 2 < 2 )
                        return this;
                }
                else
                {
                    if ( fittedPoints.Count < 2 )
                        return this;
                }

                var newSegment =
                    BezierFitter.BuildBeziersFromPoints(
                        fittedPoints, isClosed);

                // The new segment's end vertices take on the original end vertices' data through
                // CopyFrom, so the outer points of the path keep their attributes.
                newSegment.Edges[0].StartVertex.CopyFrom(edgeStart);
                newSegment.Edges[newSegment.Edges.Count - 1].EndVertex.CopyFrom(edgeEnd);

                return CPath.Create(newSegment);
            }
        }

        return this;
    }

    /// <summary>
    /// Finds the vertex at position within the DoubleConstant(2) tolerance and converts it with an
    /// update; a fixed path refuses any change.
    /// </summary>
    public bool ConvertVertex(Vector2d position, bool isControl = true)
    {
        if ( IsFixed ) return false;

        var vertex = FindVertex(position, IntConstants.DoubleConstant(2));
        return ConvertVertex(vertex, isControl, true);
    }

    /// <summary>
    /// Merges the two segments meeting at vertex when isControl is true, or splits the segment
    /// after vertex when false. Returns false without changes if the vertex lacks either edge, is
    /// already in the requested state, or either edge has no segment.
    /// </summary>
    public bool ConvertVertex(CVertex vertex,
                              bool isControl = true,
                              bool isUpdate = true)
    {
        if ( vertex is null || vertex.Edge is null || vertex.Edge2 is null )
            return false;

        if ( vertex.IsControl == isControl ) return false;

        // These attributes are saved first because the vertex is looked up again by position after
        // the restructuring and they are restored onto whatever vertex is found there.
        var tSaved = vertex.IsSmooth;
        var rSaved = vertex.Radius;
        var position = vertex.Position;
        var thickSaved = vertex.Thickness;
        var ctypeSaved = vertex.CornerType;
        var isOutSaved = vertex.IsOutWidth;

        var crossSaved = vertex.IsCross;
        var edgeSaved = vertex.Edge;
        var edge2Saved = vertex.Edge2;

        CSegment? segment = edgeSaved.Segment;
        CSegment? segment2 = edge2Saved.Segment;

        if ( segment is null || segment2 is null )
            return false;

        if ( isControl )
        {
            var edges = new List<CEdge>();

            // The second segment's edges are copied into a separate list before being appended to
            // the first segment, and the second segment is then removed from Segments.
            foreach ( var item in segment2.Edges)
            {
                edges.Add(item);
            }

            segment.Edges.AddRange(edges);
            Segments.Remove(segment2, false);
        }
        else
        {
            int eindex = segment.Edges.IndexOf(edgeSaved) + 1;

            // In a closed path, a vertex at the end of its segment cannot be split here, so the
            // call fails before anything is changed.
            if ( IsClosed && eindex == segment.Edges.Count )
                return false;

            var edgesc = segment.Edges
                .BlindEntries(eindex, false)
                .ToList();

            // The edges taken from the split point form a new segment placed right after the
            // original one.
            eindex = Segments.IndexOf(segment) + 1;
            Segments.Insert(eindex, new CSegment(edgesc));
        }

        vertex = FindVertex(position, IntConstants.DoubleConstant(2));

        if ( vertex is not null )
        {
            vertex.IsSmooth = tSaved;

            if ( vertex.IsSmooth )
            {
                CSegment? seg1 = vertex.PrevSegment;
                CSegment? seg2 = vertex.Segment;

                if ( seg1 is not null )
                    seg1.InvalidateGeometry();

                if ( seg2 is not null )
                    seg2.InvalidateGeometry();

                // For a smooth vertex, both neighbouring segments are invalidated and the path
                // updated before the corner is set, so corner values apply to fresh geometry. A
                // crossing vertex gets its saved radius, thickness, corner type and width side
                // back; others are recomputed by UpdateCorner.
                Update();

                if ( crossSaved )
                {
                    vertex.Radius = rSaved;
                    vertex.Thickness = thickSaved;
                    vertex.CornerType = ctypeSaved;
                    vertex.IsOutWidth = isOutSaved;
                }
                else
                {
                    UpdateCorner(vertex);
                }
            }
            else
            {
                vertex.InvalidateGeometry();
            }
        }

        if ( isUpdate )
            Update();

        return true;
    }

    /// <summary>
    /// Converts a run of edges into a curve by replacing the intermediate vertices
    /// with a smooth vertex, merging the parent segments.
    /// </summary>
    /// <param name="runEdges">Consecutive edges in this path forming the run.</param>
    /// <returns>Number of vertices converted.</returns>
    public int ConvertRunToCurve ( IReadOnlyList<CEdge> runEdges ) =>
        ConvertRunToCurve(runEdges, 0);

    /// <summary>
    /// Converts a run of edges into a curve by replacing the intermediate vertices
    /// with a smooth vertex, merging the parent segments.
    /// </summary>
    /// <param name="runEdges">Consecutive edges in this path forming the run.</param>
    /// <param name="smoothing">Tolerance for the bezier pass over the affected segments.
    /// 0 = no bezier pass.</param>
    /// <returns>Number of vertices converted.</returns>
    public int ConvertRunToCurve ( IReadOnlyList<CEdge> runEdges, double smoothing )
    {
        // A run needs at least two edges to have an interior vertex.
        if ( runEdges.Count < 2 )
            return 0;

        // Validate all edges are in this path
        var pathEdges = Edges().ToList();
        if ( runEdges.Count > pathEdges.Count )
            return 0;

        // Every run edge must already belong to this path, or nothing is converted.
        foreach ( var edge in runEdges )
        {
            if ( !pathEdges.Contains(edge) )
                return 0;
        }

        // Build list of run vertices in order
        var runVertices = new List<CVertex>();
        var firstVertex = runEdges[0].StartVertex;
        if ( firstVertex is null ) return 0;
        runVertices.Add(firstVertex);

        for ( int i = 0; i < runEdges.Count; i++ )
        {
            var endVert = runEdges[i].EndVertex;
            if ( endVert is null ) return 0;

            // Consecutive edges must share the very same vertex object; any gap in the chain
            // aborts with 0.
            if ( i + 1 < runEdges.Count
                 && !ReferenceEquals(endVert, runEdges[i + 1].StartVertex) )
                return 0;

            runVertices.Add(endVert);
        }

        // A run covering the whole closed path keeps two corners:
        // its first vertex and the one halfway round.
        bool isClosedRun = IsClosed
                           && runEdges.Count == pathEdges.Count
                           && ReferenceEquals(runVertices[runVertices.Count - 1], firstVertex);

        List<CVertex> vertsToConvert;

        // Example: a closed path of 6 edges gives 7 run vertices whose last equals the first; the
        // loop keeps 6, indexes 0 and 3 stay as corners marked smooth, and the other 4 are
        // converted.
        if ( isClosedRun )
        {
            // The last vertex duplicates the first one.
            var loopVertices = runVertices.Take(runEdges.Count).ToList();

            var corners = new HashSet<CVertex>(ReferenceEqualityComparer.Instance)
            {
                loopVertices[0],
                loopVertices[loopVertices.Count / 2]
            };

            foreach ( var corner in corners )
                corner.IsSmooth = true;

            vertsToConvert = loopVertices.Where(v => !corners.Contains(v)).ToList();
        }
        else
        {
            // An open run converts only its interior vertices: 3 edges give 4 vertices, of which
            // the middle 2 are converted.
            vertsToConvert = runVertices.Skip(1).Take(runVertices.Count - 2).ToList();
        }

        if ( vertsToConvert.Count == 0 )
            return 0;

        // Now merge by converting edge end-points.
        int success = 0;

        foreach ( var cvertex in vertsToConvert )
        {
            var edge1 = cvertex.Edge;
            var edge2 = cvertex.Edge2;

            var segment1 = edge1 is null ? null : CEdge.GetSegment(edge1);
            var segment2 = edge2 is null ? null : CEdge.GetSegment(edge2);

            // Vertices without a segment on both sides are skipped and not counted.
            if ( segment1 is null || segment2 is null )
                continue;

            // When the vertex sits between two segments, the second segment's edges are appended
            // to the first and the second is removed, so later vertices in the run find the merged
            // segment.
            if ( !ReferenceEquals(segment1, segment2) )
            {
                // Move edges from segment2 into segment1 (insertion order matters)
                var edgesToMove = segment2.Edges.ToList();
                segment1.Edges.AddRange(edgesToMove);

                // Remove segment2 from the path
                Segments.Remove(segment2, false);
            }

            // The vertex is cleared to a non-smooth vertex with no corner type, and its geometry
            // is invalidated for the next Update.
            cvertex.IsSmooth = false;
            cvertex.CornerType = CCornerType.None;
            cvertex.InvalidateGeometry();
            success++;
        }

        int smoothed = 0;

        if ( smoothing > 0 && success > 0 )
        {
            var touchedSegments = new HashSet<CSegment>(ReferenceEqualityComparer.Instance);

            // Segments are collected after merging, so each distinct merged segment is refitted
            // once; the reference comparer counts segments by identity.
            foreach ( var edge in runEdges )
            {
                var segment = edge.Segment;
                if ( segment is not null )
                    touchedSegments.Add(segment);
            }

            foreach ( var segment in touchedSegments )
                { segment.FitCurves(); smoothed++; }
        }

        // Update runs once if any vertex was converted or any segment refitted; the return value
        // counts converted vertices only.
        if ( success + smoothed > 0 )
            Update();

        return success;
    }
}
