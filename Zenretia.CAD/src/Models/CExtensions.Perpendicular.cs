/*
 * Answers proximity queries (nearest point, perpendicular foot, intersections) on drawing objects
 * by testing the object's runtime type and passing the call to that type's own overload.
 * GetNearest, both GetPerpendicular forms and the object-object intersection helpers are pure
 * dispatchers: the first matching type test wins and an unmatched type gets a false, null or
 * empty-style result with the out values left at their defaults. GetVerticalPoint does its own
 * work for paths, segments, circles and arcs, combining nearest-point data with an end-of-shape
 * fallback and an inside test for closed shapes. The bounds intersection test reduces a rectangle
 * to its four sides and reuses the point-pair intersection query.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Dxf;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public static partial class CExtensions
    {
        /// <summary>
        /// 最近接情報の取得
        /// ※ このメソッドをオーバーライドする場合は、C○○クラスのオーバーロード・メソッドを
        /// Obsoleteで直接定義すること（継承先の使用を前提としているため）
        /// </summary>
        /// <param name="position">原点</param>
        /// <param name="maxDistance">要素外とする境界最大距離</param>
        /// <param name="nearestPoint">最近接点</param>
        /// <param name="nearestTangent">最近接点での接線ベクトル</param>
        /// <param name="nearestNormal">最近接点での法線ベクトル</param>
        /// <param name="nearestCurvature">最近接点での曲率</param>
        /// <param name="isStart">最近接点が始点に近いのか</param>
        /// <param name="startLength">接点始点から最近接点までの長さ</param>
        /// <param name="nearestEdge">最近接辺</param>
        /// <param name="nearestSegment">最近接区</param>
        public static bool GetNearest(this CObject obj, Vector2d position, double maxDistance, out Vector2d? nearestPoint, out Vector2d? nearestTangent, out Vector2d? nearestNormal, out double? nearestCurvature, out bool isStart, out double startLength, out CEdge nearestEdge, out CSegment nearestSegment, bool isCenter = true)
        {
            // Every out value is set to a default first, so a type whose overload fills only some
            // of them (position, text, bitmap and symbol fill just nearestPoint) leaves the rest
            // here, and an unmatched type returns false with all of them unset.
            nearestPoint = default;
            nearestTangent = default;
            nearestNormal = default;
            nearestCurvature = default;
            isStart = true;
            startLength = 0;
            nearestEdge = null;
            nearestSegment = null;

            // パス
            if (obj is CPath path)
            {
                // Only the path branch can fill nearestSegment; section and segment fill up to
                // nearestEdge, and edge stops at startLength.
                return path.GetNearest(position, maxDistance, out nearestPoint, out nearestTangent, out nearestNormal, out nearestCurvature, out isStart, out startLength, out nearestEdge, out nearestSegment);
            }

            // 断面
            if (obj is CSection cSection)
            {
                return cSection.GetNearest(position, maxDistance, out nearestPoint, out nearestTangent, out nearestNormal, out nearestCurvature, out isStart, out startLength, out nearestEdge);
            }

            // 区
            if (obj is CSegment cSegment)
            {
                return cSegment.GetNearest(position, maxDistance, out nearestPoint, out nearestTangent, out nearestNormal, out nearestCurvature, out isStart, out startLength, out nearestEdge);
            }

            // 辺
            if (obj is CEdge cEdge)
            {
                return cEdge.GetNearest(position, maxDistance, out nearestPoint, out nearestTangent, out nearestNormal, out nearestCurvature, out isStart, out startLength);
            }

            // 位置
            if (obj is CPosition cPosition)
            {
                return cPosition.GetNearest(position, maxDistance, out nearestPoint);
            }

            // 円
            if (obj is CCircle cCircle)
            {
                // isCenter is passed only to circles and arcs; every other type ignores it.
                return cCircle.GetNearest(position, maxDistance, out nearestPoint, out nearestTangent, out nearestNormal, out nearestCurvature, out isStart, out startLength, isCenter);
            }

            // 円弧
            if (obj is Arc cArc)
            {
                return cArc.GetNearest(position, maxDistance, out nearestPoint, out nearestTangent, out nearestNormal, out nearestCurvature, out isStart, out startLength, isCenter);
            }

            // テキスト
            if (obj is CText cText)
            {
                return cText.GetNearest(position, maxDistance, out nearestPoint);
            }

            // ビットマップ
            if (obj is CBitmap cBitmap)
            {
                return cBitmap.GetNearest(position, maxDistance, out nearestPoint);
            }

            // 記号
            if (obj is CSymbol cSymbol)
            {
                return cSymbol.GetNearest(position, maxDistance, out nearestPoint);
            }

            return false;
        }

        /// <summary>
        /// 最近接する垂線位置
        /// ※ このメソッドをオーバーライドする場合は、C○○クラスのオーバーロード・メソッドを
        /// Obsoleteで直接定義すること（継承先の使用を前提としているため）
        /// </summary>
        /// <param name="point">垂線を調べる位置</param>
        /// <param name="referencePoint">位置出力時の参照点</param>
        /// <param name="isInside">内向きか？</param>
        /// <param name="maxLength">最大探索距離</param>
        public static Vector2d? GetPerpendicular(this CObject obj, Vector2d point, Vector2d referencePoint, bool isInside = true, double maxLength = 10000D)
        {
            // パス
            if (obj is CPath path)
            {
                // Paths, sections, segments and edges get all four arguments.
                return path.GetPerpendicular(point, referencePoint, isInside, maxLength);
            }

            // 断面
            if (obj is CSection section)
            {
                return section.GetPerpendicular(point, referencePoint, isInside, maxLength);
            }

            // 区
            if (obj is CSegment segment)
            {
                return segment.GetPerpendicular(point, referencePoint, isInside, maxLength);
            }

            // 辺
            if (obj is CEdge edge)
            {
                return edge.GetPerpendicular(point, referencePoint, isInside, maxLength);
            }

            // 円
            if ((obj is CCircle circle))
            {
                // Circles get no isInside or maxLength, so those arguments have no effect for
                // them.
                return circle.GetPerpendicular(point, referencePoint);
            }

            // 円弧
            if ((obj is Arc arc))
            {
                // Arcs take isInside but not maxLength.
                return arc.GetPerpendicular(point, referencePoint, isInside);
            }

            // Any other type, including positions, text, bitmaps and symbols, has no perpendicular
            // and yields null.
            return null;
        }

        /// <summary>
        /// 最近接する垂線位置
        /// ※ このメソッドをオーバーライドする場合は、C○○クラスのオーバーロード・メソッドを
        ///    Obsoleteで直接定義すること（継承先の使用を前提としているため）
        /// </summary>
        /// <param name="point">垂線を調べる位置</param>
        /// <param name="isNormal">法線方向か？</param>
        public static Vector2d? GetVerticalPoint(this CObject obj, Vector2d point, out bool? isNormal)
        {
            // Stays null unless a branch finds a foot; isNormal likewise stays null when no branch
            // sets it, for example for an unlisted type.
            Vector2d? verticalPoint = null;
            isNormal = default;

            // パス
            if (obj is CPath path)
            {
                // A path that is a single curve is handled by its segment alone.
                if (path.IsCurve)
                {
                    // Both the path and its end vertices are indexed without count checks, so the
                    // path needs at least one segment with at least one edge.
                    return path.Segments[0].GetVerticalPoint(point, out isNormal);
                }

                // 始点、終点
                var startVertex = path.Segments[0].Edges[0].StartVertex;
                // The path's ends are the start of its first edge overall and the end of its last
                // edge overall; both are needed for the fallback and the distance comparison
                // below.
                var segments = path.Segments;
                var lastEdges = segments[segments.Count - 1].Edges;
                var endVertex = lastEdges[lastEdges.Count - 1].EndVertex;
                if (startVertex == null || endVertex == null)
                {
                    return null;
                }

                // Distances to the two ends choose which end segment to fall back on; with a tie
                // the strict comparison below picks the last segment.
                var startDistance = (point - startVertex.Position).Length;
                var endDistance = (point - endVertex.Position).Length;
                // The search limit is a shared constant; nearestSegment comes back null when the
                // path overload finds nothing within it.
                path.GetNearest(point, IndexConstants.DoubleConstant(18), out var nearestPoint, out _, out var nearestNormal, out _, out _, out _, out _, out var nearestSegment);

                // No nearby segment: the foot is taken from the end segment closer to the point
                // instead.
                if (nearestSegment == null)
                {
                    CSegment endSegment;
                    if (startDistance < endDistance)
                    {
                        endSegment = path.Segments[0];
                    }
                    else
                    {
                        endSegment = path.Segments[path.Segments.Count - 1];
                    }
                    verticalPoint = endSegment.GetVerticalPoint(point, out isNormal);
                    // For a closed path the side comes from a point-in-polygon test on a flattened
                    // copy, overriding the segment's answer: outside gives true, inside gives
                    // false.
                    if (path.IsClosed)
                    {
                        isNormal = path.GetFlattenPoints(IndexConstants.DoubleConstant(8)).IsInside(point) == false;
                    }
                    return verticalPoint;
                }

                // A nearest point without a normal leaves no way to test perpendicularity, so the
                // result is null.
                if (!nearestPoint.HasValue || !nearestNormal.HasValue)
                {
                    return null;
                }

                var nearestDistance = (point - nearestPoint.Value).Length;
                // The point is nearer to both ends than to the reported nearest point, so that
                // point is not used and the closer end's segment decides, exactly as in the branch
                // above.
                if (nearestDistance > startDistance && nearestDistance > endDistance)
                {
                    CSegment endSegment;
                    if (startDistance < endDistance)
                    {
                        endSegment = path.Segments[0];
                    }
                    else
                    {
                        endSegment = path.Segments[path.Segments.Count - 1];
                    }
                    verticalPoint = endSegment.GetVerticalPoint(point, out isNormal);
                    if (path.IsClosed)
                    {
                        isNormal = path.GetFlattenPoints(IndexConstants.DoubleConstant(8)).IsInside(point) == false;
                    }
                    return verticalPoint;
                }

                // The point lies on the normal line through the nearest point when the cross
                // product of normal and offset is near zero, below a shared tolerance constant;
                // e.g. an offset exactly along the normal gives a cross of 0 and is accepted.
                var offset = point - nearestPoint.Value;
                var cross = nearestNormal.Value.Cross(offset);
                var dot = nearestNormal.Value.Dot(offset);
                if (Math.Abs(cross) < IndexConstants.DoubleConstant(28))
                {
                    // The dot product then gives the side: an offset pointing with the normal
                    // gives true, against it false.
                    isNormal = dot >= 0D;
                    verticalPoint = nearestPoint;
                }

                // This override runs even when the cross test failed, so a closed path can return
                // null with isNormal still set.
                if (path.IsClosed)
                {
                    isNormal = path.GetFlattenPoints(IndexConstants.DoubleConstant(8)).IsInside(point) == false;
                }
            }
            // 区
            else if (obj is CSegment segment)
            {
                // Straight segment: the foot is the projection onto the line through the segment's
                // first start vertex and last end vertex, with no nearest-point search.
                if (segment.IsStraight())
                {
                    // 始点、終点
                    var startVertex = segment.Edges[0].StartVertex;
                    var edges = segment.Edges;
                    var endVertex = edges[edges.Count - 1].EndVertex;
                    if (startVertex == null || endVertex == null)
                    {
                        return null;
                    }

                    // The side is the sign of the offset from the start vertex along the unit
                    // normal of the start-to-end direction; a point on the line gives 0 and so
                    // true.
                    var normal = (endVertex.Position - startVertex.Position).GetNormal(false).Normalize();
                    isNormal = normal.Dot(point - startVertex.Position) >= 0D;
                    return point.GetProjection(startVertex.Position, endVertex.Position);
                }

                // A curved segment that fails IsValid gets no branch here and returns null with
                // isNormal left unset.
                if (segment.IsValid())
                {
                    segment.GetNearest(point, IndexConstants.DoubleConstant(18), out var nearestPoint, out _, out var nearestNormal, out _, out var isStart, out _, out var nearestEdge);
                    if (!nearestPoint.HasValue || !nearestNormal.HasValue)
                    {
                        return null;
                    }

                    var offset = point - nearestPoint.Value;
                    var cross = nearestNormal.Value.Cross(offset);
                    var dot = nearestNormal.Value.Dot(offset);
                    // Same tolerance and side rule as the path branch: a near-zero cross accepts
                    // the nearest point as the foot.
                    if (Math.Abs(cross) < IndexConstants.DoubleConstant(28))
                    {
                        isNormal = dot >= 0D;
                        verticalPoint = nearestPoint;
                    }
                    else if (nearestEdge != null)
                    {
                        // Otherwise the point is not on any normal; the foot is sought on the
                        // tangent line at an end of the segment instead.
                        var edgeStart = nearestEdge.StartVertex;
                        var edgeEnd = nearestEdge.EndVertex;
                        if (edgeStart == null || edgeEnd == null)
                        {
                            return null;
                        }

                        Vector2d? basePoint = null;
                        // Only the first and last edges of the segment give a base point, and each
                        // uses its end on the segment's boundary, on the side the nearest point
                        // lies. A nearest edge in the middle returns null.
                        if (isStart && ReferenceEquals(nearestEdge, segment.StartEdge))
                        {
                            basePoint = edgeStart.Position;
                        }
                        else if (!isStart && ReferenceEquals(nearestEdge, segment.EndEdge))
                        {
                            basePoint = edgeEnd.Position;
                        }
                        if (!basePoint.HasValue)
                        {
                            return null;
                        }

                        // The nearest edge is queried at its own boundary point only to get the
                        // tangent and normal there.
                        nearestEdge.GetNearest(basePoint.Value, IndexConstants.DoubleConstant(18), out _, out var edgeTangent, out var edgeNormal, out _, out _, out _);
                        if (!edgeTangent.HasValue || !edgeNormal.HasValue)
                        {
                            return null;
                        }

                        // Side comes from the edge normal at that end, and the foot is the
                        // projection onto the line through the base point along the tangent, which
                        // can fall beyond the segment.
                        isNormal = edgeNormal.Value.Dot(point - basePoint.Value) >= 0D;
                        return point.GetProjection(basePoint.Value, basePoint.Value + edgeTangent.Value);
                    }

                    // For a closed segment the inside test replaces the side found above, whether
                    // or not a foot was found.
                    if (segment.IsClosed)
                    {
                        isNormal = segment.GetFlattenPoints(IndexConstants.DoubleConstant(8)).IsInside(point) == false;
                    }
                }
            }
            // 円
            else if (obj is CCircle circle)
            {
                // Circle: candidate feet are where the line through the point and the center
                // crosses the circle; the nearer crossing wins if its distance is under a shared
                // limit constant.
                var direction = (point - circle.Center).Normalize();
                double minDistance = IndexConstants.DoubleConstant(18);
                // Example: center (0,0), radius 5, point (8,0) gives crossings (5,0) at distance 3
                // and (-5,0) at 13, so (5,0) is chosen if 3 is under the limit.
                foreach (Vector2d intersection in (point, circle.Center).GetIntersection(circle.Center, circle.Radius))
                {
                    var distance = (intersection - point).Length;
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        verticalPoint = intersection;
                    }
                }

                if (verticalPoint.HasValue)
                {
                    var dotProduct = direction.Dot(point - verticalPoint.Value);
                    // In that example direction is (1,0) and point minus foot is (3,0), so the dot
                    // is 3 and isNormal is true; a point inside the circle gets an opposite offset
                    // and false.
                    isNormal = dotProduct >= 0D;
                }
            }
            // 円弧
            else if (obj is Arc arc)
            {
                // Arc: the same line-circle construction on the arc's circle, with the same
                // distance limit.
                double minDistance = IndexConstants.DoubleConstant(18);
                foreach (Vector2d intersection in (point, arc.Center).GetIntersection(arc.Center, arc.Radius))
                {
                    // The crossings lie on the circle, so each is a candidate as it is.
                    var candidate = intersection;
                    var distance = (candidate - point).Length;
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        verticalPoint = candidate;
                    }
                }

                if (verticalPoint.HasValue)
                {
                    // Side is measured the same way as for circles: positive when the point lies
                    // outside the circle, away from the center.
                    var dotProduct = (point - arc.Center).Normalize().Dot(point - verticalPoint.Value);
                    isNormal = dotProduct >= 0D;
                }
            }

            return verticalPoint;
        }

        /// <summary>
        /// 最近接する垂線ベクトル
        /// ※ このメソッドをオーバーライドする場合は、C○○クラスのオーバーロード・メソッドを
        ///    Obsoleteで直接定義すること（継承先の使用を前提としているため）
        /// </summary>
        /// <param name="point">垂線を調べる位置</param>
        /// <param name="tangent">接線位置</param>
        public static Vector2d? GetPerpendicular(this CObject obj, Vector2d point, out Vector2d? tangent)
        {
            // Convenience form that keeps only the tangent; normal, curvature and start length are
            // computed and discarded.
            return obj.GetPerpendicular(point, out tangent, out Vector2d? normal, out double? curvature, out double startLength);
        }

        /// <summary>
        /// 最近接する垂線ベクトル
        /// ※ このメソッドをオーバーライドする場合は、C○○クラスのオーバーロード・メソッドを
        ///    Obsoleteで直接定義すること（継承先の使用を前提としているため）
        /// </summary>
        /// <param name="point">垂線を調べる位置</param>
        /// <param name="tangent">接線位置</param>
        /// <param name="normal">法線位置</param>
        /// <param name="curvature">曲率</param>
        /// <param name="startLength">距離</param>
        public static Vector2d? GetPerpendicular(this CObject obj, Vector2d point, out Vector2d? tangent, out Vector2d? normal, out double? curvature, out double startLength)
        {
            // Defaults cover unmatched types, which return null with these values unchanged.
            tangent = default;
            normal = default;
            curvature = default;
            startLength = 0;

            // パス
            if (obj is CPath path)
            {
                // Each supported type fills every out value through its own overload; positions,
                // text, bitmaps and symbols are not handled and yield null.
                return path.GetPerpendicular(point, out tangent, out normal, out curvature, out startLength);
            }

            // 断面
            if (obj is CSection section)
            {
                return section.GetPerpendicular(point, out tangent, out normal, out curvature, out startLength);
            }

            // 区
            if (obj is CSegment segment)
            {
                return segment.GetPerpendicular(point, out tangent, out normal, out curvature, out startLength);
            }

            // 辺
            if (obj is CEdge edge)
            {
                return edge.GetPerpendicular(point, out tangent, out normal, out curvature, out startLength);
            }

            // 円
            if (obj is CCircle circle)
            {
                return circle.GetPerpendicular(point, out tangent, out normal, out curvature, out startLength);
            }

            // 円弧
            if (obj is Arc arc)
            {
                return arc.GetPerpendicular(point, out tangent, out normal, out curvature, out startLength);
            }

            return null;
        }

        /// <summary>
        /// 交差の有無
        /// </summary>
        public static bool IsIntersection(this CObject obj, BoundsD bound)
        {
            // Corners are listed in order around the rectangle so that consecutive pairs form its
            // four sides.
            List<Vector2d> boundPoints = [
                bound.TopLeft,
                bound.BottomLeft,
                bound.BottomRight,
                bound.TopRight
                ];

            for (int i = 0; i < boundPoints.Count; i++)
            {
                // The modulo wraps the last index to 0, so the fourth side runs from TopRight back
                // to TopLeft.
                var j = (i + 1) % boundPoints.Count;
                var point1 = boundPoints[i];
                var point2 = boundPoints[j];
                // The first side with any crossing ends the loop; only the four sides are tested,
                // so an object wholly inside or outside the bounds with no crossing gives false.
                if (obj.GetIntersection(point1, point2).Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 交差の有無
        /// </summary>
        /// <param name="isInside">閉じた領域のみの交差を取得する場合にtrue</param>
        public static bool IsIntersection(this CObject object1, CObject object2, bool isInside = true)
        {
            // True as soon as the intersection list is non-empty.
            return object1.GetIntersection(object2, isInside).Count > 0;
        }

        /// <summary>
        /// 交点を取得
        /// </summary>
        /// <param name="isInside">閉じた領域のみの交差を取得する場合にtrue</param>
        public static List<Vector2d> GetIntersection(this CObject object1, CObject object2, bool isInside = true)
        {
            // Delegates to the overload with two extra out values, which are discarded here.
            return object1.GetIntersection(object2, out _, out _, isInside);
        }
    }
}
