/*
 * Builds a polyline offset at a given distance from an input polyline by buffering it with
 * NetTopologySuite and taking points from the buffer boundary. GetParallelPolyPoints simplifies
 * the input and buffers it on both sides. If the boundary is a single ring, it keeps that ring. If
 * the boundary has several rings, it keeps those on the same side as a probe point beside the
 * first segment. Each kept ring passes through AlignBufferRing. When reference point pairs are
 * supplied, GetLinePoints cuts the ring at lead-out lines through the reference origins, orients
 * and clips the pieces, and returns one piece.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Simplify;
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public static partial class CExtensions
{
    /// <summary>
    /// 获取平行体点集
    /// </summary>
    /// <param name="isCCW">points点集方向是否为逆时针</param>
    /// <param name="originToParallel"> 参考点，x：原处的参考点，y：平行处的参考点,CCW</param>
    public static List<List<Vector2d>> GetParallelPolyPoints(this List<Vector2d> points, double distance, bool isCCW, List<(Vector2d origin, Vector2d parallel)> originToParallel)
    {
        // Distances below this threshold, and inputs with fewer than two points, give an empty
        // list instead of an exception.
        if (distance < IntConstants.DoubleConstant(22))
        {
            return [];
        }

        if (points.Count < 2)
        {
            return [];
        }

        List<Coordinate> sourceCoords = [.. points.Select(p => new Coordinate(p.X, p.Y))];
        Geometry rawLine = new GeometryFactory().CreateLineString(sourceCoords.ToArray());
        // Douglas-Peucker can merge nearly collinear points, so the coordinate count is checked
        // again below.
        rawLine = DouglasPeuckerSimplifier.Simplify(rawLine, IntConstants.DoubleConstant(30));
        var coords = rawLine.Coordinates.ToList();
        if (coords.Count < 2)
        {
            return [];
        }

        // 单线快速路径：直接使用参考点中的平行点
        if (coords.Count == 2 &&
            originToParallel.Count == 2)
        {
            // When the simplified line is a single segment and exactly two reference pairs exist,
            // their parallel points are the whole result; no buffering happens and distance is not
            // used.
            List<Vector2d> singleQuick = [originToParallel[0].parallel, originToParallel[1].parallel];
            return [singleQuick];
        }

        // 首段中点沿法向偏移，作为方向判定点
        var first = new Vector2d(coords[0].X, coords[0].Y);
        var second = new Vector2d(coords[1].X, coords[1].Y);
        var normal = (second - first).Normal(isCCW).Normalized();
        var middle = (first + second) * IntConstants.DoubleConstant(6);
        var probe = middle + normal;
        Geometry sideProbe = new GeometryFactory().CreatePoint(new Coordinate(probe.X, probe.Y));

        // The buffer is double-sided, so callers receive both sides; GetLinePoints or the side
        // test picks one. Flat caps end an open line's buffer square at its endpoints, and mitre
        // joins keep sharp corners up to MitreLimit.
        var bufferParameters = new BufferParameters
        {
            IsSingleSided = false,
            EndCapStyle = EndCapStyle.Flat,
            JoinStyle = JoinStyle.Mitre,
            MitreLimit = IntConstants.DoubleConstant(60),
        };

        // Any exception thrown by buffering, ring construction or GetLinePoints makes the method
        // return an empty list.
        try
        {
            var lineResult = new List<List<Vector2d>>();
            var buffered = rawLine.Buffer(distance, bufferParameters);
            // An open line buffers to a polygon without holes, so its boundary is one ring
            // enclosing both sides. With no reference pairs, that whole ring is returned.
            if (buffered.Boundary is LinearRing ring)
            {
                // 开放线：缓冲区只有一个边界
                Geometry parallelLine = DouglasPeuckerSimplifier.Simplify(ring, IntConstants.DoubleConstant(30));
                parallelLine = AlignBufferRing(rawLine, parallelLine, distance);
                if (originToParallel.Count == 0)
                {
                    lineResult.Add([.. parallelLine.Coordinates.Select(c => new Vector2d(c.X, c.Y))]);
                }
                else
                {
                    var linePoints = rawLine.GetLinePoints(parallelLine, distance, isCCW, originToParallel);
                    if (linePoints.Count > 1)
                    {
                        lineResult.Add(linePoints);
                    }
                }
            }
            else if (buffered.Boundary is MultiLineString rings)
            {
                // 闭合线：内外两个边界，只保留与判定点同侧的一个
                List<Coordinate> closedCoords = [.. coords];
                // The coordinates are closed so they can form the LinearRing the containment
                // polygon needs.
                if (closedCoords[0] != closedCoords[^1])
                {
                    closedCoords.Add(closedCoords[0]);
                }

                var polygon = new NetTopologySuite.Geometries.Polygon(new LinearRing(closedCoords.ToArray()));
                // probeInside records whether the offset side lies inside the original closed
                // shape. Each boundary part gets the same test, and only matching parts go to
                // sameSide.
                var probeInside = polygon.Contains(sideProbe);
                var sameSide = new List<Geometry>();
                var parts = rings.Geometries;
                for (var i = 0; i < parts.Length; i++)
                {
                    var part = parts[i];
                    part = DouglasPeuckerSimplifier.Simplify(part, IntConstants.DoubleConstant(30));
                    part = AlignBufferRing(rawLine, part, distance);
                    // With no reference pairs, every boundary part is added, inner and outer
                    // alike, before the side test.
                    if (originToParallel.Count == 0)
                    {
                        lineResult.Add([.. part.Coordinates.Select(c => new Vector2d(c.X, c.Y))]);
                    }

                    var partInside = polygon.Contains(part);
                    if (probeInside == partInside)
                    {
                        sameSide.Add(part);
                    }
                }

                if (originToParallel.Count > 0)
                {
                    foreach (var part in sameSide)
                    {
                        // When the offset side is inside, the matching ring is kept whole except
                        // for its repeated closing point. An outer ring is trimmed by
                        // GetLinePoints instead.
                        if (probeInside)
                        {
                            var ringPoints = part.Coordinates.Select(c => new Vector2d(c.X, c.Y)).ToList();
                            if ((ringPoints[0] - ringPoints[^1]).Length < IntConstants.DoubleConstant(2))
                            {
                                ringPoints.RemoveAt(ringPoints.Count - 1);
                            }

                            if (ringPoints.Count > 1)
                            {
                                lineResult.Add(ringPoints);
                            }
                        }
                        else
                        {
                            var linePoints = rawLine.GetLinePoints(part, distance, isCCW, originToParallel);
                            if (linePoints.Count > 1)
                            {
                                lineResult.Add(linePoints);
                            }
                        }
                    }
                }
            }

            return lineResult;
        }
        catch
        {
            return [];
        }
    }

    /// <summary>
    /// Expects originToParallel to hold at least two pairs, because indexes 0 and 1 are read once
    /// the parallel geometry has four or more points. Pair 0 is the start reference and pair 1 the
    /// end reference.
    /// </summary>
    public static List<Vector2d> GetLinePoints(this Geometry origin, Geometry parallel, double distance, bool isCCW, List<(Vector2d origin, Vector2d parallel)> originToParallel)
    {
        var reach = IntConstants.DoubleConstant(17);
        var toleranceLocal = IntConstants.DoubleConstant(2);

        // 1. 提取原始线的坐标点
        var currPoints = origin.Coordinates.Select(c => new Vector2d(c.X, c.Y)).ToList();
        // The repeated closing point of a ring is dropped so the wrap-around edge in the loop
        // below is not zero length.
        if ((currPoints[0] - currPoints.Last()).Length < toleranceLocal)
        {
            currPoints.RemoveAt(currPoints.Count - 1);
        }

        var otherPoints = parallel.Coordinates.Select(c => new Vector2d(c.X, c.Y)).ToList();
        if ((otherPoints[0] - otherPoints.Last()).Length < toleranceLocal)
        {
            otherPoints.RemoveAt(otherPoints.Count - 1);
        }

        // A parallel geometry with fewer than four points is returned as it stands, without
        // cutting or clipping.
        if (currPoints.Count < 2 || otherPoints.Count < 4)
        {
            return otherPoints;
        }

        // 2. 准备偏移所需的核心向量
        // refFrom: 原层起点参考点；refTo: 原层终点参考点
        var refFrom = originToParallel[0].origin;
        var refTo = originToParallel[1].origin;
        var parallelFrom = originToParallel[0].parallel;
        var parallelTo = originToParallel[1].parallel;
        // startNormal points to the offset side at the start; it is used later to discard pieces
        // on the other side.
        var startNormal = (currPoints[1] - refFrom).Normal(isCCW).Normalized();
        // 起止参考点沿原线反方向的引出线端点
        var startFar = refFrom + (refFrom - currPoints[1]).Normalized() * distance * reach;
        var endFar = refTo + (refTo - currPoints[^2]).Normalized() * distance * reach;

        var lineResult = new List<List<Vector2d>>();
        var current = new List<Vector2d>();

        // 3. 遍历平行层线的每一个线段，进行点集重构
        for (var i = 0; i < otherPoints.Count; i++)
        {
            // The modulo joins the last point back to the first, so the ring's closing edge is
            // tested as well.
            var end = (i + 1) % otherPoints.Count;
            var start = otherPoints[i];
            current.Add(start);

            // 计算当前平行层线段与起止引出线的交点
            var parTermStart = (refFrom, startFar).GetIntersection(start, otherPoints[end], true);
            var parTermEnd = (refTo, endFar).GetIntersection(start, otherPoints[end], true);

            // An edge that crosses either lead-out ends the current piece after its start point.
            // For example, an 8-point ring crossed on edges 2 and 5 splits into [0..2], [3..5] and
            // [6..7].
            if (!parTermStart.HasValue && !parTermEnd.HasValue)
            {
                continue;
            }

            // 线段与引出线相交 -> 截断并开始新线段
            lineResult.Add(current);
            current = [];
        }

        if (current.Count > 0)
        {
            lineResult.Add(current);
        }

        var isClosedLoop = false;

        // 闭合环检测与首尾拼接
        if (lineResult.Count > 1)
        {
            // If the first piece starts at ring index 0, the last ends at the final index, and the
            // chord between them crosses neither lead-out, the ring's seam falls inside one run.
            // The last piece is then joined onto the front of the first.
            var firstPoint = lineResult[0][0];
            var lastPoint = lineResult[^1][^1];
            var hitStart = (refFrom, startFar).GetIntersection(firstPoint, lastPoint, true);
            var hitEnd = (refTo, endFar).GetIntersection(firstPoint, lastPoint, true);
            var firstIndex = otherPoints.IndexOf(firstPoint);
            var lastIndex = otherPoints.IndexOf(lastPoint);
            if (firstIndex == 0 &&
                lastIndex == otherPoints.Count - 1 &&
                !hitStart.HasValue &&
                !hitEnd.HasValue)
            {
                isClosedLoop = true;
            }
        }

        if (isClosedLoop)
        {
            lineResult[0].InsertRange(0, lineResult.Last());
            lineResult.RemoveAt(lineResult.Count - 1);
        }

        // reach is reused with a different value for the clipping rays below.
        reach = IntConstants.DoubleConstant(61);
        foreach (var segment in lineResult)
        {
            // 方向与原层相反时反转
            var refDirection = (refTo - refFrom).Normalized();
            var segmentDirection = (segment[^1] - segment[0]).Normalized();
            if (refDirection.DotProduct(segmentDirection) < IntConstants.DoubleConstant(0))
            {
                segment.Reverse();
            }

            // 不在偏移一侧的片段跳过
            if ((segment[0] - refFrom).Normalized().DotProduct(startNormal) < IntConstants.DoubleConstant(0) ||
                segment.Count < 2)
            {
                continue;
            }

            if (segment.Count > 2)
            {
                // 起点：裁剪到起点参考线
                var startProbe = refFrom + (parallelFrom - refFrom).Normalized() * distance * reach;
                int? hitIndex = null;
                Vector2d? hit = null;
                for (var s = 0; s < segment.Count - 1; s++)
                {
                    hit = (segment[s], segment[s + 1]).GetIntersection(refFrom, startProbe, true);
                    if (hit.HasValue)
                    {
                        hitIndex = s;
                        break;
                    }
                }

                if (hitIndex.HasValue && hit.HasValue)
                {
                    for (var k = hitIndex.Value; k >= 0; k--)
                    {
                        segment.RemoveAt(k);
                    }

                    if (segment.Count < 2)
                    {
                        continue;
                    }

                    segment.Insert(0, hit.Value);
                }
                else
                {
                    segment.RemoveAt(0);
                }

                if (segment.Count < 2)
                {
                    continue;
                }

                // 终点：裁剪到终点参考线
                var endProbe = refTo + (parallelTo - refTo).Normalized() * distance * reach;
                hitIndex = null;
                hit = null;
                // The end is clipped by scanning edges backward from the last point, so the
                // crossing nearest the end is found first. Points from that index onward are
                // replaced by the crossing point. With no crossing, only the last point is
                // dropped.
                for (var s = segment.Count - 1; s > 0; s--)
                {
                    hit = (segment[s], segment[s - 1]).GetIntersection(refTo, endProbe, true);
                    if (hit.HasValue)
                    {
                        hitIndex = s;
                        break;
                    }
                }

                if (hitIndex.HasValue && hit.HasValue)
                {
                    for (var k = segment.Count - 1; k >= hitIndex.Value; k--)
                    {
                        segment.RemoveAt(k);
                    }

                    if (segment.Count < 2)
                    {
                        continue;
                    }

                    segment.Add(hit.Value);
                }
                else
                {
                    segment.RemoveAt(segment.Count - 1);
                }
            }

            // 去除相邻重复点
            var cleaned = new List<Vector2d>();
            foreach (var point in segment)
            {
                if (cleaned.Count == 0)
                {
                    cleaned.Add(point);
                }
                else if (!((cleaned[^1] - point).Length < toleranceLocal))
                {
                    cleaned.Add(point);
                }
            }

            if (cleaned.Count >= 2)
            {
                // Only the first piece that survives with two or more points is returned; any
                // later pieces are ignored, and the result is empty if none survive.
                return cleaned;
            }
        }

        return [];
    }
}
