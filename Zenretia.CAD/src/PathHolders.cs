using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using static Zenretia.CAD.Models.CPath;

// The proxies and constants that the path code (CPath, PathEdgeSolver) calls. Each class stands
// for one call on its arguments, worked out from the arguments, the use of the result and the code
// around the call; where one class is called under two names, both forward to the same call.

internal static partial class VectorLength
{
    public static double Of(ref Vector2d v) => v.Length;
    public static double Length(ref Vector2d v) => v.Length;
}
internal static class VectorSubtractor
{
    public static Vector2d lbl(Vector2d a, Vector2d b) => a - b;
    public static Vector2d Subtract(Vector2d a, Vector2d b) => a - b;
}
internal static class VectorAdder
{
    public static Vector2d lcz(Vector2d a, Vector2d b) => a + b;
    public static Vector2d Add(Vector2d a, Vector2d b) => a + b;
}
internal static class VectorMultiplier
{
    public static Vector2d lcx(Vector2d v, double factor) => v * factor;
    public static Vector2d Multiply(Vector2d v, double factor) => v * factor;
}
internal static class VectorScaler
{
    public static Vector2d nfd(Vector2d v, double divisor) => v / divisor;
    public static Vector2d Divide(Vector2d v, double divisor) => v / divisor;
}
internal static class VectorNormalize
{
    public static Vector2d lcv(Vector2d v) => v.Normalize();
    public static Vector2d Normalize(Vector2d v) => v.Normalize();
}
internal static class NormalVectorCalculator
{
    public static Vector2d lqy(Vector2d v, bool ccw) => v.Normal(ccw);
    public static Vector2d Compute(Vector2d v, bool ccw) => v.Normal(ccw);
}
/// <summary>The cross product: line intersections, circumcircles and curvature divide by it.</summary>
internal static class ScalarProductCalculator
{
    public static double muq(Vector2d a, Vector2d b) => Vector2d.Cross(a, b);
    public static double Compute(Vector2d a, Vector2d b) => Vector2d.Cross(a, b);
}
internal static partial class AbsoluteMath
{
    public static double Abs(double value) => Math.Abs(value);
}
internal static partial class IntClamp { public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max); }
internal static class PointNear { public static bool ltm(Vector2d a, Vector2d b, double distance) => (a - b).Length <= distance; }
internal static class PointProjector { public static Vector2d mtw(Vector2d point, Vector2d lineStart, Vector2d lineEnd) => point.Perpendicular(lineStart, lineEnd); }
internal static class NullableValueGetter
{
    public static Vector2d Value(ref Vector2d? value) => value!.Value;
    public static Vector2d Get(ref Vector2d? value) => value!.Value;
}
internal static class NullableHasValue { public static bool Get(ref Vector2d? value) => value.HasValue; }
internal static class LengthCacheTest { public static bool kzl(ref double? value) => value.HasValue; }
internal static class LengthCacheGetter { public static double kzn(ref double? value) => value!.Value; }
internal static class BoundsDistance { public static double DistanceTo(ref BoundsD bounds, Vector2d point) => bounds.Distance(point); }
internal static class yn { public static double lra(double value, int digits) => Math.Round(value, digits); }

internal static class BezierEvaluator { public static Vector2d PointAt(CBezier curve, double t) => curve.CalculatePoint(t); }
internal static class BezierPointEvaluator { public static Vector2d Evaluate(CBezier curve, double t) => curve.CalculatePoint(t); }
internal static class BezierDerivative { public static Vector2d At(CBezier curve, double t) => curve.CalculateDiff(t); }
internal static class BezierDerivativeEvaluator { public static Vector2d Evaluate(CBezier curve, double t) => curve.CalculateDiff(t); }
internal static class BezierSecondDerivative { public static Vector2d At(CBezier curve, double t) => curve.CalculateDiff2(t); }
internal static class BezierSecondDerivativeEvaluator { public static Vector2d Evaluate(CBezier curve, double t) => curve.CalculateDiff2(t); }
internal static class BezierClipper { public static CBezier Clip(CBezier curve, double t0, double t1) => curve.Reparam2(t0, t1); }
internal static class ArcLengthParameter { public static double At(CBezier curve, double length) => curve.GetParamAtLength(length); }
internal static class LengthCalculator { public static double Length(CBezier curve) => curve.Length(); }
internal static class Trigonometry
{
    public static double calculateHighAccuracyCurveLength(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3) => new CBezier(p0, p1, p2, p3).Length();
    public static Vector2d projectPointOnLine(Vector2d point, Vector2d lineStart, Vector2d lineEnd) => point.Perpendicular(lineStart, lineEnd);
}
internal static partial class AngleConverter { public static double ToDegrees(double radians) => radians.ToDegree(); }
internal static class AngleDouble
{
    public static double ToDegree(double radians) => radians.ToDegree();
    public static double ToRadian(double degrees) => degrees.ToRadian();
}

