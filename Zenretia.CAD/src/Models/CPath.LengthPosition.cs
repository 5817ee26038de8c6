/*
 * Extends or shortens an open path by sliding one end point until the measured path length reaches
 * a target. GetLengthDirection picks the sliding direction, either from the chord between the
 * path's end vertices or from the tangent of the end edge. GetLengthPosition and GetLengthRange
 * derive a point from the fixed end and that direction, which bounds shortening. They then measure
 * the path with the moving end displaced. MeasureLength re-sums edge lengths for a trial
 * displacement, and FindPointAtLength brackets the target and solves for the displacement with a
 * safeguarded false-position search. Trial distances that cannot be measured are halved rather
 * than abandoned, and the GetPosition overloads forward to GetPosition_Internal.
 */
using System;
using Zenretia.Geometrics;
using Zenretia.Numerics;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.CAD.Models
{
    /// <summary>
    /// 有序片段构成的路径/掩模
    /// 由有序 <see cref="CSegment"/> 构成，片段按起点→终点首尾相连
    /// </summary>
    public partial class CPath:CCurve,IDirectionObject
    {
        /// <summary>
        /// 获取首/尾顶点沿路径某侧的方向
        /// </summary>
        /// <param name="edges">目标边集合：应为路径全部边按起点到终点顺序排列的有序集合</param>
        /// <param name="lengthDirection">方向类型</param>
        /// <param name="isStart">是否取首端（true → 首顶点；false → 尾顶点）</param>
        /// <returns>
        /// 返回对应方向的单位向量；以下情形返回 null：
        /// 1. 路径闭合 
        /// 2. edges 的首尾顶点不存在 
        /// 3. <paramref name="lengthDirection"/> 为 <see cref="CLengthDirection.normal"/>，且首尾顶点切线无法计算
        /// 4. <paramref name="lengthDirection"/> 不属于上述枚举定义
        /// </returns>
        public Vector2d? GetLengthDirection(List<CEdge> edges, CLengthDirection lengthDirection, bool isStart = true)
        {
            // 闭合路径没有首尾方向，返回 null
            if (IsClosed)
            {
                return null;
            }

            // edges must be non-empty, since ElementAt(0) throws otherwise. The first edge's start
            // and the last edge's end are taken as the two path ends, while closedness is read
            // from this path rather than from edges.
            CVertex? finalVertex= edges.ElementAt(0).Vertex_Start;
            CVertex? lastVertex = edges.ElementAt(edges.Count()-1).Vertex_End;
            if (finalVertex == null || lastVertex == null)
            {
                return null;
            }

            // The chord points outward from the chosen end: for isStart it runs from the last
            // vertex to the first. Example: with start (0,0) and end (10,0), the start gets (-1,0)
            // and the end gets (1,0).
            Vector2d unitVector = isStart ? (finalVertex.Position - lastVertex.Position).unitVector :
                (lastVertex.Position - finalVertex.Position).unitVector;

            switch (lengthDirection)
            {
                case CLengthDirection.Y:
                    // A chord with no X component (within 1e-9) is replaced by the Y axis vector.
                    // Otherwise it is combined with the Y axis through difference and renormalised
                    // on return.
                    if (Math.Abs(unitVector.X) < 1e-9)
                    {
                        unitVector = Vector2d.YAxisVector2d;
                    }
                    else
                    {
                        unitVector = unitVector.difference(Vector2d.YAxisVector2d);
                    }
                    return unitVector.unitVector;
                case CLengthDirection.X:
                    // Mirrors the Y case with the axes swapped: a chord with no Y component
                    // becomes the X axis vector.
                    if (Math.Abs(unitVector.Y) < 1e-9)
                    {
                        unitVector = Vector2d.XAxisVector2d;
                    }
                    else
                    {
                        unitVector = unitVector.difference(Vector2d.XAxisVector2d);
                    }
                    return unitVector.unitVector;
                case CLengthDirection.Line:
                    // Line returns the chord itself, which is already unit length.
                    return unitVector;
                case CLengthDirection.Tangent:

                    Vector2d? tangent;
                    Vector2d? normal;

                    // At the start the tangent from GetNearest is negated, just as the chord above
                    // is reversed for the start. The normal output is not used.
                    if (isStart)
                    {
                        edges.ElementAt(0).GetNearest(finalVertex.Position,out tangent,out normal );
                        if (tangent.HasValue)
                        {
                            return -tangent.Value.unitVector;
                        }
                    }
                    else
                    {
                        edges.ElementAt(edges.Count() - 1).GetNearest(lastVertex.Position, out tangent, out normal);
                        if (tangent.HasValue) 
                        {
                            return tangent.Value.unitVector;
                        }   
                    }

                    // Reached only when GetNearest gives no tangent.
                    return null;

                default:
                    // 枚举值未定义，返回 null
                    return null;
            }
        }

        /// <summary>
        /// Returns the path length with one end displaced by position, which is an offset and not
        /// an absolute point; callers pass a direction times a distance. CollectVertexTargets
        /// decides which vertices move, and a null result from it means the displacement cannot be
        /// measured. Edges are grouped by segment, and only edges present in allEdges contribute to
        /// the sum, even though each segment's full vertex chain is rebuilt.
        /// </summary>
        internal double? MeasureLength(List<CEdge> allEdges, Vector2d position, bool isStart, bool isSection)
        {

            var positions = CollectVertexTargets(allEdges, position, isStart, isSection);
            if (positions == null)
            {
                return null;
            }

            double sum = 0;

            foreach (var pairGroup in allEdges.GroupBy(e => e.Segment))
            {

                // A group whose segment is missing, empty, or has a null end vertex keeps its
                // stored edge lengths unchanged.
                CSegment? segment = pairGroup.First().Segment;
                if (segment == null || segment.Edges.Count == 0 ||
                    segment.Edges[0].Vertex_Start == null ||
                    segment.Edges[segment.Edges.Count - 1].Vertex_End == null)
                {
                    sum += pairGroup.Sum(x => x.Length);
                    continue;
                }


                bool isVisited = false;


                EdgeCollection pairedEdges = segment.Edges;

                // vertexPositions holds Count+1 points: entry i is the start of edge i and entry
                // i+1 is its end. Each comes from GetVertexPosition, which receives isVisited by
                // reference.
                List<Vector2d> vertexPositions = new List<Vector2d>(pairedEdges.Count + 1);
                vertexPositions.Add(GetVertexPosition(positions, pairedEdges[0].Vertex_Start, ref isVisited));
                foreach (CEdge edge in pairedEdges)
                {
                    vertexPositions.Add(GetVertexPosition(positions, edge.Vertex_End, ref isVisited));
                }

                //未移动任何顶点时直接累加原长度
                if (!isVisited)
                {
                    sum += pairGroup.Sum(x => x.Length);
                    continue;
                }

                // A single-edge segment is measured as the straight distance between its two,
                // possibly moved, vertices, and only if that edge belongs to this group.
                if (pairedEdges.Count == 1)
                {
                    if (pairGroup.Contains(pairedEdges[0]))
                    {
                        sum += (vertexPositions[1] - vertexPositions[0]).Length;
                    }

                    continue;
                }


                //填充Pair元素的排序
                var (sortedIndices, points) = GetSortedExtremePoints(vertexPositions, segment.IsClosed);


                // indexArray maps an edge index to the start of its 4-point block in points, with
                // -1 for edges not returned by GetSortedExtremePoints. Offsets +1 and +2 of a
                // block serve as that edge's control points. Example: sortedIndices [2, 0] over
                // three edges gives indexArray [4, -1, 0], so edge 2 reads points[1] and
                // points[2]. With null points every entry stays -1.
                var indexArray = new int[pairedEdges.Count];
                Array.Fill(indexArray, -1);
                if (points != null)
                {

                    for (int j = 0; j < sortedIndices.Count; j++)
                    {
                        indexArray[sortedIndices[j]] = j * 4;
                    }

                }


                HashSet<CEdge> groupSet = pairGroup.ToHashSet();

                for (int i = 0; i < pairedEdges.Count; i++)
                {
                    CEdge currentEdge = pairedEdges[i];

                    // Segment edges outside the group still supply vertex positions but add
                    // nothing to the sum.
                    if (groupSet.Contains(currentEdge))
                    {
                        Vector2d startPoint = vertexPositions[i];
                        Vector2d endPoint = vertexPositions[i + 1];

                        // Order of preference: the recomputed control points, then the edge's own
                        // two control points when both exist, otherwise the straight distance
                        // between the moved vertices.
                        if (points != null && indexArray[i] != -1)
                        {
                            sum += Trigonometry.calculateHighAccuracyCurveLength(startPoint, points[indexArray[i] + 1], points[indexArray[i] + 2], endPoint);
                        }
                        else if (
                            currentEdge.ControlPoint1 != null &&
                            currentEdge.ControlPoint2 != null
                            )
                        {
                            sum += Trigonometry.calculateHighAccuracyCurveLength(startPoint,
                                currentEdge.ControlPoint1.Value,
                                currentEdge.ControlPoint2.Value,
                                endPoint);
                        }
                        else
                        {
                            sum += (endPoint - startPoint).Length;
                        }
                    }
                }
            }


            return sum;
        }

        /// <summary>
        /// 沿给定方向移动首/尾端点，搜索使路径长度等于目标长度的位置
        /// </summary>
        /// <param name="edges">目标边</param>
        /// <param name="targetLength">目标长度</param>
        /// <param name="isStart">是否移动首端</param>
        /// <param name="moveDirection">移动方向（单位向量）</param>
        /// <param name="maxMoveDistance">最大移动距离</param>
        /// <param name="isSection"></param>
        /// <returns>成功时返回目标位置；失败时返回 null</returns>
        internal Vector2d? FindPointAtLength(List<CEdge> edges, double targetLength, bool isStart, Vector2d moveDirection, double maxMoveDistance, bool isSection)
        {
            // Solves f(t) = MeasureLength(t) - targetLength = 0 for the offset t along
            // moveDirection. origin is the end that moves, chosen by isStart, and an empty list
            // has no such end.
            if (edges.Count == 0)
            {
                return null;
            }

            CVertex? firstVertexOuter = isStart ? edges.ElementAt(0).Vertex_Start : edges.ElementAt(^1).Vertex_End;
            if (firstVertexOuter == null)
            {
                return null;
            }

            Vector2d origin = firstVertexOuter.Position;

            double lastL = 0;

            // f(0) is taken from the stored edge lengths. A path already within 1e-4 of the target
            // returns its unmoved end.
            var length = edges.Sum(x => x.Length) - targetLength;

            if (Math.Abs(length) <= 0.0001)
            {
                return origin;
            }

            // BB is the upper bracket. It starts at maxMoveDistance and is halved, up to 34 times,
            // until MeasureLength can evaluate it, so the range shrinks instead of failing; for
            // example 8, then 4, then 2 if only 2 is measurable.
            var BB = maxMoveDistance;

            double? lastMeasured = null;

            for (int n = 0; n < 34; n++)
            {
                lastMeasured = MeasureLength(edges, moveDirection * BB, isStart, isSection);

                if (lastMeasured != null)
                {
                    break;
                }

                BB *= 0.5;
            }


            if (lastMeasured == null)
            {
                return null;
            }

            var lastLength = lastMeasured.Value - targetLength;

            if (Math.Abs(lastLength) <= 0.0001)
            {
                return origin + moveDirection * BB;
            }

            //同向直接结束

            if (length * lastLength > 0)
            {
                return null;
            }


            //正负示意
            int oppositeDir = 0;

            // Runs a false-position search on [lastL, BB], where f(lastL) = length and f(BB) =
            // lastLength have opposite signs, for at most 63 iterations.
            for (int m = 0; m < 63; m++)
            {

                // beta is where the straight line through the two bracket values crosses zero.
                // Example: f(0) = 5 and f(8) = -3 give beta = (0*-3 - 8*5)/(-3-5) = 5. A NaN, or a
                // point not strictly inside the bracket, falls back to the midpoint.
                double beta = (lastL * lastLength - BB * length) / (lastLength - length);

                if (

                    double.IsNaN(beta) ||
                    beta <= lastL ||
                    beta >= BB
                )
                {
                    beta = (lastL + BB) * 0.5;
                }


                double? testMeasured = MeasureLength(edges, moveDirection * beta, isStart, isSection);


                // An unmeasurable trial is moved halfway toward BB, up to 34 times; if none can be
                // measured, the search ends with null.
                int count1 = 0;
                while (testMeasured == null && count1 < 34)
                {
                    beta = (beta + BB) * 0.5;
                    testMeasured = MeasureLength(edges, moveDirection * beta, isStart, isSection);
                    count1++;
                }

                if (testMeasured == null)
                {
                    return null;
                }

                double testLength = testMeasured.Value - targetLength;

                // Stops when the length is within 1e-4 of the target or the bracket is narrower
                // than 1e-9. The width is checked before this step's update.
                if (Math.Abs(testLength) <= 0.0001 || Math.Abs((BB - lastL)) < 1e-9)
                {
                    return origin + moveDirection * beta;
                }

                // The trial replaces whichever bracket end shares its sign, which keeps a sign
                // change inside [lastL, BB]. oppositeDir records which end moved last: 1 for BB,
                // -1 for lastL. When the same end moves twice in a row, the kept end's value is
                // halved (the Illinois rule), which pulls the next beta toward it so one end does
                // not stall.
                if (testLength * lastLength > 0)
                {
                    BB = beta;
                    lastLength = testLength;

                    if (oppositeDir == 1)
                    {
                        length *= 0.5;
                    }

                    oppositeDir = 1;

                }
                else
                {
                    lastL = beta;
                    length = testLength;

                    if (oppositeDir == -1)
                    {
                        lastLength *= 0.5;
                    }

                    oppositeDir = -1;
                }

            }

            // Using up every iteration without meeting either stopping test gives null.
            return null;
        }

        /// <summary>
        /// 根据给定的长度目标，沿路径计算并返回对应的二维坐标位置
        /// </summary>
        /// <param name="edges">目标边</param>
        /// <param name="targetLength">目标长度</param>
        /// <param name="isStart">是否起点对齐/正向计值</param>
        /// <param name="lengthDirection">方向类型</param>
        /// <param name="maxMoveDistance">最大移动据</param>
        /// <param name="minLength">缩短时可达到的最小长度</param>
        /// <param name="isSection"></param>
        /// <returns>成功时返回路径上目标长度对应的二维坐标位置；失败时返回 Null</returns>
        public Vector2d? GetLengthPosition(List<CEdge> edges, double targetLength, bool isStart, CLengthDirection lengthDirection, double maxMoveDistance, out double minLength, bool isSection = true)
        {
            // minLength stays 0 unless the shortening branch below measures it.
            minLength = 0;

            CVertex? firstVertexOuter = edges.ElementAt(0).Vertex_Start;
            CVertex? lastVertexOuter = edges.ElementAt(^1).Vertex_End;

            if (firstVertexOuter == null || lastVertexOuter == null)
            {
                return null;
            }


            //获取方向
            Vector2d? lengthDirectionVector = GetLengthDirection(edges, lengthDirection, isStart);

            if (lengthDirectionVector == null)
            {
                return null;
            }

            // The target is compared with the stored total: a larger or equal target extends the
            // path, a smaller one shortens it.
            var length = edges.Select(x => x.Length).Sum();

            bool isExtend = true;
            if (length > targetLength)
            {
                isExtend = false;
            }

            Vector2d firstVertex, lastVertex;

            // firstVertex is the moving end and lastVertex the fixed end; they are swapped when
            // isStart is false.
            if (isStart)
            {
                firstVertex = firstVertexOuter.Position;
                lastVertex = lastVertexOuter.Position;
            }
            else
            {
                firstVertex = lastVertexOuter.Position;
                lastVertex = firstVertexOuter.Position;
            }

            // Perpendicular receives the fixed end and two points 0.001 apart on the line through
            // the moving end along the chosen direction. Its result is the point toward which
            // shortening drives the moving end, and a NaN result ends the call.
            Vector2d projectedVertex = lastVertex.Perpendicular(firstVertex, firstVertex + lengthDirectionVector.Value * 0.001);

            if (projectedVertex.isNaN())
            {
                return null;
            }

            Vector2d moveVector;
            double moveDistance;

            if (isExtend)
            {
                // If either end lies within 0.01 of that point, the direction is used directly.
                // Otherwise extension moves away from the point, along the line from it to the
                // moving end, searching up to maxMoveDistance.
                if (firstVertex.isNear(projectedVertex, 0.01) || lastVertex.isNear(projectedVertex, 0.01))
                {
                    moveVector = lengthDirectionVector.Value;
                }
                else
                {
                    moveVector = (firstVertex - projectedVertex).unitVector;
                }

                moveDistance = maxMoveDistance;
            }
            else
            {
                // When the fixed end already sits on that point, the moving end heads straight
                // toward it. Otherwise the length with the moving end placed on the point becomes
                // minLength, and a target below it is unreachable.
                if (lastVertex.isNear(projectedVertex, 0.01))
                {
                    moveVector = (projectedVertex - firstVertex).unitVector;
                }
                else
                {
                    double? shortestLength = MeasureLength(edges, projectedVertex - firstVertex, isStart, isSection);

                    if (shortestLength == null)
                    {
                        return null;
                    }

                    minLength = shortestLength.Value;

                    if (targetLength < minLength)
                    {
                        return null;
                    }

                    // A moving end already on the point leaves no room to shorten.
                    if (firstVertex.isNear(projectedVertex, 0.01))
                    {
                        return null;
                    }

                    moveVector = (projectedVertex - firstVertex).unitVector;
                }

                // Shortening searches no farther than the point, so FindPointAtLength brackets
                // within that distance.
                moveDistance = (projectedVertex - firstVertex).Length;
            }

            return FindPointAtLength(edges, targetLength, isStart, moveVector, moveDistance, isSection);
        }

        /// <summary>
        /// 计算掩模在指定长度方向下、从起点或终点开始到第一次长度变化前的完整长度范围（最小/最大长度）。
        /// </summary>
        /// <param name="edges">目标边集合：应为按起点到终点顺序排列的有序边集合。</param>
        /// <param name="isStart">起点判断：true 表示从路径起点开始计算，false 表示从路径终点开始计算。</param>
        /// <param name="lengthDirection">长度方向：
        ///   - left  ：沿路径左侧垂直方向计算
        ///   - right ：沿路径右侧垂直方向计算
        ///   - line  ：沿路径切线方向计算
        ///   - normal：沿路径法线方向计算</param>
        /// <param name="maxMoveDistance">最大允许移动距离，用于限制越过起始区域后的最大搜索/计算范围，避免无限延伸或过度偏移。</param>
        /// <param name="isSection">起始截面判断：true 表示以截面顶端为计算基准，false 表示以截面末端为计算基准。</param>
        /// <returns>若成功计算返回一个二维元组 (length_min, length_max)：
        ///          - length_min：路径在指定方向上的最小长度
        ///          - length_max：路径在指定方向上的最大长度
        ///          若无法计算（参数无效、几何关系异常、映射失败等情况）则返回 null。</returns>
        public (double length_min, double length_max)? GetLengthRange(List<CEdge> edges, bool isStart, CLengthDirection lengthDirection, double maxMoveDistance, bool isSection = true)
        {
            // Uses the same setup as GetLengthPosition, then measures both bounds instead of
            // solving for a target.
            if (!edges.Any()) return null;

            CVertex? firstVertexOuter = edges.ElementAt(0).Vertex_Start;
            CVertex? lastVertexOuter = edges.ElementAt(^1).Vertex_End;

            if (firstVertexOuter == null ||  lastVertexOuter == null) return null;

            Vector2d? lengthDirectionVector = GetLengthDirection(edges, lengthDirection, isStart);
            if (lengthDirectionVector == null) return null;

            var length = edges.Select(e => e.Length).Sum();
            double length_min;

            Vector2d firstVertex, lastVertex;
            Vector2d moveVector;

            if (isStart)
            {
                firstVertex = firstVertexOuter.Position;
                lastVertex = lastVertexOuter.Position;
            }
            else
            {
                firstVertex = lastVertexOuter.Position;
                lastVertex = firstVertexOuter.Position;
            }


            Vector2d projectedVertex = lastVertex.Perpendicular(firstVertex, firstVertex + lengthDirectionVector.Value * 0.001);

            if (projectedVertex.isNaN()) return null;

            // length_min is the current length when the moving end is already at the projected
            // point. Otherwise it is the length with the end placed there, capped at the current
            // length, or 0 if that placement cannot be measured.
            if (firstVertex.isNear(projectedVertex, 0.01))
            {
                length_min = length;
            }
            else
            {
                double? shortestLength = MeasureLength(edges, projectedVertex - firstVertex, isStart, isSection);

                length_min = shortestLength.HasValue ? Math.Min(length, shortestLength.Value) : 0;
            }

            // length_max uses the extension direction and the first measurable distance, starting
            // from maxMoveDistance and halving up to 34 times. It is never below the current
            // length, and stays at the current length if no distance is measurable.
            if (firstVertex.isNear(projectedVertex, 0.01) || lastVertex.isNear(projectedVertex, 0.01))
            {
                moveVector = lengthDirectionVector.Value;
            }
            else
            {
                moveVector = (firstVertex - projectedVertex).unitVector;
            }

            double length_max = length;
            double moveDistance = maxMoveDistance;

            for (int i = 0; i < 34; i++)
            {
                double? longestLength = MeasureLength(edges, moveVector * moveDistance, isStart, isSection);

                if (longestLength.HasValue)
                {
                    length_max = Math.Max(length, longestLength.Value);
                    break;
                }

                moveDistance *= 0.5;
            }


            return (length_min, length_max);
        }



        /// <summary>
        /// 获取路径上指定长度处的位置
        /// </summary>
        /// <param name="length">沿路径的长度</param>
        /// <param name="isStart">是否从起点开始计长</param>
        /// <returns></returns>
        public Vector2d? GetPosition(double length, bool isStart = true)
        {

            // Same as the overload below, with the normal discarded.
            return GetPosition(length, out _, isStart);
        }
        /// <summary>
        /// 获取路径上指定长度处的位置
        /// </summary>
        /// <param name="length">沿路径的长度</param>
        /// <param name="normal">对应段法向</param>
        /// <param name="isStart">是否从起点开始计长</param>
        /// <returns></returns>
        public Vector2d? GetPosition(double length, out Vector2d? normal, bool isStart = true)
        {
            // Only the normal is kept from GetPosition_Internal; its other four out values are
            // discarded.
            return GetPosition_Internal(length, out normal, out _, out _, out _, out _, isStart);
        }
    }
}
