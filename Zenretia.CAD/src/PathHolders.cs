using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using static Zenretia.CAD.Models.CPath;

// The helpers that the path code (CPath, PathEdgeSolver) calls and the constants it uses.

internal static class Trigonometry
{
    public static double calculateHighAccuracyCurveLength(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3) => new CBezier(p0, p1, p2, p3).Length();
}

internal static class Vertex
{
    /// <summary>A vertex a point; a closed list ends on its first vertex again.</summary>
    public static List<CVertex> FromPoints(IEnumerable<Vector2d> points, bool isClosed)
    {
        var vertices = points.Select(p => new CVertex(p)).ToList();
        if (isClosed && vertices.Count > 2)
            vertices.Add(vertices[0]);
        return vertices;
    }
}

internal static class Tolerance
{
    public const double SmallTolerance = 0.0001;
    public const double Tolerant2Times = SmallTolerance * 2;
    public const double BlendLength = 10.0;
    public const double DividePrecision = 0.2;
}

internal static class PointArrayExtensions
{
    /// <summary>The points with neighbours that fall together dropped; a closed run loses the repeated start.</summary>
    public static Vector2d[] Incrementer(this Vector2d[] points, bool isClosed, double tolerance)
    {
        var result = new List<Vector2d>();
        foreach (var point in points)
            if (result.Count == 0 || !result[^1].IsNear(point, tolerance))
                result.Add(point);
        if (isClosed && result.Count > 1 && result[^1].IsNear(result[0], tolerance))
            result.RemoveAt(result.Count - 1);
        return result.ToArray();
    }
}

internal static class CBezierPathExtensions
{
    /// <summary>The point of the curve nearest to point between the parameters ua and ub, within maxDistance.</summary>
    public static bool MovePoint(this CBezier curve, double ua, double ub, Vector2d point, double maxDistance, out double u, out Vector2d nearest)
    {
        u = ua;
        nearest = curve.CalculatePoint(ua);
        return curve.TryGetClosestPoint(ua, ub, point, maxDistance, ref u, ref nearest);
    }
}

internal static class GsConstants
{
    public const double PositionEpsilon = 1e-6;
    public const double PositionEpsilonSquared = PositionEpsilon * PositionEpsilon;
}

internal static class UGeo
{
    public const double Tolerance = 0.01;
}

internal static class PathListExtensions
{
    /// <summary>The pieces chained end to end into one path; null when they do not form one chain.</summary>
    public static CPath? DivideByInternalPaths(this List<CPath> paths, double tolerance, bool beClosed)
    {
        var groups = CPath.GetGroup(paths);
        return groups.Count == 1 ? CPath.Join(groups[0].Item1, groups[0].Item2, beClosed || groups[0].Item3) : null;
    }

    public static bool ContainsPoint(this IEnumerable<Vector2d> polygon, Vector2d point) => Geom2D.IsPointInPolygon(point, polygon.ToArray());
}
internal static class NumericHelper { public const double GeometricEpsilon = 1e-6; }

internal static class BezierFitter
{
    /// <summary>The points the run keeps: the Douglas-Peucker simplification of it, its ends included.</summary>
    public static List<Vector2d> Fit(Vector2d[] points, bool isClosed, double tolerance) => points.ToList().GetSimplifyPoints(tolerance);

    /// <summary>A smooth segment through the points: one cubic an interval, its tangents from the neighbouring points.</summary>
    public static CSegment BuildBeziersFromPoints(List<Vector2d> points, bool isClosed)
    {
        var count = isClosed ? points.Count - 1 : points.Count;
        Vector2d At(int i) => isClosed ? points[((i % count) + count) % count] : points[Math.Clamp(i, 0, points.Count - 1)];
        var vertices = points.Take(count).Select(p => new CVertex(p)).ToList();
        if (!isClosed)
            vertices.Add(new CVertex(points[^1]));
        var segment = new CSegment();
        for (int i = 0; i < points.Count - 1; i++)
        {
            var edge = new CEdge(vertices[i], isClosed && i == count - 1 ? vertices[0] : vertices[i + 1])
            {
                PrevKnob = new Knob(At(i) + (At(i + 1) - At(i - 1)) / 6),
                NextKnob = new Knob(At(i + 1) - (At(i + 2) - At(i)) / 6),
            };
            segment.Edges.Add(edge);
        }
        return segment;
    }
}

