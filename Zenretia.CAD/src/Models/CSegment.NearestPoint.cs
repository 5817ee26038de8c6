/*
 * Finds points on a segment's boundary edges near a given position. GetNearest scans Edges in
 * order, keeps the closest point any edge reports and turns it into a length from the segment
 * start. GetExtendNearest, GetEdge and the three simpler GetPerpendicular overloads all build on
 * GetNearest. The referencePoint overload instead collects per-edge perpendicular feet and picks
 * the one closest to a reference point. GetVertex and GetNotch match vertices by position, and
 * GetEdgeGroup splits Edges at notch vertices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;
using Zenretia.Geometrics;

namespace Zenretia.CAD.Models;

public partial class CSegment
{
    /// <summary>
    /// 指定位置から最寄りのセグメント境界線上の点を求める。
    /// </summary>
    /// <param name="position">指定位置</param>
    /// <param name="maxDistance">指定距離</param>
    /// <param name="nearestPoint">指定位置から最寄りの境界線上の点</param>
    /// <param name="tangent">最寄りの点の直線近似の方向</param>
    /// <param name="normal">最寄りの点の法線</param>
    /// <param name="curvature">最寄りの点の曲率（符号付き）</param>
    /// <param name="isStart">最寄りの点がセグメントの始端側にあるか</param>
    /// <param name="startLength">最寄りの点のセグメントの始端からの長さ</param>
    /// <param name="nearestEdge">最寄りの点の含まれるセグメント境界線の辺</param>
    /// <returns>点が見つかった場合`true`</returns>
    public bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint, out Vector2d? tangent, out Vector2d? normal, out double? curvature, out bool isStart, out double startLength, out CEdge? nearestEdge)
    {
        // Outputs get defaults first so every path leaves them assigned; isStart stays true and
        // nearestEdge null when nothing is found.
        nearestPoint = default;
        tangent = default;
        normal = default;
        curvature = default;
        isStart = true;
        startLength = 0d;
        nearestEdge = null;
        var isFound = false;
        var segmentLength = Length;
        // minDistance shrinks to the best distance so far, so a later edge wins only if strictly
        // closer; on a tie the earlier edge is kept.
        var minDistance = IntConstants.DoubleConstant(18);
        // maxRange never falls below IntConstants.DoubleConstant(2), so a small maxDistance still
        // lets nearby edges pass the bounds check.
        var maxRange = Math.Max(maxDistance, IntConstants.DoubleConstant(2));
        var predLength = 0d;
        // edgeLengths[k] holds the cumulative length of edges 0..k; edge lengths 3, 4, 5 give 3,
        // 7, 12.
        var edgeLengths = new List<double>();

        foreach (var edge in Edges)
        {
            // Lengths are recorded before any skip, so edgeLengths stays aligned with Edges
            // indices.
            var succLength = edge.Length;
            predLength += succLength;
            edgeLengths.Add(predLength);
            var boundary = edge.Bounds;
            // A bounding box no closer than the best hit, or beyond maxRange, rules the edge out
            // before the costlier per-edge search.
            var distance = boundary.DistanceToPoint(position);
            if (distance >= minDistance || distance > maxRange)
            {
                continue;
            }
            if (!edge.GetNearest(position, maxDistance, out var point, out var tan, out var norm, out var curv, out _, out var section))
            {
                continue;
            }
            if (point == null)
            {
                continue;
            }

            var sectionLength = Vector2d.Distance(point.Value, position);
            if (sectionLength < minDistance)
            {
                isFound = true;
                minDistance = sectionLength;
                curvature = curv;
                nearestPoint = point;
                tangent = tan;
                normal = norm;
                // section is a length along this edge only; it is made segment-wide after the
                // loop.
                startLength = section;
                nearestEdge = edge;
            }
        }

        if (isFound && nearestEdge != null)
        {
            // With the 3, 4, 5 edges above, a point 1 along the edge at index 2 gets 1 +
            // edgeLengths[1] = 8.
            var index = Edges.IndexOf(nearestEdge);
            if (index > 0)
            {
                startLength += edgeLengths[index - 1];
            }
            isStart = startLength <= segmentLength / IntConstants.DoubleConstant(17);
        }
        else
        {
            // When nothing is found, startLength reports the full segment length, not 0.
            startLength = segmentLength;
        }
        return isFound;
    }

    /// <summary>
    /// セグメント外の指定位置に最も近い、両端を延長したセグメント境界線上の点を求める。
    /// </summary>
    /// <param name="position">指定位置</param>
    /// <param name="maxDistance">指定距離</param>
    /// <param name="nearestPoint">指定位置から最寄りのセグメント境界線の延長線上の点</param>
    /// <param name="length">境界線から延長する長さ</param>
    /// <returns>点が見つかった場合`true`</returns>
    public bool GetExtendNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint, double length = 1000)
    {
        nearestPoint = default;
        // Each step extends a clone to its current length plus length: first with flag true, then
        // the extended clone with flag false; a null from either returns false.
        var len = Length + length;
        var effSeg = Clone(false, null).Extend(len, true);
        if (effSeg == null) return false;
        len = effSeg.Length + length;
        effSeg = effSeg.Clone(false, null).Extend(len, false);
        if (effSeg == null) return false;
        // The search runs on the extended copy, so nearestPoint may lie beyond the original ends.
        var isFound = effSeg.GetNearest(position, maxDistance, out nearestPoint, out _, out _, out _, out _, out _, out var refEdge2);
        if (isFound && nearestPoint != null && refEdge2 != null)
        {
            return isFound;
        }
        return false;
    }

    /// <summary>
    /// 指定点から垂線でセグメント境界線上に入る点を求める。
    /// </summary>
    /// <param name="point">指定位置</param>
    /// <param name="tangent">対応する境界線上の点における直線近似の方向</param>
    /// <returns>境界線上に入る位置</returns>
    public Vector2d? GetPerpendicular(Vector2d point, out Vector2d? tangent)
    {
        Vector2d? normal;
        double? curvature;
        double startLength;
        return GetPerpendicular(point, out tangent, out normal, out curvature, out startLength);
    }

    /// <summary>
    /// 指定点から垂線でセグメント境界線上に入る点を求める。
    /// </summary>
    /// <param name="point">指定位置</param>
    /// <param name="tangent">対応する境界線上の点における直線近似の方向</param>
    /// <param name="startLength">対応する境界線上の点のセグメントの始端からの長さ</param>
    /// <returns>境界線上に入る位置</returns>
    public Vector2d? GetPerpendicular(Vector2d point, out Vector2d? tangent, out double startLength)
    {
        Vector2d? normal;
        double? curvature;
        return GetPerpendicular(point, out tangent, out normal, out curvature, out startLength);
    }

    /// <summary>
    /// 指定点から垂線でセグメント境界線上に入る点を求める。
    /// </summary>
    /// <param name="point">指定位置</param>
    /// <param name="tangent">対応する境界線上の点における直線近似の方向</param>
    /// <param name="normal">対応する境界線上の点における法線</param>
    /// <param name="curvature">対応する境界線上の点における曲率（符号付き）</param>
    /// <param name="startLength">対応する境界線上の点のセグメントの始端からの長さ</param>
    /// <returns>境界線上に入る位置</returns>
    public Vector2d? GetPerpendicular(Vector2d point, out Vector2d? tangent, out Vector2d? normal, out double? curvature, out double startLength)
    {
        var maxDistance = IntConstants.DoubleConstant(18);
        Vector2d? nearest;
        bool isStart;
        CEdge? nearestEdge;
        // The return value is ignored; a failed search shows up as a null nearest or normal.
        GetNearest(point, maxDistance, out nearest, out tangent, out normal, out curvature, out isStart, out startLength, out nearestEdge);
        if (nearest != null && normal != null)
        {
            // The point is accepted only if the component of point minus nearest along the normal
            // is below IntConstants.DoubleConstant(13) in absolute value; otherwise null is
            // returned while tangent, normal, curvature and startLength keep what GetNearest set.
            if (Math.Abs(Vector2d.Dot(normal.Value, point - nearest.Value)) < IntConstants.DoubleConstant(13))
            {
                return nearest;
            }
        }
        return null;
    }

    /// <summary>
    /// 指定点から各辺への垂線の足のうち、参照点に最も近い点を内外の指定に従って求める。
    /// 開いたセグメントで垂線の足がない場合は、両端から延長した直線上の点も候補とする。
    /// 求められない場合`null`を返す。
    /// </summary>
    /// <param name="point">指定位置</param>
    /// <param name="referencePoint">距離の比較に使用する点</param>
    /// <param name="isInside">内外の指定</param>
    /// <param name="maxLength">端点から延長する長さ</param>
    /// <returns>境界線上に入る位置</returns>
    public Vector2d? GetPerpendicular(Vector2d point, Vector2d referencePoint, bool isInside = true, double maxLength = 10000)
    {
        if (IsEmpty)
        {
            return null;
        }

        var firstBoundary = Edges[0].StartVertex;
        var lastBoundary = Edges[Edges.Count - 1].EndVertex;
        if (firstBoundary == null || lastBoundary == null)
        {
            return null;
        }
        // A straight segment uses the infinite line through its end vertices, so the foot may lie
        // outside the segment and isInside and referencePoint play no part.
        if (IsStraight())
        {
            return point.Perpendicular(firstBoundary.Position, lastBoundary.Position);
        }

        var intersections = new List<Vector2d>();
        foreach (var section in Edges)
        {
            var refIntersection = section.GetPerpendicular(point, out _);
            if (refIntersection != null)
            {
                intersections.Add(refIntersection.Value);
            }
        }

        // Extensions are tried only for open segments where no edge produced a foot.
        if (!IsClosed && intersections.Count == 0)
        {
            Edges[0].GetPosition(0, out var nearBoundary1, out _, out _, true);
            if (nearBoundary1 != null)
            {
                // The vector GetPosition reports at parameter 0 of the first edge, normalized and
                // negated, is the start extension direction; the foot counts only within maxLength
                // of the start vertex.
                var refExt1 = -Vector2d.Normalize(nearBoundary1.Value);
                var intPnt1 = point.Perpendicular(firstBoundary.Position, firstBoundary.Position + refExt1);
                if (intPnt1.IsOnSegment(firstBoundary.Position, firstBoundary.Position + refExt1 * maxLength))
                {
                    intersections.Add(intPnt1);
                }
            }
            Edges[^1].GetPosition(0, out var nearBoundary2, out _, out _, false);
            if (nearBoundary2 != null)
            {
                // At the end the vector is not negated, so the extension runs forward from the
                // last vertex.
                var refExt2 = Vector2d.Normalize(nearBoundary2.Value);
                var intPnt2 = point.Perpendicular(lastBoundary.Position, lastBoundary.Position + refExt2);
                if (intPnt2.IsOnSegment(lastBoundary.Position, lastBoundary.Position + refExt2 * maxLength))
                {
                    intersections.Add(intPnt2);
                }
            }
        }

        // Candidates at or beyond IntConstants.DoubleConstant(18) from referencePoint are never
        // chosen.
        var miu = IntConstants.DoubleConstant(18);
        Vector2d? result = null;

        foreach (var item in intersections)
        {
            var elem = item;
            var length = Vector2d.Distance(elem, referencePoint);
            if (length >= miu)
            {
                continue;
            }
            // An outside candidate does not tighten miu, so a farther inside one can still win.
            if (isInside)
            {
                if (this.IsInside(elem))
                {
                    miu = length;
                    result = elem;
                }
            }
            else
            {
                miu = length;
                result = elem;
            }
        }

        if (result == null)
        {
            return null;
        }
        return result;
    }

    /// <summary>
    /// 指定位置にある`CNotch`を求める。
    /// </summary>
    /// <param name="position">指定位置</param>
    /// <returns>指定位置の`CNotch`</returns>
    public CNotch? GetNotch(Vector2d position)
    {
        // Null when no vertex matches or the matching vertex is not a CNotch.
        return GetVertex(position) as CNotch;
    }

    /// <summary>
    /// 指定位置にある頂点を求める。
    /// </summary>
    /// <param name="position">指定位置</param>
    /// <returns>指定位置の頂点</returns>
    public CVertex? GetVertex(Vector2d position)
    {
        var sidx = new PointMatcher();
        sidx.TargetPosition = position;
        // The first match in Vertices order is returned.
        var vertices = Vertices.Where(sidx.IsVertexAtTarget).ToList();
        if (vertices.Count <= 0)
        {
            return null;
        }
        return vertices[0];
    }

    /// <summary>
    /// 指定位置から最寄りの辺を求める。
    /// </summary>
    /// <param name="position">指定位置</param>
    /// <returns>最寄りの辺</returns>
    public CEdge? GetEdge(Vector2d position)
    {
        CEdge? edge;
        Vector2d? nearestPoint, tangent, normal;
        double? curvature;
        bool isStart;
        double startLength;
        // Searches with IntConstants.DoubleConstant(1) as maxDistance; null when GetNearest finds
        // nothing.
        GetNearest(position, IntConstants.DoubleConstant(1), out nearestPoint, out tangent, out normal, out curvature, out isStart, out startLength, out edge);
        return edge;
    }

    /// <summary>
    /// 境界線の辺を`CNotch`である頂点で区切り、グループのリストとして求める。
    /// 閉じたセグメントで始端の頂点が`CNotch`でない場合、最初のグループを最後のグループに連結する。
    /// </summary>
    /// <returns>グループのリストのリスト</returns>
    public List<List<CEdge>> GetEdgeGroup()
    {
        int i = 0, j = 0;
        CVertex? tmpV = null;
        if (IsEmpty)
        {
            return new List<List<CEdge>>();
        }
        if (Edges.Count == 0)
        {
            return new List<List<CEdge>>();
        }

        var edgeGroupPool = new List<List<CEdge>>();
        edgeGroupPool.Add(new List<CEdge>());
        for (j = 0; j < Edges.Count; j++)
        {
            var edge = Edges[j];
            edgeGroupPool[i].Add(edge);
            // The last edge's end vertex never opens a group, so no empty trailing group appears.
            if (j == Edges.Count - 1)
            {
                continue;
            }
            // Five edges with notches at the ends of e1 and e3 give [e0,e1], [e2,e3], [e4].
            tmpV = edge.EndVertex;
            if (tmpV != null && tmpV.IsNotch)
            {
                edgeGroupPool.Add(new List<CEdge>());
                i++;
            }
        }

        // The first and last groups form one run across a non-notch start, so the example becomes
        // [e2,e3], [e4,e0,e1].
        if (IsClosed && edgeGroupPool.Count > 1)
        {
            var refVtx = Edges[0].StartVertex;
            if (refVtx != null && !refVtx.IsNotch)
            {
                for (j = 0; j < edgeGroupPool[0].Count; j++)
                {
                    var em = edgeGroupPool[0][j];
                    edgeGroupPool[edgeGroupPool.Count - 1].Add(em);
                }
                edgeGroupPool.RemoveAt(0);
            }
        }
        return edgeGroupPool;
    }

    /// <summary>
    /// セグメントの辺から`CSection`のリストを求める。
    /// </summary>
    /// <returns>`CSection`のコレクション</returns>
    public List<CSection> GetSections()
    {
        // A segment without a Path yields an empty list. Otherwise a list copy of Edges is
        // passed on.
        if (Path == null)
        {
            return new List<CSection>();
        }
        return Path.GetSections(Edges.ToList());
    }
}
