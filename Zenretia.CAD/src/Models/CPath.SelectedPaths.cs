/*
 * Splits a path or queries it by the selection state of its segments or sections. ExistSelected
 * and IsSelectedAll test the IsSelected flags, and GetSelectedPaths builds paths from the selected
 * parts. GetUnselectedPaths and the GetPathsWithout overloads end in SplitPaths, which does the
 * main work. SplitPaths collects runs of consecutive matching edges and joins a run that wraps
 * around the start of a loop. It then divides a clone of this path at the run ends and drops the
 * pieces that match a run. FindNearestPath and ProcessEditSteps are static helpers that pick one
 * path from several and normalise one path.
 */
using System.Text.Json.Serialization;
using Zenretia.Dxf;
using SkiaSharp;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Operation.Linemerge;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// パスを表すクラスです。
/// </summary>
public partial class CPath : CCurve, IDirectionObject
{
    /// <summary>
    /// Needs a non-empty list, because paths[0] is read first. The longest path by absolute length
    /// wins. If two lengths are within tolerance, the larger Right wins. If that also ties, a path
    /// with a vertex near topRight wins. For example, paths with lengths 10 and 10 and Right values
    /// 5 and 8 resolve to the second path.
    /// </summary>
    private static CPath FindNearestPath(List<CPath> paths, Vector2d? topRight)
    {
        var tolerance = IntConstants.DoubleConstant(2);
        var selected = paths[0];
        foreach (var path in paths.Skip(1))
        {
            var lengthDifference = Math.Abs(path.Length) - Math.Abs(selected.Length);
            if (Math.Abs(lengthDifference) > tolerance)
            {
                if (lengthDifference > 0) selected = path;
                continue;
            }
            var positionDifference = path.Right - selected.Right;
            if (Math.Abs(positionDifference) > tolerance)
            {
                if (positionDifference > 0) selected = path;
                continue;
            }
            if (topRight.HasValue)
            {
                var point = topRight.Value;
                // Replaces the current pick only when it lacks the vertex and the candidate has
                // it, so the earlier path stays when both have it or neither does.
                if (selected.GetVertexAt(point, tolerance) == null && path.GetVertexAt(point, tolerance) != null)
                {
                    selected = path;
                }
            }
        }
        return selected;
    }

    /// <summary>
    /// Resets the style fields, taking EndWidth from DefaultContext.Current. Refresh runs last so
    /// it acts on the result of the vertex and segment clean-ups.
    /// </summary>
    private static void ProcessEditSteps(CPath selected)
    {
        selected.CommonType = CCommonType.All;
        selected.EndWidth = DefaultContext.Current.EndWidth;
        selected.LineType = CLineType.Solid;
        selected.Clean();
        selected.RemoveRedundantVertices();
        selected.MergeSegments();
        selected.Refresh();
    }

    /// <summary>
    /// 指定した区画が選択されているかどうかを返します。
    /// </summary>
    /// <param name="isSection">区画かどうか</param>
    /// <returns>指定した区画が選択されているかどうか</returns>
    public bool ExistSelected(bool isSection = false)
    {
        // An empty collection gives false.
        return isSection ? GetSections().Any(m => m.IsSelected) : Segments.Any(m => m.IsSelected);
    }

    /// <summary>
    /// 指定した区画が全て選択されているかどうかを返します。
    /// </summary>
    /// <param name="isSection">区画かどうか</param>
    /// <returns>指定した区画が全て選択されているかどうか</returns>
    public bool IsSelectedAll(bool isSection = false)
    {
        // An empty collection gives true, because no unselected item exists.
        return isSection
            ? GetSections().Any(m => m.IsSelected == false) == false
            : Segments.Any(m => m.IsSelected == false) == false;
    }

    /// <summary>
    /// 指定した区画のパス一覧を返します。
    /// </summary>
    /// <param name="isSection">区画かどうか</param>
    /// <returns>指定した区画のパス一覧</returns>
    public List<CPath> GetSelectedPaths(bool isSection = false)
    {
        return isSection
            ? CreatePaths(GetSections().Where(m => m.IsSelected))
            : GetPathsOf(Segments.Where(m => m.IsSelected));
    }