internal static class VertexAccessor
{
    public static CVertex? lqq(CEdge edge) => edge.PrevVertex;
    public static CVertex? Start(CEdge edge) => edge.PrevVertex;
}
internal static class EdgeStartVertex
{
    public static CVertex? lqq(CEdge edge) => edge.PrevVertex;
    public static CVertex? Get(CEdge edge) => edge.PrevVertex;
}
internal static class EdgeEnd
{
    public static CVertex? lqw(CEdge edge) => edge.NextVertex;
    public static CVertex? Vertex(CEdge edge) => edge.NextVertex;
}
internal static partial class EdgeEndVertex
{
    public static CVertex? Get(CEdge edge) => edge.NextVertex;
}
internal static class EndpointWriter { public static void mhm(CVertex vertex, Vector2d position) => vertex.Position = position; }
internal static class VertexFactory { public static CVertex Create(Vector2d position) => new(position); }
internal static class VertexCloner { public static CVertex Clone(CVertex vertex, bool isPicking) => vertex.Clone(isPicking); }
internal static class NullCheck { public static bool lsu(CVertex? vertex) => vertex is not null; }
internal static class IsNotch { public static bool ldn(CVertex? vertex) => vertex is CNotch; }
internal static partial class SmoothFlagSetter { public static void mta(CVertex vertex, bool value) => vertex.IsSmooth = value; }
internal static class VertexLinkSetter
{
    public static void mqe(CVertex vertex, bool value) => vertex.IsLinked = value;
    public static void Set(CVertex vertex, bool value) => vertex.IsLinked = value;
}
internal static class InstanceHolder195 { public static bool IsAnchored(CVertex vertex) => vertex.IsLinked; }
/// <summary>A vertex that is no notch goes back to a plain corner before the corners are trimmed.</summary>
internal static class InstanceHolder254 { public static void olp(CVertex vertex) => vertex.CornerType = CCornerType.None; }
internal static class InstanceHolder58 { public static CNotch nwm(CVertex vertex, CNotch notch) => vertex.ToNotch(notch); }

internal static class KnobFactory { public static Knob Create(Vector2d position) => new(position); }
internal static class ControlPointA { public static Knob? Get(CEdge edge) => edge.PrevKnob; }
internal static class ControlPointB { public static Knob? Get(CEdge edge) => edge.NextKnob; }
internal static class ControlPointASetter { public static void Set(CEdge edge, Knob knob) => edge.PrevKnob = knob; }
internal static class ControlPointBSetter { public static void Set(CEdge edge, Knob knob) => edge.NextKnob = knob; }
internal static class EdgeFactory { public static CEdge CreateLine(CVertex start, CVertex end) => new(start, end); }
internal static class EdgeCurve
{
    public static CBezier? Get(CEdge edge) => edge.GetBezier();
    public static CBezier? ToBezier(CEdge edge) => edge.GetBezier();
}
internal static class EdgeNameCheck { public static bool IsCurve(CEdge edge) => edge.IsCurve; }
internal static class PointEdgeTest { public static bool Test(CEdge edge) => edge.IsPoint; }
internal static class EdgeTests
{
    public static bool IsStraight(CEdge edge) => edge.IsLine;
    public static bool Test(CEdge edge) => edge.IsLine;
}
internal static class SegmentEdges
{
    public static EdgeCollection Get(CSegment segment) => segment.Edges;
    public static EdgeCollection GetEdges(CSegment segment) => segment.Edges;
}
internal static class EdgeAccess { public static CEdge At(EdgeCollection edges, int index) => edges[index]; }
internal static class EdgeAt { public static CEdge Get(EdgeCollection edges, int index) => edges[index]; }
internal static class EdgeCounter { public static int Count(EdgeCollection edges) => edges.Count; }
internal static class EdgeCount { public static int Get(EdgeCollection edges) => edges.Count; }
internal static class EdgeListGetter { public static List<CEdge> njr(CSection section) => section.Edges; }
internal static class EdgeCountReader { public static int lmm(List<CSection> sections) => sections.Count; }

