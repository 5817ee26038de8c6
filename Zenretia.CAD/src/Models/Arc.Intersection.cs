/*
 * Finds where the arc meets a query point, a line, a circle, another arc, or the edges of a
 * segment or path, and builds arcs from a center and two points. The nine-argument GetNearest
 * serves every nearest and perpendicular query. It projects the point radially onto the circle and
 * accepts it when the point is inside the circle or close enough outside. It then drops the result
 * unless the point's angle lies within the sweep. GetIntersection(CObject) dispatches by type and
 * deduplicates the points.
 */
using Zenretia.CAD.Models.Utils;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class Arc
{
    public override bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint)
        => GetNearest(position, maxDistance, out nearestPoint, out _, out _, out _, out _, out _, true);

    /// <summary>
    /// With maxDistance at MaxValue, any point passes the distance test, so only the sweep test can
    /// fail; position is overwritten only on success.
    /// </summary>
    public bool GetNearest(ref Vector2d position)
    {
        if (GetNearest(position, double.MaxValue, out var nearestPoint, out _, out _, out _, out _, out _, true))
        {
            position = nearestPoint.GetValueOrDefault();
            return true;
        }

        return false;
    }

    public bool GetNearest(Vector2d position, double? tolerance = null)
        => GetNearest(position, out _, out _, tolerance);

    public bool GetNearest(Vector2d position, out Vector2d? tangent, out Vector2d? normal, double? tolerance = null)
    {
        // Points outside the circle must lie within 0.1 of it, while points inside are always
        // projected. The projected point must then also be closer than tolerance, 1.0 by default,
        // to the query point.
        tolerance ??= 1.0;
        const double maxDistance = 0.1;

        var isDone = GetNearest(position, maxDistance, out Vector2d? nearestPoint,
            out tangent, out normal, out _,
            out _, out _,
            false);

        if (isDone && nearestPoint is not null)
        {
            var delta = nearestPoint.Value - position;

            isDone = delta.Length < tolerance;
        }

        return isDone;
    }

    /// <remarks>始点側かどうかは isStart で返している。</remarks>
    public bool GetNearest(Vector2d position, double maxDistance,
        out Vector2d? nearestPoint,
        out Vector2d? tangent, out Vector2d? normal, out double? curvature,
        out bool isStart, out double startLength, bool isCenter = true)
    {
        bool isDone = false;

        nearestPoint = tangent = normal = null;
        curvature = null;
        startLength = 0;
        isStart = true;

        var offset = position - Center;
        var distance = offset.Length;
        var gap = Math.Abs(distance - Radius);
        var angle = (position - Center).Angle().ToDegree();
        // This is the sweep from StartAngle to the point's angle in the arc's direction; below it
        // decides whether the point is within the arc and on which half.
        var sweep = StartAngle.SweepAngle(angle, IsCCW);

        // Any point inside the circle is accepted whatever maxDistance is; maxDistance only limits
        // points outside.
        if (distance < Radius)
        {
            isDone = true;
            startLength = GetLength(position, out nearestPoint, out tangent, out normal, out curvature, true);

            // The center wins when distance < Radius - distance, that is, inside half the radius.
            // With Radius 10, a point 4 from the center snaps (4 < 6), while one 6 away keeps its
            // arc point. Snapped points still face the sweep check below.
            if (isCenter && nearestPoint is not null && distance < (position - nearestPoint.Value).Length)
            {// 弧より中心に近い場合は中心を返す。
                nearestPoint = Center;
                tangent = normal = null;
                curvature = null;
                startLength = 0;
            }
        }
        else if (gap < maxDistance)
        {
            isDone = true;
            startLength = GetLength(position, out nearestPoint, out tangent, out normal, out curvature, true);
        }
        else
        {
            nearestPoint = tangent = normal = null;
            curvature = null;
            startLength = 0;
        }

        if (isDone)
        {
            // The checks take the sweep as positive counterclockwise and negative clockwise.
            // isStart marks the half nearer the start. With SweepAngle 90, sweep 30 gives true and
            // sweep 60 gives false; clockwise with -90, sweep -30 gives true.
            if (IsCCW && 0 <= sweep && sweep <= SweepAngle)
            {
                isStart = sweep <= SweepAngle / 2;
            }
            else if (!IsCCW && SweepAngle <= sweep && sweep <= 0)
            {
                isStart = sweep >= SweepAngle / 2;
            }
            else
            {
                isDone = false;
                nearestPoint = tangent = normal = null;
                curvature = null;
                startLength = 0;
            }
        }

        return isDone;
    }

    public Vector2d? GetPerpendicular(Vector2d point, out Vector2d? tangent)
        => GetPerpendicular(point, out tangent, out _, out _, out _);

    public Vector2d? GetPerpendicular(Vector2d point, out Vector2d? tangent, out Vector2d? normal, out double? curvature, out double startLength)
    {
        GetNearest(point, double.MaxValue, out var nearestPoint, out tangent, out normal, out curvature, out _, out startLength, true);

        // Because the nearest point is a radial projection, the cross product is near zero for any
        // accepted point. A point snapped to the center has no normal, so null is returned.
        if (nearestPoint is not null && normal is not null
            && Math.Abs(Vector2d.Cross(normal.Value, point - nearestPoint.Value)) < 0.001)
        {
            return nearestPoint;
        }

        return null;
    }

    /// <param name="point"></param>
    /// <param name="referencePoint"></param>
    /// <param name="isInside">true の場合、弧の上にある点だけを対象にする。</param>
    /// <returns></returns>
    public Vector2d? GetPerpendicular(Vector2d point, Vector2d referencePoint, bool isInside = true)
    {
        Vector2d? nearestPoint = null;
        double startLength = double.MaxValue;

        // The line through the point and the center cuts the circle at two opposite points; the
        // one nearest referencePoint wins, with startLength holding the best distance so far.
        foreach (var item in (point, Center).GetIntersection(Center, Radius))
        {
            var offset = item - referencePoint;
            var distance = offset.Length;

            if (distance >= startLength)
                continue;

            // A candidate outside the sweep is skipped, and the farther one may still be chosen.
            if (isInside && !this.IsInside(item, null))
                continue;

            nearestPoint = item;
            startLength = distance;
        }

        return nearestPoint;
    }

    /// <returns>交点。targets と tools には交点ごとの図形が入る。</returns>
    public List<Vector2d> GetIntersection(CObject obj,
        out List<CObject> targets, out List<CObject> tools,
        bool isInside = true)
    {
        // targets, tools and the returned points stay index-aligned: entry i holds this arc and
        // the shape that produced point i.
        targets = [];
        tools = [];

        // With isInside, the per-shape tests run only if Bounds.IsZone accepts the other object's
        // bounds with margin 1.0.
        if (isInside && !Bounds.IsZone(obj.GetBounds(false), 1.0))
            return [];

        var points = new List<Vector2d>();

        if (obj is CEdge edge)
        {
            foreach (var p in edge.GetIntersection(this, isInside))
            {
                // Points within 0.0001 of one already kept are dropped.
                if (p.IsContainedIn(points, 0.0001))
                    continue;

                points.Add(p);
                targets.Add(this);
                tools.Add(edge);
            }
        }
        else if (obj is CSegment segment)
        {
            foreach (var e in segment.Edges)
            {
                foreach (var p in e.GetIntersection(this, isInside))
                {
                    // A point where two edges meet is found from both and kept once.
                    if (p.IsContainedIn(points, 0.0001))
                        continue;

                    points.Add(p);
                    targets.Add(this);
                    tools.Add(e);
                }
            }
        }
        else if (obj is CPath path)
        {
            foreach (var e in path.Edges())
            {
                foreach (var p in e.GetIntersection(this, isInside))
                {
                    if (p.IsContainedIn(points, 0.0001))
                        continue;

                    points.Add(p);
                    targets.Add(this);
                    tools.Add(e);
                }
            }
        }
        else if (obj is CCircle circle)
        {
            foreach (var p in circle.GetIntersection(this, isInside))
            {
                if (p.IsContainedIn(points, 0.0001))
                    continue;

                points.Add(p);
                targets.Add(this);
                tools.Add(circle);
            }
        }
        else if (obj is Arc arc)
        {
            foreach (var p in GetIntersection(arc, isInside))
            {
                if (p.IsContainedIn(points, 0.0001))
                    continue;

                points.Add(p);
                targets.Add(this);
                tools.Add(arc);
            }
        }

        return points;
    }

    #region Intersection

    public IEnumerable<Vector2d> GetIntersection(Vector2d start, Vector2d end, bool isInside = true)
    {
        // The arc's ends are tested first and yielded whenever they lie on the segment, even with
        // isInside false; the loop below may yield the same point again.
        if (Start.IsOnSegment(start, end))
            yield return Start;

        if (End.IsOnSegment(start, end))
            yield return End;

        foreach (var item in (start, end).GetIntersection(Center, Radius))
        {
            // Without isInside, every crossing of the circle is yielded, whether or not it lies on
            // the segment or within the sweep.
            if (isInside)
            {
                if (!item.IsOnSegment(start, end))
                    continue;

                if (!this.IsInside(item, null))
                    continue;
            }

            yield return item;
        }
    }

    public IEnumerable<Vector2d> GetIntersection(Vector2d center, double radius, bool isInside = true)
    {
        if (Center == center && Radius == radius)
            yield break;

        // Ends lying on the other circle within 0.0001 are yielded without the sweep filter and
        // may repeat a crossing found by the loop.
        if (Start.IsOnCircle(center, radius, 0.0001))
            yield return Start;

        if (End.IsOnCircle(center, radius, 0.0001))
            yield return End;

        foreach (var item in (Center, Radius).GetIntersection(center, radius))
        {
            if (isInside && !this.IsInside(item, null))
                continue;

            yield return item;
        }
    }

    public IEnumerable<Vector2d> GetIntersection(Arc arc, bool isInside = true)
    {
        if (ReferenceEquals(this, arc))
            yield break;

        // Arcs on the same circle give no points, even where they overlap.
        if (Center == arc.Center && Radius == arc.Radius)
            yield break;

        // Each arc's ends that lie on the other arc are yielded before the circle crossings,
        // whatever isInside is.
        if (arc.IsInside(Start, null))
            yield return Start;

        if (arc.IsInside(End, null))
            yield return End;

        if (this.IsInside(arc.Start, null))
            yield return arc.Start;

        if (this.IsInside(arc.End, null))
            yield return arc.End;

        foreach (var item in (Center, Radius).GetIntersection(arc.Center, arc.Radius))
        {
            if (isInside)
            {
                // A crossing must lie within both sweeps to count.
                if (!this.IsInside(item, null))
                    continue;

                if (!arc.IsInside(item, null))
                    continue;
            }

            yield return item;
        }
    }

    #endregion

    #region  Common construction

    public static Arc Create(Vector2d center, Vector2d start, Vector2d end)
    {
        // The sign of the cross product picks the direction. Center (0,0) and start (1,0) with end
        // (0,1) give 1, a counterclockwise quarter; end (0,-1) gives -1, clockwise. A zero result,
        // as with opposite ends, stays counterclockwise.
        var cross = Vector2d.Cross(start - center, end - center);
        bool isCCW = true;

        if (cross < 0)
        {
            isCCW = false;
        }

        // Radius comes from start alone; end only supplies its angle, so an end off the circle is
        // moved onto it.
        return new Arc
        {
            Center = center,
            Radius = (start - center).Length,
            StartAngle = (start - center).Angle().ToDegree(),
            EndAngle = (end - center).Angle().ToDegree(),
            IsCCW = isCCW
        };
    }

    public static Arc Create(Vector2d center, Vector2d start, Vector2d end, bool isCCW)
    {
        // Same as above but with the direction given, so an arc over 180° can be built.
        return new Arc
        {
            Center = center,
            Radius = (start - center).Length,
            StartAngle = (start - center).Angle().ToDegree(),
            EndAngle = (end - center).Angle().ToDegree(),
            IsCCW = isCCW
        };
    }
    #endregion
}