    /// <summary>
    /// 指定した区画のパス一覧を返します。
    /// </summary>
    /// <param name="sections">区画一覧</param>
    /// <returns>指定した区画のパス一覧</returns>
    public List<CPath> GetPathsOf(IEnumerable<CSection> sections)
    {
        // The hash set gives fast lookup. Iterating this path's own sections keeps path order and
        // ignores sections that are not part of this path.
        var set = sections.ToHashSet();
        return CreatePaths(this.GetSections().Where(set.Contains));
    }

    /// <summary>
    /// 指定した区画をもっていないパス一覧を返します。
    /// </summary>
    /// <param name="isSection">区画かどうか</param>
    /// <returns>指定した区画をもっていないパス一覧</returns>
    public List<CPath> GetUnselectedPaths(bool isSection = false)
    {
        // In the section branch, the edge predicate also uses IsSelected, so the edges to remove
        // are the selected edges.
        return isSection
            ? SplitPaths(m => m.IsSelected, m => m.IsSelected)
            : GetPathsWithout(m => m.IsSelected);
    }

    /// <summary>
    /// 指定した区画をもっていないパス一覧を返します。
    /// </summary>
    /// <param name="sections">区画のリスト</param>
    /// <returns>指定した区画をもっていないパス一覧</returns>
    public List<CPath> GetPathsWithout(IEnumerable<CSection> sections)
    {
        var set = sections.ToHashSet();
        // The edges of the given sections become the edge predicate, so exactly those edges are
        // cut out.
        var edges = set.SelectMany(m => m.Edges).ToHashSet();
        return SplitPaths(set.Contains, edges.Contains);
    }

    /// <summary>
    /// 指定した区画をもっていないパス一覧を返します。
    /// </summary>
    /// <param name="segments">指定した区画</param>
    /// <returns>指定した区画をもっていないパス一覧</returns>
    public List<CPath> GetPathsWithout(IEnumerable<CSegment> segments)
    {
        var set = segments.ToHashSet();
        return GetPathsWithout(set.Contains);
    }