internal static class PathSectionListSource { public static List<CSection> lmk(CPath path) => path.Sections; }
internal static class PathVertexSource { public static IEnumerable<CVertex> mfk(CPath path) => path.Vertices(); }
internal static class ayh { public static IEnumerable<CVertex> nqk(CPath path) => path.Vertices(); }
internal static partial class PathPositionReader { public static IEnumerable<CPosition> nin(CSection section) => section.Positions(); }
internal static class VertexEnumerator { public static IEnumerator<CVertex> mfm(IEnumerable<CVertex> vertices) => vertices.GetEnumerator(); }
internal static class VertexEnumCurrent { public static CVertex mfo(IEnumerator<CVertex> enumerator) => enumerator.Current; }
internal static class PositionEnumeratorFactory2 { public static IEnumerator<CPosition> lso(IEnumerable<CPosition> positions) => positions.GetEnumerator(); }
internal static class PositionCurrent { public static CPosition lsq(IEnumerator<CPosition> enumerator) => enumerator.Current; }
internal static class EnumeratorMoveNext3 { public static bool ljo<T>(IEnumerator<T> enumerator) => enumerator.MoveNext(); }
internal static class PathClosedChecker { public static bool lkg(CPath path) => path.IsClosed; }
internal static class PathReverser { public static void mhk(CPath path) => path.Reverse(); }
internal static class PathFinalizer { public static void mhy(CPath path) => path.UpdateGeometry(); }
internal static class EntityLockChecker { public static bool lro(CEntity entity) => entity.IsLocked; }

internal static partial class StringAppender { public static StringBuilder Append(StringBuilder builder, string text) => builder.Append(text); }
internal static partial class CharAppender { public static StringBuilder Append(StringBuilder builder, char c) => builder.Append(c); }
internal static partial class BuilderSource { public static StringBuilder Create() => new(); }
internal static partial class BuilderText { public static string ToText(StringBuilder builder) => builder.ToString(); }
internal static class IntComparerProvider { public static EqualityComparer<int> Get() => EqualityComparer<int>.Default; }
internal static class IntHasher { public static int Hash(EqualityComparer<int> comparer, int value) => comparer.GetHashCode(value); }
internal static partial class HashSeedProvider { public static EqualityComparer<bool> Get() => EqualityComparer<bool>.Default; }
internal static partial class HashMixer { public static int Hash(EqualityComparer<bool> comparer, bool value) => comparer.GetHashCode(value); }
internal static partial class BoolEquality { public static bool Compare(EqualityComparer<bool> comparer, bool a, bool b) => comparer.Equals(a, b); }
internal static class SegmentBucketFactory { public static Dictionary<(int, int), List<int>> Create() => new(); }
internal static class DoubleListFactory { public static List<double> lcj() => new(); }
internal static class DoubleSetAdd { public static void lcl(List<double> values, double value) => values.Add(value); }
internal static class avy { public static int nlr(List<double> values) => values.Count; }
internal static class ListElementAccessor { public static Vector2d Get(List<Vector2d> points, int index) => points[index]; }
internal static class PointListCount { public static int Get(List<Vector2d> points) => points.Count; }
internal static class SpanIndexer { public static double Get(List<double> distances, int index) => distances[index]; }

