/*
 * Adds segment operations that copy notch patterns and grading data onto this segment's vertices,
 * test points against the open segment's endpoints, and lengthen the segment. The copy methods
 * find the target with GetNearest, then take the vertex at the found point, or else the start
 * vertex of the edge under it, and call InvalidateGeometry after their loops. Extend by position
 * turns a point into a target length, calls Extend by length, and then snaps the new end onto the
 * point. ExtendBothSide runs two length-based extends in a row. A straight line is changed in
 * place, while a polyline is cloned and a new or trimmed segment is returned.
 */
using NetTopologySuite.Geometries;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Zenretia.Common;
using Zenretia.Dxf;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// セグメントを表すオブジェクトです。
/// </summary>
public partial class CSegment : CObject, IDirectionObject, ISegmentSelect, ITransform
{
    /// <summary>
    /// 指定したノッチデータをから全てのコントロールラインとコントロールイベント等の傾き情報を取得して、このセグメントにコピーです。
    /// </summary>
    public void CopyNotch(List<CNotch> notches, bool isExtend = true)
    {
        if (IsEmpty)
            return;

        if (!notches.Any())
            return;

        foreach (var notch in notches)
        {
            bool isMatch;
            Vector2d? intersectPoint;

            // In extend mode the notch may sit up to 1 unit off the segment, and the projected
            // point is used. Otherwise it must lie within 0.1, and the notch's own position is
            // used unchanged.
            if (isExtend)
                isMatch = GetNearest(notch.ToVector2d(), 1, out intersectPoint, out var _, out var _, out var _, out var _, out var _, out var _);
            else
            {
                isMatch = GetNearest(notch.ToVector2d(), 0.1);
                intersectPoint = notch.ToVector2d();
            }

            if (isMatch && intersectPoint.HasValue)
            {
                var vertex = GetVertex(intersectPoint.Value);

                if (vertex is null)
                {
                    // When no vertex sits exactly at the point, the pattern goes to the start
                    // vertex of the edge that contains it.
                    vertex = GetEdge(intersectPoint.Value)?.StartVertex;
                }

                // Existing notches on this segment are never overwritten by another notch's
                // pattern.
                if (vertex is not null && vertex is not CNotch)
                {
                    vertex.CopyPattern(notch);
                }
            }
        }

        // Geometry is invalidated once, after all notches have been applied, not once per vertex.
        InvalidateGeometry();
    }

    /// <summary>
    /// このセグメントのノッチ情報をクリア
    /// </summary>
    public void DeleteNotch()
    {
        // The loop runs over a snapshot taken with ToList, so it does not depend on Vertices while
        // each notch is converted back to a plain vertex.
        var copyNotches = Vertices.OfType<CNotch>().ToList();

        for (int i = 0; i < copyNotches.Count; i++)
            copyNotches[i].ToVertex();

        InvalidateGeometry();
    }

    /// <summary>
    /// 指定したセグメントから全てのコントロールラインとコントロールイベント等の傾き情報を取得して、このセグメントにコピーです。
    /// </summary>
    /// <param name="origin">コピー元のセグメント。</param>
    public void CopyControlGrading(CSegment origin)
    {
        foreach (var to in origin.Points.OfType<CVertex>())
        {
            // Only grading is copied here, so the source's notches are skipped. Their patterns are
            // handled by CopyNotch.
            if (to is CNotch)
                continue;

            // Each source vertex is matched to this segment within a tolerance of 1, and the copy
            // goes to the projected point.
            if (GetNearest(to.ToVector2d(), 1, out var intersectPoint, out var _, out var _, out var _, out var _, out var _, out var _) && intersectPoint.HasValue)
            {
                var vertex = GetVertex(intersectPoint.Value);

                if(vertex is null)
                {
                    vertex = GetEdge(intersectPoint.Value)?.StartVertex;
                }

                if (vertex is not null)
                {
                    vertex.CopyGrading(to);
                }
            }
        }

        InvalidateGeometry();
    }