    /// <summary>
    /// 指定した条件以外のパスを返します。
    /// </summary>
    /// <param name="sectionPredicate">区画の条件</param>
    /// <param name="edgePredicate">エッジの条件</param>
    /// <returns>指定した条件以外のパス</returns>
    private List<CPath> SplitPaths(Func<CSection, bool> sectionPredicate, Func<CEdge, bool> edgePredicate)
    {
        var tolerance = IntConstants.DoubleConstant(2);
        // Throws if there are no segments. If either end vertex is null, the method returns an
        // empty list.
        var firstVertex = this.Segments[0].Edges[0].StartVertex;
        var lastEdges = this.Segments[this.Segments.Count - 1].Edges;
        var lastVertex = lastEdges[lastEdges.Count - 1].EndVertex;
        if (firstVertex == null || lastVertex == null)
        {
            return [];
        }
        // The first open segment is kept for MergeLines near the end. It is cleared when a
        // selected matching section starts at that segment's first edge.
        var firstSegment = this.Segments.FirstOrDefault(m => !m.IsClosed);
        var list = this.GetSections().Where(sectionPredicate).ToList();
        if (firstSegment != null)
        {
            foreach (var section in list)
            {
                if (section.IsSelected && ReferenceEquals(section.Edges[0], firstSegment.Edges[0]))
                {
                    firstSegment = null;
                    break;
                }
            }
        }
        // If every section matches, nothing remains. If none match, this path itself is returned
        // unchanged.
        if (this.GetSections().Count == list.Count)
        {
            return [];
        }
        if (list.Count == 0)
        {
            return [this];
        }

        // Collects runs of consecutive matching edges. A non-matching edge starts a new group only
        // when the current one is non-empty. For example, the pattern T T F F T gives groups
        // [e0,e1] and [e4], plus a trailing empty group that is removed below.
        var groups = new List<List<CEdge>> { new List<CEdge>() };
        var groupIndex = 0;
        var edges = this.Edges().ToList();
        for (var i = 0; i < edges.Count; i++)
        {
            var edge = edges[i];
            if (edgePredicate(edge))
            {
                groups[groupIndex].Add(edge);
            }
            else if (groups[groupIndex].Count != 0)
            {
                groups.Add(new List<CEdge>());
                groupIndex++;
            }
        }
        if (groups[^1].Count == 0)
        {
            groups.RemoveAt(groups.Count - 1);
        }
        if (groups.Count > 1)
        {
            var start = groups[0][0].StartVertex;
            var lastGroup = groups[^1];
            var end = lastGroup[^1].EndVertex;
            // When the first run starts at the same vertex object where the last run ends, the
            // path loops through that vertex. The first run is then appended to the last so the
            // two form one run, for example [e4,e0,e1].
            if (start != null && end != null && ReferenceEquals(start, end))
            {
                foreach (var edge in groups[0])
                {
                    lastGroup.Add(edge);
                }
                groups.RemoveAt(0);
            }
        }

        // points holds the distinct cut positions. targets holds each run's start point, end point
        // and one interior point.
        var points = new List<Vector2d>();
        var targets = new List<(Vector2d, Vector2d, Vector2d)>();
        foreach (var group in groups)
        {
            if (group.Count == 0) continue;
            var start = group[0].StartVertex;
            var middle = group[0].EndVertex;
            var end = group[^1].EndVertex;
            if (start == null || middle == null || end == null) continue;
            if (!points.Contains(start.Location)) points.Add(start.Location);
            if (!points.Contains(end.Location)) points.Add(end.Location);
            // The default interior point lies on the first edge. For a run of several edges, the
            // first edge's end vertex is used instead when PointOnBoundary reports it is not on
            // the run's boundary.
            Vector2d? inside = group[0].GetPointAt(group[0].Length * IntConstants.DoubleConstant(6), true);
            if (group.Count > 1 && !this.PointOnBoundary(middle.Location, group))
            {
                inside = middle.Location;
            }
            if (inside.HasValue)
            {
                targets.Add((start.Location, end.Location, inside.Value));
            }
        }
        // If any run lacks a usable sample point, the pieces cannot be matched to runs, so the
        // result is empty.
        if (groups.Count != targets.Count)
        {
            return [];
        }
        // For an open path, cut points within tolerance of the path's own ends are dropped, so
        // Divide only gets interior points.
        if (!this.IsClosed)
        {
            var endPoints = new List<Vector2d>();
            foreach (var point in points)
            {
                if (!point.Equals(firstVertex.Location, tolerance) && !point.Equals(lastVertex.Location, tolerance))
                {
                    continue;
                }
                endPoints.Add(point);
            }
            foreach (var point in endPoints)
            {
                points.Remove(point);
            }
        }

        var paths = new List<CPath>();
        foreach (var item in this.Clone(false).Divide(points, false).Cast<CPath>())
        {
            var start = item.Segments[0].Edges[0].StartVertex;
            var itemEdges = item.Segments[item.Segments.Count - 1].Edges;
            var end = itemEdges[itemEdges.Count - 1].EndVertex;
            if (start == null || end == null) continue;
            var excluded = false;
            foreach (var target in targets)
            {
                // A piece is excluded when its ends match a run's ends within tolerance and it
                // contains that run's interior point. The interior point separates pieces that
                // share the same ends, such as the two halves of a loop cut at two points.
                if (target.Item1.IsNear(start.Location, tolerance) && target.Item2.IsNear(end.Location, tolerance)
                    && item.ExistStrict(target.Item3, null))
                {
                    excluded = true;
                    break;
                }
            }
            if (!excluded)
            {
                paths.Add(item);
            }
        }
        foreach (var item in paths)
        {
            foreach (var vertex in item.Vertices())
            {
                // Each kept vertex copies its data from the vertex of this path at the same
                // location, so cut pieces keep the original vertex data.
                var original = this.FindVertex(vertex.Location, tolerance);
                if (original != null)
                {
                    vertex.CopyFrom(original);
                }
            }
            // MergeLines runs only when the piece's CommonType is All and the open segment was not
            // cleared. RenewSegment then runs on every kept piece.
            if (item.CommonType == CCommonType.All && firstSegment != null)
            {
                item.MergeLines(firstSegment);
            }
            item.RenewSegment();
        }
        return paths;
    }
}