// The grading context: its points, their running distances and whether it wraps around.
internal static class GradingPointsAccessor { public static List<Vector2d> Get(GradingContext context) => context.Points; }
internal static class GradingPointListAccessor { public static List<Vector2d> Get(GradingContext context) => context.Points; }
internal static class GradingDistancesAccessor { public static List<double> Get(GradingContext context) => context.Distances; }
internal static class GradingClosedAccessor { public static bool Get(GradingContext context) => context.IsClosed2; }
internal static class GradingPeriodAccessor { public static double Get(GradingContext context) => context.Distances[^1]; }
internal static class GradingLengthAccessor { public static double Get(GradingContext context) => context.Distances[^1]; }
internal static class GradingToleranceAccessor { public static double Get(GradingContext context) => context.WorkingTolerance; }
internal static class GradingSegmentCountAccessor { public static int Get(GradingContext context) => context.SegmentCount; }
internal static class GradingWrapper { public static double Wrap(GradingContext context, double value) => context.WrapToPeriod(value); }
internal static class GradingDeltaCalculator { public static double Compute(GradingContext context, double first, double second) => context.WrappedDelta(first, second); }
internal static class GradingSpanDistance { public static double Compute(GradingContext context, double distance, int segment) => context.DistanceToSpan(distance, segment); }

// The seam values along the outline (CPath.UpdateSeamValue and TrimCorners).
internal static class InstanceHolder542 { public static (double item1, double item2, bool item3)? phu(CPath path, CSection section, CPath seamPath) => path.ComputeOverlapRange(section, seamPath); }
internal static class InstanceHolder544 { public static double? phy((double, double, bool)?[] ranges) => FindMostCommonGradient(ranges); }
internal static class InstanceHolder545 { public static double? pia((double, double, bool)?[] ranges, int index, bool backward) => FindNearestValidValue(ranges, index, backward); }
internal static class InstanceHolder546 { public static double pic(double value, double? fallback) => ClampGradingValue(value, fallback); }
internal static class InstanceHolder551 { public static bool pim(CPath path, CPath seamPath, double offset) => path.TrySnapToCurve(seamPath, offset); }
internal static class InstanceHolder552 { public static void pio(CPath path, CPath seamPath) => path.ApplyCornerSeams(seamPath); }
internal static class InstanceHolder2713 { public static Vector2d? tpv(CPath path, List<CEdge> edges, double length, bool isStart, CLengthDirection direction, double maxMoveDistance, ref double minLength, bool isSection) => path.GetLengthPosition(edges, length, isStart, direction, maxMoveDistance, out minLength, isSection); }
internal static class InstanceHolder2743 { public static Vector2d? tqb(CPath path, List<CEdge> edges, double length, bool isStart, Vector2d direction, double maxMoveDistance, bool isSection) => path.FindPointAtLength(edges, length, isStart, direction, maxMoveDistance, isSection); }

// The offset outline (CPath.ReducePath).
internal static class InstanceHolder466 { public static void pby(List<PathPoint> points) => RemoveOverlaps(points); }
internal static class InstanceHolder469 { public static CPath? pce(List<CVertex> vertices, List<bool> isControls, bool isClosed) => CreatePath(vertices, isControls, isClosed); }
internal static class InstanceHolder470 { public static bool pcg(CPath path, ref List<Vector2d>? kinks) => path.HasSelfIntersection(out kinks); }
internal static class InstanceHolder471 { public static CPath pci(CPath path, ref List<Vector2d>? kinks) => path.RemoveClosedSelfIntersections(out kinks); }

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

internal static class Tools
{
    public static bool SegementIsDuplicate(CSegment segment, CSegment other, double tolerance) => segment.IsDuplicate(other, tolerance);
    public static bool SegementIsDuplicates(CSegment segment, List<CSegment> others, double tolerance) => segment.IsDuplicates(others, tolerance);
}

internal static class Division { public static List<CEntity> Divide(CPath path, List<Vector2d> positions, bool isSelectedOnly) => path.Divide(positions, isSelectedOnly); }
internal static class CBlock { public static void Refresh(CPath path) => path.Refresh(); }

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
    public static bool IsEqual(Vector2d a, Vector2d b, double tolerance) => a.IsEqual(b, tolerance);
    public static bool IsEqual((Vector2d, Vector2d) line, (Vector2d, Vector2d) other, double tolerance) => line.IsEqual(other, tolerance);
    public static bool IsEqual((Vector2d, Vector2d) line, List<Vector2d> points, double tolerance) => line.IsEqual(points, tolerance);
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

