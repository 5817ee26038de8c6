using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// Represents a path (CAD primitive) composed by multiple segments.
/// </summary>
public partial class CPath : CCurve, IDirectionObject
{
    private List<CPath> SplitByPredicate(Func<CSegment, bool> splitBy)
    {
        // Captured before any segment is reset, so boundary pieces can later start from the same
        // segment. It is cleared below if that segment is one of those being removed.
        var option=
            Segments.FirstOrDefault(x => x.StartVertex?.IsConnected == true);
        var temp = new List<CSegment>();
        foreach (var segment in Segments)
        {
            if (splitBy(segment))
            {
                segment.InvalidateGeometry();
                temp.Add(segment);
            }
        }
        if(option is not null && temp.Contains(option))
            option=null;
        // Runs after the matching segments are reset and before any counting, so the split works
        // on a repaired segment list.
        this.ValidateSegmentJoins();

        // Every segment matched, so nothing remains and no piece is returned.
        if (Segments.Count == temp.Count)
            return [];

        var results=new List<CPath>();
        if (temp.Count == 0)
            return [this];

        if (temp.Count == 1)
        {
            var tmp = temp.First();
            if (IsClosed)
            {
                // On a closed path this is the segment after the removed one. Restarting there
                // turns the opened loop into one piece that begins just past the gap.
                var next =
                    tmp.Edges[tmp.Edges.Count - 1].EndVertex.NextSegment;
                Segments.Remove(tmp, true);
                Segments.StartFrom(next);
                results.Add(this);
            }
            else if (ReferenceEquals(tmp, Segments[0]) ||
                ReferenceEquals(tmp, Segments.Last()))
            {
                Segments.Remove(tmp, true);
                results.Add(this);
            }
            else
            {
                var toIndex = Segments.IndexOf(tmp);
                if (toIndex < 0)
                    results.Add(this);
                else
                {
                    // The removed range starts at tmp's index, so Skip(1) keeps tmp out of the new
                    // tail piece; this keeps the head.
                    var tempPath = new CPath([.. Segments.RemoveFrom(toIndex, false).Skip(1)]);
                    tempPath.EquipTo(this);
                    results.Add(this);
                    results.Add(tempPath);
                }
            }
        }
        else
        {
            // Read before the removals change the segment list.
            var isClosed = IsClosed;
            foreach (var item in temp)
            {
                Segments.Remove(item, true);
            }
            var allGroups = new List<List<CSegment>> { new() };
            var idx = 0;

            // A new group starts wherever a segment's end vertex has no following segment, which
            // is where a removed segment left a gap. The last segment never opens a group, so no
            // trailing empty group is made.
            foreach (var current in Segments)
            {
                allGroups[idx].Add(current);
                if (!ReferenceEquals(current, Segments.Last()))
                {
                    if (current.EndVertex.NextSegment is null)
                    {
                        idx++;
                        allGroups.Add([]);
                    }
                }
            }
            // On a closed input the last group runs on into the first. For A B [x] C D [y] E, the
            // groups [A,B], [C,D], [E] become [E,A,B], [C,D], keeping order.
            if (isClosed)
            {
                var last=allGroups[allGroups.Count - 1];
                var lastVEL=last.Last().EndVertex.NextSegment;
                if (lastVEL is not null)
                {
                    if (ReferenceEquals(lastVEL, allGroups[0].First()))
                    {
                        for (var i = last.Count - 1; i >= 0; i--)
                        {
                            allGroups[0].Insert(0, last[i]);
                        }
                        allGroups.RemoveAt(allGroups.Count-1);
                    }
                }
            }
            foreach (var group in allGroups)
            {
                if (group is not null && group.Count > 0)
                {
                    var newPath = new CPath(group);
                    newPath.EquipTo(this);
                    results.Add(newPath);
                }
            }
        }

        foreach (var item in results)
        {
            var startVertex = item.Segments[0].Edges[0].StartVertex;
            var lastSegment = item.Segments[item.Segments.Count - 1];
            var endVertex = lastSegment.Edges[lastSegment.Edges.Count - 1].EndVertex;
            if (startVertex is null || endVertex is null)
                continue;

            // Links each piece's vertices to the vertex at the same position on this path, within
            // the default 0.01 tolerance.
            foreach (var vertex in item.Vertices())
            {
                var found = GetVertex(vertex.Position);
                if (found is not null)
                    vertex.LinkTo(found);
            }

            // Notch ends stay unlinked; only plain end vertices are marked.
            if (!startVertex.IsNotch)
                startVertex.IsLinked = true;
            if (!endVertex.IsNotch)
                endVertex.IsLinked = true;

            // Only boundary pieces get their start segment restored.
            if (item.Layer.Type == CLayerType.Boundary)
            {
                if (option is not null)
                    item.SetStartSegment(option);
            }
            item.Invalidate();
        }

        return results;
    }