internal static class Constant
{
    public const double MaxDistance = double.MaxValue;
    public const double MinDistance = 1.0;
}

internal static class Segment
{
    /// <summary>The point of the line from start to end nearest to point, when it lies within maxDistance.</summary>
    public static bool TryGetClosestPoint(Vector2d point, Vector2d start, Vector2d end, double maxDistance, ref double distance,
        ref Vector2d? closest, ref Vector2d? startHit, ref Vector2d? endHit, ref double? parameter)
    {
        var direction = end - start;
        var lengthSquared = direction.LengthSquared();
        var t = lengthSquared <= 0 ? 0 : Math.Clamp(Vector2d.Dot(point - start, direction) / lengthSquared, 0, 1);
        var nearest = start + direction * t;
        distance = (point - nearest).Length;
        if (distance > maxDistance)
            return false;
        closest = nearest;
        parameter = t;
        startHit = t <= 0 ? start : null;
        endHit = t >= 1 ? end : null;
        return true;
    }
}

/// <summary>The defaults a path is reset to when edited (CPath.ProcessEditSteps).</summary>
internal static partial class DefaultContext
{
    internal static class Current { public static double EndWidth => 0.0; }
}

/// <summary>A path through the points, closed when the last point comes back to the first.</summary>
public static class PointPathExtensions
{
    public static CPath ToCPath(this List<Vector2d> points)
    {
        var isClosed = points.Count > 3 && points[0].IsNear(points[^1], IntConstants.DoubleConstant(9));
        return CPath.FromPoints(isClosed ? points.Take(points.Count - 1) : points, isClosed);
    }

    public static IEnumerable<CPosition> GetPositions(this IEnumerable<CPath> paths) => paths.SelectMany(p => p.GetPositions());
}

/// <summary>The paths the segments chain into (CSegment.GetPath).</summary>
public static class SegmentMergeExtensions { public static List<CPath> Merge(this List<CSegment> segments, bool setClose, bool useClone) => CSegment.GetPath(segments, setClose, useClone); }

internal static class GMath
{
    /// <summary>True when the polyline through the points crosses the line between the first two of line.</summary>
    public static bool IsCrossing(IEnumerable<Vector2d> points, List<Vector2d> line, double tolerance)
    {
        var list = points.ToList();
        for (int i = 1; i < list.Count; i++)
            if ((list[i - 1], list[i]).GetIntersection(line[0], line[1], true) is not null)
                return true;
        return false;
    }
}

internal static class CGConstants
{
    public const double EPSILON = 1e-6;
    public const double EPSILON_2X = EPSILON * 2;

    /// <summary>True when the two pairs hold the same two points, in either order.</summary>
    public static bool ArePointsMatched((Vector2d, Vector2d) a, (Vector2d, Vector2d) b, double tolerance)
        => a.Item1.IsNear(b.Item1, tolerance) && a.Item2.IsNear(b.Item2, tolerance) || a.Item1.IsNear(b.Item2, tolerance) && a.Item2.IsNear(b.Item1, tolerance);
}

internal static class PathJoinExtensions { public static CPath ToPath(this List<CPath> paths, double tolerance, bool isClosed) => CPath.Join(paths, paths.ConvertAll(_ => true), isClosed); }

internal static class MathEx
{
    public static bool IsSamePosition(CVertex first, CVertex last, List<Vector2d> points, double tolerance)
        => first.Position.IsNear(points, tolerance) && last.Position.IsNear(points, tolerance);
    public static bool IsSamePosition((Vector2d, Vector2d) ends, List<Vector2d> points, double tolerance)
        => ends.Item1.IsNear(points, tolerance) && ends.Item2.IsNear(points, tolerance);
}

internal static class BaseCEdge
{
    public static bool EqualAnyOr((Vector2d, Vector2d) ends, List<Vector2d> points, double tolerance)
        => ends.Item1.IsNear(points, tolerance) || ends.Item2.IsNear(points, tolerance);
}