/// <summary>Cutting a path by a circle or a closed outline (CPath.RemoveVertex).</summary>
namespace Zenretia.CAD.Models
{
    public partial class CPath
    {
        // Nested, so that NetTopologySuite's Polygon stays the one the other files see.
        internal static class Polygon
        {
            public static List<Vector2d> ClipVertex(CPath path, Vector2d center, double radius, bool isInside) => path.GetIntersection(center, radius, isInside);
            public static List<Vector2d> ClipVertex(CPath path, CPath polygon, bool isInside) => path.GetIntersection(polygon, isInside) ?? [];
            public static List<CEntity> Clip(CPath path, List<Vector2d> points, bool isSelectedOnly) => path.SplitAt(points, isSelectedOnly);
            public static bool InCircle(Vector2d point, Vector2d center, double radius) => (point - center).Length <= radius;
        }
    }
}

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

internal static class CEditor { public static void UpdateVertex(CVertex vertex) => vertex.InvalidateGeometry(); }

internal static class Constant
{
    public const double MaxDistance = double.MaxValue;
    public const double MinDistance = 1.0;
}

internal static class DoubleSmallNumberExtensions { public static bool isSmallNumber(this double value) => Math.Abs(value) < 1e-9; }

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

internal static class HitTesterFallback { public static bool Test(HitTester hitTester, Vector2d point, double tolerance) => hitTester.HitTest(point, tolerance); }

internal static partial class alw { public static CLayer mrq(CPath path) => path.Layer; }
internal static class aod { public static bool mwc(CPath path) => path.IsCounterClockwise; }
internal static class InstanceHolder553 { public static CPath? piq(CPath path, CPiece? piece) => CPath.ToPath(path, piece); }
internal static class InstanceHolder554 { public static double pis(CPath reference, CPath path, Vector2d center, double radius) => GetClosestDistance(reference, path, center, radius); }

internal static class VectorCoincidenceExtensions { public static bool IsAlmostCoincidentWith(this Vector2d v, Vector2d other, double tolerance) => v.IsNear(other, tolerance); }

/// <summary>The defaults a path is reset to when edited (CPath.ProcessEditSteps).</summary>
internal static partial class DefaultContext
{
    internal static class Current { public static double EndWidth => 0.0; }
}

/// <summary>Keeps a path's segments joined and finds its segments (CPath.SplitByPredicate, GetSegment).</summary>
internal static class CIntegrityController
{
    public static void FixPath(CPath path) => path.ValidateSegmentJoins();
    public static void RemoveSegment(SegmentCollection segments, CSegment segment, bool isArrange) => segments.Remove(segment, isArrange);
    public static bool ForceFindClosestSegment(CPath path, Vector2d position, bool isStrict, out Vector2d? nearest, out Vector2d? tangent, out Vector2d? normal,
        out double? curvature, out bool isStart, out double startLength, out CEdge edge, out CSegment segment)
        => path.GetNearest(position, double.MaxValue, out nearest, out tangent, out normal, out curvature, out isStart, out startLength, out edge, out segment);
}

internal static class PathGroupExtensions { public static CPath GetPath(this List<CPath> paths, List<bool> isStarts, bool isClosed) => CPath.Join(paths, isStarts, isClosed); }

/// <summary>A path through the points, closed when the last point comes back to the first.</summary>
public static class PointPathExtensions
{
    public static CPath ToCPath(this List<Vector2d> points)
    {
        var isClosed = points.Count > 3 && points[0].IsNear(points[^1], IntConstants.DoubleConstant(9));
        return CPath.FromPoints(isClosed ? points.Take(points.Count - 1) : points, isClosed);
    }

    public static IEnumerable<CPosition> GetPositions(this IEnumerable<CPath> paths) => paths.SelectMany(p => p.GetPositions());

    /// <summary>The chains the paths join into, each with the direction of its pieces and whether it closes (CPath.GetGroup).</summary>
    public static List<Tuple<List<CPath>, List<bool>, bool>> Connect(this List<CPath> paths) => CPath.GetGroup(paths);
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