    /// <inheritdoc/>
    public override IEnumerable<CPosition> Positions()
    {
        foreach (var position in Segments.SelectMany(x => x.Positions()))
        {
            yield return position;
        }
    }

    /// <inheritdoc/>
    public override IEnumerable<CPosition> GradingPositions()
    {
        foreach (var position in 
                 Segments.SelectMany(x => x.GradingPositions()))
        {
            yield return position;
        }
    }

    /// <inheritdoc/>
    public override CPosition? GetGradingPosition(int id)
    {
        CPosition? result = null;
        foreach (var item in Positions())
        {
            if (item.Id != id)
                continue;
            result = item;
            break;
        }

        return result;
    }

    /// <summary>This method can return a notch model of the boundary notch's other mirrored object.
    /// <para>This model doesn't have segment. It reference the boundary notch's <see cref="CSegment"/></para></summary>
    /// <param name="boundaryNotch">Notch of boundary.</param>
    /// <returns><see cref="CNotch"/> that mirror with <paramref name="boundaryNotch"/></returns>
    public CNotch? GetSeamNotch(CNotch? boundaryNotch)
    {
        if (boundaryNotch is null)
            return null;
        var otherPath = boundaryNotch.Path;
        if(otherPath is null)
            return null;
        // Only a seam path can hold the matching notch.
        if (Layer.Type != CLayerType.Sew)
            return null;
        var myNotch = boundaryNotch.PrevSegment;
        var otherNotch = boundaryNotch.NextSegment;
        if (myNotch is null ||
            otherNotch == null)
            return null;
        if (myNotch.IsMirror ||
            otherNotch.IsMirror)
        {
            var myOtherSeg = otherPath.FirstSegment;
            var otOtherSeg = LastSegment;
            if (myOtherSeg is null ||
                otOtherSeg is null)
                return null;

            var otherStart = myOtherSeg.Edges[0].StartVertex;
            var otherEnd = myOtherSeg.Edges[myOtherSeg.Edges.Count - 1].EndVertex;
            var otOtherSvLeft = otOtherSeg.Edges[otOtherSeg.Edges.Count - 1].EndVertex;
            var otOtherSv = otOtherSeg.Edges[0].StartVertex;

            if (otherStart is null ||
                otherEnd is null ||
                otOtherSv is null ||
                otOtherSvLeft is null)
                return null;
            // In the mirrored case the answer is an end of this path's last segment. If the
            // boundary notch ends the other path's first segment, the far end is taken; otherwise
            // the start is taken. A vertex that is not a CNotch gives null.
            var foundNotch = ReferenceEquals(boundaryNotch, otherEnd) ? otOtherSvLeft : otOtherSv;
            if (foundNotch as CNotch is { } result)
                return result;
        }
        else
        {
            // The notch angle is in degrees, measured from the +X axis.
            var aheadVect = Vector2d.UnitX.Rotate(boundaryNotch.Angle.ToRadian());

            var aheadFindVect = aheadVect.Normalize();
            var target = boundaryNotch.Position + aheadFindVect;
            if (boundaryNotch.MarginLine == EMarginLine.SEWING)
            {
                target = boundaryNotch.Position + aheadVect;
            }

            // Searches forward from the notch along its direction. The hit counts only if a CNotch
            // vertex sits at that exact point.
            var intersect = FindForward(boundaryNotch.Position, target, boundaryNotch.Position, false);
            if (!intersect.HasValue)
                return null;

            if (GetVertex(intersect.Value) is { } result1)
            {
                switch (result1)
                {
                    case CNotch foundNotch1:
                        return foundNotch1;
                    default:
                        return null;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Gets a vertex on the path.
    /// </summary>
    /// <param name="position">Position of vertex.</param>
    /// <returns>Currently on the path's vertex.
    /// <para>If not it gonna return null.</para></returns>
    public CVertex? GetVertex(Vector2d position,double tolerance=0.01)
    {
        // Returns the first vertex within tolerance in enumeration order, not the closest one.
        foreach (var vertex in EnumerateSegmentVertices())
        {
            if (vertex.Position.IsNear(position,tolerance))
                return vertex;
        }

        return null;
    }

    /// <summary>
    /// Gets edge groups split at notch vertices.
    /// <para>If there's no object to group, returns empty.</para>
    /// </summary>
    /// <returns>If there's no object to group, returns empty.
    /// <altpara>Otherwise return result.</altpara></returns>
    public List<List<CEdge>> GetEdgeGroup()
    {
        // An empty path, a path with no edges, or one with fewer than two positions gives no
        // groups.
        if (IsEmpty)
            return [];
        var edges = Edges().ToList();
        if (edges.Count == 0)
            return [];

        if (Positions().ToList().Count < 2)
            return [];
        var result = new List<List<CEdge>>();
        var groupId = 0;
        result.Add([]);
        for (var i = 0; i < edges.Count; i++)
        {
            var edge = edges[i];
            {
                result[groupId].Add(edge);
                // The last edge never opens a new group, so there is no empty trailing group.
                if (i == edges.Count - 1)
                    continue;

                CVertex? tempParent;

                tempParent = edge.EndVertex;
                if (tempParent is { IsNotch: true })
                {
                    result.Add([]);
                    groupId++;
                }
            }
        }

        // If a closed path does not start on a notch, its first group continues the last one and
        // is appended to it. With notches after e1 and e3, [e0,e1], [e2,e3], [e4] becomes [e2,e3],
        // [e4,e0,e1].
        if (IsClosed && result.Count > 1)
        {
            var parent = edges[0].StartVertex;
            if (parent is not null)
            {
                if (!parent.IsNotch)
                {
                    for (var i = 0; i < result[0].Count; i++)
                    {
                        var edge = result[0][i];
                        result[result.Count-1].Add(edge);
                    }

                    result.RemoveAt(0);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Gets the segment that the position is on/nearest the path.
    /// </summary>
    /// <param name="position">Position to find segment.</param>
    /// <param name="tolerance">Tolerance position for find.
    /// <para>Null for find nearest a position without tolerance.</para></param>
    /// <returns>Found segment.
    /// <por>If there is no segment founds, it returns null.</por></returns>
    public CSegment? GetSegment(Vector2d position, double? tolerance = null)
    {
        CSegment? result = null;

        // With no tolerance, the nearest segment is returned with no distance limit.
        if (!tolerance.HasValue)
        {
            this.GetNearest(position, double.MaxValue, out _, out _, out _, out _, out _, out double _, out _, out result);
        }
        else
        {
            // Returns the first segment in list order whose nearest apex point lies within
            // tolerance, not the closest one. Null if none does.
            foreach (var segment in Segments)
            {
                if (segment.GetNearest(position, double.MaxValue,
                        out var nearestApexPointA, out _,
                        out _, out _, out _, out _, out _))
                {
                    if (nearestApexPointA.HasValue)
                    {
                        var distance =
                            (nearestApexPointA.Value - position).
                                Magnitude();
                        if (distance <= tolerance.GetValueOrDefault())
                        {
                            return segment;
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the segment that the position is on/nearest the path.
    /// </summary>
    /// <param name="position">Position to find segment.</param>
    /// <param name="nearestPoint">Nearest point where result has.</param>
    /// <returns>Found segment.
    /// <por>If there is no segment founds, it returns null.</por></returns>
    public CSegment? GetSegment(Vector2d position, out Vector2d? nearestPoint)
    {
        CSegment? result = null;
        var minDistance = double.MaxValue;
        nearestPoint = null;

        // Compares only vertex positions, not points along edges. On equal distances the first
        // vertex found wins.
        foreach (var obj in EnumerateSegmentVertices().ToList())
        {
            var distance = (position - obj.Position).Magnitude();
            if (distance < minDistance)
            {
                result = obj.PrevSegment;
                if (result is null)
                {
                    // A vertex with no parent segment falls back to the segment it connects to.
                    result = obj.NextSegment;
                }

                nearestPoint = obj.Position;
                minDistance = distance;
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the segment that contains current edge.
    /// </summary>
    /// <param name="edge">Current segment of edge.</param>
    /// <returns>Found segment.
    /// <altpara>If there is no segment contains edge, it will return null.</altpara>
    /// </returns>
    public CSegment? GetSegment(CEdge? edge)
    {
        if (edge is null)
            return null;

        foreach (var segment in Segments)
        {
            // Returns the first segment in list order that holds the edge.
            if (segment.Edges.Contains(edge))
                return segment;
        }

        return null;
    }

    /// <summary>
    /// Gets the section that contains current edge.
    /// </summary>
    /// <param name="edge">Current section of edge.</param>
    /// <returns>Found section.
    /// <altpara>If there is no section contains edge, it will return null.</altpara>
    /// </returns>
    /// <inheritdoc cref="GetSegment"/>
    public CSection? GetSection(CEdge? edge)
    {
        if (edge is null)
            return null;

        foreach (var section in Sections)
        {
            if (section.Edges.Contains(edge))
                return section;
        }

        return null;
    }

    /// <summary>
    /// Gets the section according to specified edges.
    /// </summary>
    /// <param name="edges">Current list of segment of edge.</param>
    /// <returns>Found sections.
    /// <altpara>If there is no section contains edges, it will return empty.</altpara>
    /// </returns>
    /// <inheritdoc cref="GetSegment"/>
    public List<CSection> GetSections(List<CEdge> edges)
    {
        if (edges.Count == 0)
            return [];
        var result = new List<CSection>();
        // Each section is added once, in order of the first edge that falls in it. Edges in no
        // section are ignored.
        foreach (var edge in edges)
        {
            var section = GetSection(edge);
            if (section is not null)
            {
                if (!result.Contains(section))
                {
                    result.Add(section);
                }
            }
        }

        return result;
    }
}