internal static class Clip2dUtility
{
    /// <summary>The paths chained into one run of vertices, with the flags that keep curve runs in one segment.</summary>
    public static List<(List<CVertex>, List<bool>)> IntersectionClip(List<CPath> paths)
    {
        if (paths.Count == 0)
            return [];
        var vertices = CPath.Join(paths, paths.ConvertAll(_ => true), false).Vertices().ToList();
        return [(vertices, vertices.Select(v => v.IsControl).ToList())];
    }
}

internal static class PointsCloud
{
    public static CVertex? SearchNearestForPoint(CPath path, Vector2d point, double tolerance)
        => path.Vertices().Where(v => (v.Position - point).Length <= Math.Max(tolerance, 1e-3)).MinBy(v => (v.Position - point).Length);
}

internal static class Constants
{
    public const double Infinity = double.PositiveInfinity;
    public const double Epsilon = 1e-4;
}

internal static class MathUtil
{
    /// <summary>True when a point of the other set lies inside the polygon.</summary>
    public static bool IsInTriangle(IEnumerable<Vector2d> polygon, IEnumerable<Vector2d> points, double tolerance)
    {
        var ring = polygon.ToArray();
        return points.Any(p => Geom2D.IsPointInPolygon(p, ring));
    }
}

/// <summary>Clearing a closed path of the loops where it crosses itself (CPath.RemoveClosedSelfIntersections).</summary>
internal static class NtsPolygon
{
    /// <summary>The outline of the largest area the path encloses once its crossings are resolved.</summary>
    public static List<Vector2d>? RemovePositions(CPath path, List<SelfIntersectionHit> hits)
    {
        var ring = path.AsPositions().ToList();
        if (ring.Count < 3)
            return null;
        if (!ring[0].Equals(ring[^1]))
            ring.Add(ring[0]);
        var fixedGeometry = ring.CreatePolygon().Buffer(0);
        var largest = Enumerable.Range(0, fixedGeometry.NumGeometries).Select(fixedGeometry.GetGeometryN)
            .OfType<NetTopologySuite.Geometries.Polygon>().MaxBy(p => p.Area);
        return largest?.ExteriorRing.Coordinates.Select(c => c.ToVector2d()).ToList();
    }
}

internal static class NtsGeometryBuilder
{
    /// <summary>A closed path through the ring, starting at its point nearest to start, running clockwise unless isCCW.</summary>
    public static CPath CreatePath(List<Vector2d> ring, Vector2d start, bool isCCW)
    {
        var points = ring.Count > 1 && ring[0].Equals(ring[^1]) ? ring.Take(ring.Count - 1).ToList() : ring;
        if (points.IsCCWByArea() != isCCW)
            points.Reverse();
        var first = points.IndexOf(points.MinBy(p => (p - start).Length));
        return CPath.CreatePolyline([.. points.Skip(first), .. points.Take(first)], true);
    }
}

internal static class Get
{
    /// <summary>Where the two paths meet, nearest to the given points.</summary>
    public static Vector2d? DoesOverlap(CPath first, CPath second, List<Vector2d> points, bool isInside)
        => (first.GetIntersection(second, isInside) ?? []).OrderBy(p => points.Count == 0 ? 0 : points.Min(q => (p - q).Length)).Cast<Vector2d?>().FirstOrDefault();
}

/// <summary>The colours section lines are drawn in.</summary>
internal sealed class CListPreset
{
    public static CListPreset Default { get; } = new();
    public SkiaSharp.SKColor Color { get; init; } = SkiaSharp.SKColors.Black;
}

// Moving the vertices of a path by an offset (PathEdgeSolver.CollectOffsetSegments): the vertices to
// move are flagged smooth, moved, and the flags reset.
internal static class SegmentReset
{
    public static void ClearSmoothFlags(CPath path)
    {
        foreach (var vertex in path.Vertices())
            vertex.IsSmooth = false;
    }
}
internal static class SmoothVertexMover
{
    public static void MoveFlagged(CPath path, Vector2d offset)
    {
        foreach (var vertex in path.Vertices().Where(v => v.IsSmooth).ToList())
            vertex.Position += offset;
        path.Invalidate();
    }
}