    public static bool IsEqual(Vector2d point, List<Vector2d> points) => point.IsContain(points);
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
    public static List<Vector2d> GetBezierIntersectionsD(CPath path, CPath other, bool isInside) => path.GetIntersection(other, isInside) ?? [];
    public static bool IsSamePosition(Vector2d a, Vector2d b, double tolerance) => a.IsNear(b, tolerance);
    public static bool EqualRef(Vector2d a, Vector2d b, double tolerance) => a.IsNear(b, tolerance);
    public static bool IsSamePosition(CVertex first, CVertex last, List<Vector2d> points, double tolerance)
        => first.Position.IsNear(points, tolerance) && last.Position.IsNear(points, tolerance);
    public static bool IsSamePosition((Vector2d, Vector2d) ends, List<Vector2d> points, double tolerance)
        => ends.Item1.IsNear(points, tolerance) && ends.Item2.IsNear(points, tolerance);
}

internal static class GPathD
{
    public static Vector2d? GetFirstExtendingIntersection(CPath target, Vector2d start, Vector2d end, Vector2d reference, bool isInside)
        => CPath.FindRayIntersection(target, start, end, reference, isInside);
}

internal static class BaseCEdge
{
    public static bool EqualAnyOr((Vector2d, Vector2d) ends, List<Vector2d> points, double tolerance)
        => ends.Item1.IsNear(points, tolerance) || ends.Item2.IsNear(points, tolerance);
}

internal static class BaseCSegment
{
    public static void SetBackup(CSegment segment, List<CBezier> beziers, bool isClosed, bool isSplitReady, double length)
        => TrimBezierEnds(segment, beziers, isClosed, isSplitReady, length);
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

internal static class VectorSameExtensions { public static bool IsSame(this Vector2d v, Vector2d other, double tolerance) => v.IsNear(other, tolerance); }
internal static class Quantizer { public static int ToCell(SegmentGrid grid, double value) => (int)Math.Floor(value / grid.cellSize); }

internal static class Constants
{
    public const double Infinity = double.PositiveInfinity;
    public const double Epsilon = 1e-4;
}

internal static class MathUtil
{
    public static bool HasTolerance(Vector2d point, List<Vector2d> points) => point.IsNear(points, Constants.Epsilon);
    public static Vector2d GetNormalize(Vector2d v) => v.Normalize();
    /// <summary>True when a point of the other set lies inside the polygon.</summary>
    public static bool IsInTriangle(IEnumerable<Vector2d> polygon, IEnumerable<Vector2d> points, double tolerance)
    {
        var ring = polygon.ToArray();
        return points.Any(p => Geom2D.IsPointInPolygon(p, ring));
    }
    public static bool IsInside(CPath path, Vector2d point) => path.ContainsPoint(point);
}

internal static class VectorUtil { public static bool HasTolerance(Vector2d a, Vector2d b, bool for3D) => a.IsNear(b, Constants.Epsilon); }

internal static class MeasureUtil { public static bool HasInterference(BoundsD a, BoundsD b) => a.IntersectsWith(b); }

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

internal static class NtsRepairCore { public static void NormalizeTransform(CPath path) => path.UpdateGeometry(); }

internal static class My
{
    public static bool NearPos(Vector2d a, Vector2d b) => a.IsNear(b, IntConstants.DoubleConstant(9));
    public static Vector2d Sub(Vector2d a, Vector2d b) => a - b;
    public static double Radian(Vector2d v) => v.Angle();
    public static Vector2d Polar(Vector2d origin, double distance, double radians) => origin.Rotate(distance, radians);
}

internal static class Extensions { public static CPath Clone(CPath path, bool isPicking) => path.Clone(isPicking); }

internal static class Modify
{
    public static CPath? Lengthen(CPath path, double length, bool isStart) => path.Extend(length, isStart);
    public static CPath Trim(CPath path, Vector2d point, bool isStart) => path.TrimAt(point, isStart);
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
    public static void ptp(CPath path)
    {
        foreach (var vertex in path.Vertices())
            vertex.IsSmooth = false;
    }
}
internal static class cny
{
    public static void qvv(CPath path, Vector2d offset)
    {
        foreach (var vertex in path.Vertices().Where(v => v.IsSmooth).ToList())
            vertex.Position += offset;
        path.Invalidate();
    }
}