    /// <summary>
    /// 指点がこのセグメントの始点または終点に含まれるかを確認します。
    /// </summary>
    /// <param name="point">確認する座標。</param>
    /// <returns>点がこのセグメントの始点または終点に含まれる場合は true、それ以外の場合は false。</returns>
    public bool CheckEndPoint(Vector2d point)
    {
        if (IsEmpty)
            return false;

        var start = Edges.First().StartVertex.ToVector2d();
        var end = Edges.Last().EndVertex.ToVector2d();

        // A closed segment has no distinct endpoints, so it never matches. For example, a ring
        // that starts and ends at (0,0) returns false even for (0,0).
        if (start.IsNearlyEquals(end))
            return false;
        else
        {
            if (start.IsNearlyEquals(point))
                return true;

            return end.IsNearlyEquals(point);
        }
    }

    /// <summary>
    /// 指定された座標群がこのセグメントの始点または終点と地点的に等座標かを確認します。
    /// </summary>
    /// <param name="points">確認する座標群。</param>
    /// <returns>点がこのセグメントの始点または終点に含まれる場合は true、それ以外の場合は false。</returns>
    public bool CheckEndPoints(List<Vector2d> points)
    {
        if (IsEmpty)
            return false;

        // The list must hold exactly two points. They may match start and end in either order, so
        // [end, start] is accepted as well.
        if (points.Count != 2)
            return false;

        var start = Edges.First().StartVertex.ToVector2d();
        var end = Edges.Last().EndVertex.ToVector2d();

        if (start.IsNearlyEquals(end))
            return false;
        else
        {
            if (!start.IsNearlyEquals(points[0])
                || !end.IsNearlyEquals(points[1]))
            {
                if (start.IsNearlyEquals(points[1]))
                    return end.IsNearlyEquals(points[0]);

                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 指定座標に近い方のセグメント始点、終点に線分を伸ばします。
    /// </summary>
    public CSegment? Extend(Vector2d position, bool isStart = true)
    {
        CSegment? result = null;

        if (IsEmpty)
            return null;

        // A position within 1 unit of the segment is turned into the length measured along the
        // segment from the opposite end, so the segment is cut back to that point.
        if (GetNearest(position, 1, out var _, out var _, out var _, out var _, out var _, out var _, out var _))
        {
            var length = GetLength(position, isStart is false, 1);

            result = Extend(length, isStart);
        }
        else
        {
            var start = Edges.First().StartVertex;
            var end = Edges.Last().EndVertex;

            if (start is null || end is null)
            {
                return null;
            }

            // A position off the segment adds its straight-line distance from the chosen end to
            // the current length. For example, length 10, start (0,0), position (-3,4): distance
            // 5, target 15.
            var total = Length;

            Vector2d difference;

            double intersect_FromStart;

            if (isStart)
            {
                difference = position - start.ToVector2d();
                intersect_FromStart = difference.Length;
            }
            else
            {
                difference = position - end.ToVector2d();
                intersect_FromStart = difference.Length;
            }

            result = Extend(total + intersect_FromStart, isStart);
        }

        if (result is null)
        {
            return null;
        }

        var start2 = result.Edges.First().StartVertex;
        var end2 = result.Edges.Last().EndVertex;

        if (start2 is null || end2 is null)
        {
            return null;
        }

        if (isStart)
        {
            // The length-based extend only reaches the point approximately, so the end vertex is
            // moved exactly onto it when it is more than 0.001 away.
            if (!start2.ToVector2d().IsNearlyEquals(position, 0.001))
            {
                start2.Position = position;
                InvalidateGeometry();
            }
        }

        if (isStart == false)
        {
            if (!end2.ToVector2d().IsNearlyEquals(position, 0.001))
            {
                end2.Position = position;
                InvalidateGeometry();
            }
        }

        // 結果を返す
        return result;
    }

    /// <summary>
    /// セグメントの全長が指定した長さになるよう、始点側または終点側に線分を伸ばします。
    /// </summary>
    /// <param name="targetLength">伸ばした後の全長。</param>
    /// <param name="isStart">始点側に伸ばす場合は true、終点側に伸ばす場合は false。</param>
    public CSegment Extend(double targetLength, bool isStart = true)
    {
        if (IsEmpty)
            return null!;

        // Zero or negative targets produce null rather than a degenerate segment.
        if (targetLength < Double.Epsilon)
            return null!;

        if (Math.Abs(Length - targetLength) < Double.Epsilon)
        {
            return this;
        }

        if (IsLine)
        {
            // 直線
            var start = Edges.First().StartVertex;
            var end = Edges.Last().EndVertex;

            if (start is null || end is null)
            {
                return null!;
            }

            // 終点から始点への方向ベクトルを取得
            var direction = (start.ToVector2d() - end.ToVector2d()).Normalize();

            if (isStart)
            {
                start.Position = end.ToVector2d() + (direction * targetLength);
            }
            else
            {
                // For the end side, the start stays fixed and the end is placed target units along
                // the opposite direction.
                end.Position = start.ToVector2d() + ((-direction) * targetLength);
            }

            return this;
        }
        else
        {
            // 折線
            var copy = Clone(false, null);
            CVertex? start;
            CVertex? end;

            double totalLength;

            start = copy.Edges.First().StartVertex;
            end = copy.Edges.Last().EndVertex;

            if (start is null || end is null)
            {
                return null!;
            }

            totalLength = copy.Length;

            if (totalLength > targetLength)
            {
                // A closed polyline is first split at its start point to open it. Any split that
                // does not give exactly one piece aborts with null.
                if (copy.IsClosed)
                {
                    var sp = copy.Divide(start.ToVector2d());

                    if (sp.Count != 1)
                        return null!;

                    copy = sp.First();

                    start = copy.Edges.First().StartVertex;
                    end = copy.Edges.Last().EndVertex;

                    if (start is null || end is null)
                    {
                        return null!;
                    }

                    totalLength = copy.Length;
                }

                // The cut point lies targetLength along the segment from the fixed end.
                var targetPoint = copy.GetPosition(targetLength, isStart is false);

                // A second point 0.2 from the same end is passed with the cut point to Trim. For
                // targets under 0.2 it becomes 20% of the target, so 0.1 gives 0.02, which keeps
                // it before the cut point.
                var offset = 0.2;

                if (targetLength < offset)
                    offset = targetLength * 0.2;

                var offsetPoint = copy.GetPosition(offset, isStart is false);

                if (targetPoint is not null && offsetPoint is not null)
                {
                    var ext = copy.Trim(targetPoint.Value, offsetPoint.Value);

                    if (ext is null)
                    {
                        return null!;
                    }

                    ext.CopyPattern(this);

                    return ext;
                }
            }
            else
            {
                double total = 0.0;
                var beziers = new List<CBezier>();

                foreach (var edge in copy.Edges)
                {
                    // Each edge is broken into Béziers at tolerance 0.1. Their summed lengths give
                    // the measured total that the shortfall is computed from.
                    var items = edge.DivideBezier(Array.Empty<Vector2d>(), 0.1).ToList();

                    beziers.AddRange(items);

                    items.ForEach(x => total += x.Length());
                }

                if (beziers.Count == 0)
                {
                    return null!;
                }

                // The shortfall becomes an extra Bézier before the first piece or after the last.
                // For example, total 10 and target 12 add a piece of length 2.
                var remaining = targetLength - total;

                if (isStart)
                {
                    var first = beziers[0].Extend(remaining, true);

                    if (first is null)
                    {
                        return null!;
                    }

                    beziers.Insert(0, first);
                }
                else
                {
                    var last = beziers[beziers.Count - 1].Extend(remaining, false);

                    if (last is null)
                    {
                        return null!;
                    }

                    beziers.Add(last);
                }

                var newSegment = CSegment.Create(beziers, false);

                // The rebuilt segment is a new object, so it takes neighbour links and patterns
                // from this one to stay connected like the original.
                newSegment.SetNeighbor(this, true);

                newSegment.CopyPattern(this);

                return newSegment;
            }
        }

        // This is reached when a shortening polyline cannot find its cut point or offset point.
        return null!;
    }

    /// <summary>
    /// セグメントの始点側と終点側の両方に、指定した長さだけ線分を伸ばします。
    /// </summary>
    /// <param name="addLength">それぞれの側に追加する長さ。</param>
    public CSegment? ExtendBothSide(double addLength)
    {
        // The start side is extended first on a clone. The end side then extends that result by
        // the same amount, so length 10 with addLength 2 becomes 12, then 14.
        var target = Length + addLength;

        var extendStart = Clone(false, null);

        extendStart = extendStart.Extend(target);

        if (extendStart is null)
        {
            return null;
        }

        // The target is recomputed from the first result, because a polyline extend returns a new
        // segment whose measured length may differ slightly from the request.
        target = extendStart.Length + addLength;

        extendStart = extendStart.Extend(target, false);

        return extendStart;
    }
}
