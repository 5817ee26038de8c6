/*
 * Partial CSegment members that join, order and convert segments, and manage the seam widths and
 * notches at their endpoints. GetSelectedPath and GetSort feed GetMergePath: the first checks that
 * a selection forms one connected group, the second chains segments end to end by nearest
 * endpoint, and the third joins that chain into one path, either keeping the segments or
 * flattening them into one point-based segment. CreateByCBezier, GroupBeziers and AddRange build
 * segments from runs of beziers whose ends meet. RemoveSeam, DistributeSeamWidth and
 * UpdateSegmentSeam read and write the PreviousSeamWidth and NextSeamWidth of the first and last
 * vertices, and the interior vertices, of a segment.
 */
using System;
using System.Numerics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using Zenretia.Dxf;
using Zenretia.Geometrics;
using Zenretia.Numerics;


namespace Zenretia.CAD.Models;

/// <summary>
/// 構成単位のベジェ曲線の集合体(ベジェパス)を扱うCAD情報
/// </summary>
public partial class CSegment : CObject, IDirectionObject
                         , ISegmentSelect
                        , ITransform
{
    /// <summary>
    /// 選択されたセグメントから一つのパスを取得
    /// </summary>
    /// <param name="selectedSegments"></param>
    /// <returns></returns>
    public static CPath GetSelectedPath(List<CSegment> selectedSegments) 
    {

        // The grouping works on clones made with Clone(false), so the caller's segments are not
        // passed to GetGroup or to the new path.
        var initialselectedSegments = new List<CSegment>();
        foreach(var foo in selectedSegments)
        {
            var iSegment = foo.Clone(false);
            initialselectedSegments.Add(iSegment);
        }

        // Any result other than exactly one group, including zero groups, makes the method return
        // null.
        var groups = GetGroup(initialselectedSegments);

        // 連結されたまとまりが一つでなければパスにしない
        if (groups.Count != 1) { return null; }

        var group = groups[0];

        CPath selectedPath = CPath.Create(group.Item1, group.Item2, true, true);

        return selectedPath;
    }

    /// <summary>
    /// Greedy chaining: starting at the free end of firstItem, repeatedly take the unsorted segment
    /// with an endpoint nearest the current position. Each flag is true when the segment was
    /// entered at its start. unsortedSegments is emptied as items are taken, so the caller's list
    /// is changed.
    /// </summary>
    public static List<(bool, CSegment)> GetSort((bool isStart, CSegment Segment)  firstItem, List<CSegment> unsortedSegments)

    {
        var sortedSegment = new List<(bool, CSegment)>();

        // An empty list, or one holding only nulls, gives an empty result.
        if (unsortedSegments.Any(s => s != null) == false ) { return new List<(bool, CSegment)>(); }
        var firstSegment = firstItem.Item2;

        var firstEdges     = firstSegment.Edges;
        var firstEdgeMin   = firstEdges[0].StartVertex;
        var firstEdgeMax   = firstEdges[firstEdges.Count - 1].EndVertex;

        if ((firstEdgeMin == null) || (firstEdgeMax == null)) { return new List<(bool, CSegment)>(); }

        // If firstItem is entered at its start, the chain continues from its end, and the other
        // way round.
        Vector2d currentPosition = firstEdgeMax.Position;
        if(firstItem.isStart == false){ currentPosition = firstEdgeMin.Position; }

        while (unsortedSegments.Count > 0)
        {
            (bool b, CSegment seg)? nextItem = null;
            // Only endpoints within 10.0 of the current position can be chosen. Because the test
            // is <=, a later segment at an equal distance replaces an earlier one.
            var minDistance = 10.0;

            foreach (var segment in unsortedSegments)
            {
                // 始点と終点を取得
                var edges   = segment.Edges;
                var edgeMin = edges[0].StartVertex;
                var edgeMax = edges[edges.Count - 1].EndVertex;
                if((edgeMin == null) || (edgeMax == null)) { return new List<(bool, CSegment)>(); }

                var distanceMin = (edgeMin.Position - currentPosition).Magnitude();
                var distanceMax = (edgeMax.Position - currentPosition).Magnitude();

                // 距離を計算
                var isStart = distanceMin <= distanceMax;
                // For example, with the current position at (0,0) and a segment running from (3,0)
                // to (20,0), distanceMin is 3 and distanceMax is 20. The segment is entered at its
                // start at distance 3, and the chain continues from (20,0).
                var distance = Math.Min(distanceMin, distanceMax);

                if(distance <= minDistance)
                {
                    minDistance = distance;
                    nextItem = (isStart, segment);
                }
            }

            // If no remaining segment is within reach, the whole chain is dropped and an empty
            // list is returned, not a partial one.
            if (nextItem == null) { return new List<(bool, CSegment)>(); }

            var nextItemval = nextItem.Value.seg;

            // 次のセグメントの始点と終点を取得
            var nextEdges = nextItemval.Edges;
            var edgeMin2 = nextEdges[0].StartVertex;
            var edgeMax2 = nextEdges[nextEdges.Count - 1].EndVertex;

            if ((edgeMin2 == null) || (edgeMax2 == null)) { return new List<(bool, CSegment)>(); }

            // The next search starts from the far end of the segment just taken.
            currentPosition = edgeMax2.Position;
            if(nextItem.Value.b == false) { currentPosition = edgeMin2.Position; }

            sortedSegment.Add(nextItem.Value);
            unsortedSegments.Remove(nextItem.Value.seg);
        }

        // firstItem is added only when at least one other segment was chained, so a lone first
        // item gives an empty list.
        if (sortedSegment.Count() > 0) { sortedSegment.Insert(0, firstItem); }

        return sortedSegment;
    }

    /// <summary>
    /// Expects GetSort's output. Closed and empty segments are skipped, and segments flagged false
    /// are reversed on clones. Neighbours are then joined by Extend or by a straight bridge. With
    /// isPath the pieces stay separate segments of one path; otherwise they are flattened into one
    /// point-based segment that keeps their notches.
    /// </summary>
    public static CPath GetMergePath(List<(bool, CSegment)> sortedSegment, bool isPath = false)
    {
        var processedSegments = new List<CSegment>();

        // 取得されたリストを使ってCBezierを結合
        foreach (var item in sortedSegment)
        {
            var currentItem = item.Item2;
            if (currentItem.IsClosed) { continue; }
            if (currentItem.IsEmpty) { continue; }

            var dSegment = currentItem.Clone(false);

            // もしbool値がfalseならセグメントを反転
            if (!item.Item1) { dSegment.Reverse(); }

            processedSegments.Add(dSegment);
        }


        // Null is returned when every item was closed or empty.
        if (processedSegments.Count == 0) { return null; }

        var reConnectSegments = new List<CSegment>();

        // 連結用に追加するセグメントと、その直前のセグメント
        var connections = new List<(CSegment Pre, CSegment New)>();

        // 始点と終点を連結
        for (int siz = 0; siz < processedSegments.Count - 1; siz++)
        {
            // Each pass handles the pair at siz and siz+1. A pair replaced by Extend is seen again
            // as the current zone on the next pass.
            CSegment currentZone = processedSegments[siz];
            var nextZone = processedSegments[siz + 1];

            var currentEdges = currentZone.Edges;
            var lastEdgeMax = currentEdges[currentEdges.Count - 1].EndVertex;
            var firstEdgeMin = nextZone.Edges[0].StartVertex;

            if (lastEdgeMax == null) { return null; }
            if (firstEdgeMin == null) { return null; }

            var position = new List<Vector2d>(2) { lastEdgeMax.Position, firstEdgeMin.Position };
            // The intersection search is given the two facing endpoints and the flag true. Any
            // intersection found allows a direct join, however far apart the ends are.
            var crossPoint = currentZone.GetIntersection(nextZone, position, true);
            var between = new List<CSegment>();

            // 端点が近いか交点があればセグメント同士を直接結合
            if (lastEdgeMax.Position.IsNear(firstEdgeMin.Position, 2.0) || crossPoint.HasValue)
            {
                // Only a result of exactly two segments is used. Any other count falls through to
                // a bridge line.
                between = Extend(currentZone, nextZone, 1.0);
                if (between.Count == 2)
                {
                    processedSegments[siz] = between[0];
                    processedSegments[siz + 1] = between[1];
                }
            }

            // 結合できなければ直線で結ぶ
            if (between.Count != 2)
            {
                // A bridge is recorded rather than inserted now, so that inserting it does not
                // shift the indices used by the loop.
                var dd = CPath.CreateByBezier(CBezier.CreateLine(lastEdgeMax.Position, firstEdgeMin.Position));
                connections.Add((processedSegments[siz], dd));
                reConnectSegments.Add(dd);
            }
        }

        // Each bridge is inserted after the object it follows, found by IndexOf, so earlier
        // insertions cannot misplace later ones.
        foreach (var connection in connections)
        {
            int index = processedSegments.IndexOf(connection.Pre);
            if (index >= 0) { processedSegments.Insert(index + 1, connection.New); } // 正しい位置に挿入
        }

        if (isPath)
        {
            // The processed segments, bridges included, are passed to CPath.Create with an empty
            // bool list.
            var cSegment = CPath.Create(processedSegments, new List<bool>(), false, true);
            return cSegment;
        }
        else
        {
            var allAreas = new List<Vector2d>();
            var allNotches = new List<CNotch>();

            // Every segment, bridge or joined piece, adds its notches and a set of points to one
            // shared list.
            for (int in1 = 0; in1 < processedSegments.Count; in1 += 1)
            {
                var currentSegment = processedSegments[in1];
                var currentEdges = currentSegment.Edges;
                var firstCurrentData = currentEdges[0].StartVertex;
                var lastCurrentData = currentEdges[currentEdges.Count - 1].EndVertex;
                if ((firstCurrentData == null) || (lastCurrentData == null)) { return null; }

                allNotches.AddRange(currentSegment.Notches());

                List<Vector2d> pts;

                if (currentSegment.IsLine)
                {
                    // Bridges and lines shorter than 4 keep only their own points; longer lines
                    // get points along them. Other segments are flattened below.
                    if (reConnectSegments.Contains(currentSegment)
                        || (currentSegment.Length < 4))
                    {
                        pts = currentSegment.GetPoints(1).ToList();
                    }
                    else
                    {
                        // A line at least 4 long is reduced to points between its two endpoints
                        // found by DividePoints(5), not to its own stored points.
                        pts = (firstCurrentData.Position, lastCurrentData.Position).DividePoints(5).ToList();
                    }
                }
                else
                {
                    // Curves are turned into points by GetDivideBezierPoints with a value of 2.0.
                    pts = currentSegment.GetDivideBezierPoints(2.0);
                }

                for (int siz = 0; siz < pts.Count(); siz += 1)
                {
                    // A point is dropped if it lies within 2.0 of any point already kept, not only
                    // the last one, so a chain that passes near itself loses those points.
                    if (pts[siz].IsNearAny(allAreas, 2.0) == false) { allAreas.Add(pts[siz]); }
                }
            }

            // Fewer than two distinct points cannot make a segment, so null is returned.
            if (allAreas.Count < 2) { return null; }

            var newSegment = CSegment.FromPoints(allAreas, false);
            
            // The collected notches are applied with the extend flag true.
            newSegment.SetNotches(allNotches, true);

            return CPath.CreateBySegment(newSegment);
        }
    }

    /// <summary>
    /// 線分パスをベジェ曲線の集合体のパスへ変換
    /// </summary>
    /// <param name="beziers"></param>
    /// <param name="tollerence"></param>
    /// <returns></returns>
    public static IEnumerable<CSegment> CreateByCBezier(IList<CBezier> beziers, double tollerence = 0.0001)
    {
        // Only neighbours in the given order are grouped. For example, A ending at (1,0) and B
        // starting at (1,0) share a segment, while C starting at (5,5) starts a new one. An empty
        // list yields nothing.
        var groupedBezierList = GroupBeziers(beziers, tollerence);

        foreach (var group in groupedBezierList)
        {
            // Each group has at least one bezier, so foo1[0] always exists. Segments are produced
            // lazily as the caller enumerates.
            var foo1 = group.ToList();
            var cSegment = CPath.CreateByBezier(foo1[0]);
            cSegment.AddRange(foo1.Skip(1));
            yield return cSegment;
        }
    }

    /// <summary>
    /// セグメントの始点と終点の縫い代幅を解除し、端点の角の種類を更新する
    /// </summary>
    public void RemoveSeam()
    {
        // Closed segments are left unchanged.
        if (IsOpen() == false) { return; }

        var beforVertex0 = this.Edges[0].StartVertex;
        if (beforVertex0 != null) { beforVertex0.NextSeamWidth = 0.0; }

        var edge = this.Edges;
        var beforVertex = edge[edge.Count - 1].EndVertex;
        if (beforVertex != null) { beforVertex.PreviousSeamWidth = 0.0; }

        // 開いたパスの端にあるセグメントならパスの外側も解除
        if (Path != null)
        {
            if (Path.IsClosed == false)
            {
                // At the outer ends of an open path, the width outside the path is cleared too:
                // before the first segment and after the last one.
                if (beforVertex0 != null && this == Path.Segments[0]) { beforVertex0.PreviousSeamWidth = 0.0; }
                if (beforVertex != null)
                {
                    var segments = Path.Segments;
                    if (this == segments[segments.Count - 1]) { beforVertex.NextSeamWidth = 0.0; }
                }
            }
        }

        if (IsValid())
        {
            var isBeforVertex0 = (beforVertex0 != null) ? true : false;
            if (isBeforVertex0)
            {
                // This relies on the order of the CCornerType values: any corner type above Edge
                // is reset to Edge.
                isBeforVertex0 = beforVertex0.CornerType > CCornerType.Edge;
            }
            if (isBeforVertex0) { beforVertex0.CornerType = CCornerType.Edge; }

            var isBeforVertex = (beforVertex != null) ? true : false;
            if (isBeforVertex)
            {
                isBeforVertex = beforVertex.CornerType > CCornerType.Edge;
            }
            if (isBeforVertex) { beforVertex.CornerType = CCornerType.Edge; }
        }
    }

    /// <summary>
    /// Spreads the seam width along the pieces in parses, ending each piece at a width found by
    /// linear interpolation of cumulative length against this segment's Length. The first piece's
    /// start and the last piece's end copy the original endpoints.
    /// </summary>
    private void DistributeSeamWidth(List<CSegment> parses)
    {
        if (!parses.Any()) { return; }

        var beforVertex0 = this.Edges[0].StartVertex;
        var edge = this.Edges;
        var beforVertex = edge[edge.Count - 1].EndVertex;

        if (beforVertex0 == null | beforVertex == null) { return; }

        // If neither endpoint has a seam width, nothing is written.
        if (!beforVertex0.HasSeamWidth && !beforVertex.HasSeamWidth) { return; }

        // 始点と終点の縫い代幅
        double startWidth = beforVertex0.NextSeamWidth;
        double endWidth = beforVertex.PreviousSeamWidth;

        double difference = 0.0;
        // For example, with startWidth 10, endWidth 4 and Length 100, difference is 6. After a
        // first piece of 30, width is 10 - 6 * 0.3 = 8.2.
        if (startWidth != endWidth) { difference = Math.Abs(startWidth - endWidth); }

        double dX = 0.0;
        double previousWidth = 0.0;

        for (int index = 0; index < parses.Count; ++index)
        {
            var parseEdges = parses[index].Edges;
            var startVertex = parseEdges[0].StartVertex;
            var endVertex = parseEdges[parseEdges.Count - 1].EndVertex;

            if (startVertex == null || endVertex == null) { continue; }

            // A piece skipped for a null endpoint does not add to dX, so later widths fall short
            // of the ratio they would otherwise have.
            dX += parses[index].Length;

            // 長さの比で縫い代幅を補間
            double width = startWidth;
            if (difference != 0.0)
            {
                if (startWidth > endWidth) { width = startWidth - difference * (dX / this.Length); }
                else { width = startWidth + difference * (dX / this.Length); }
            }

            // With a single piece this branch is the one taken, so its end vertex gets the
            // interpolated width rather than a copy of the end vertex.
            if (index == 0)
            {
                startVertex.CopySeamWidth(beforVertex0);
                endVertex.SeamWidth = width;
                previousWidth = width;
            }
            else if (index == parses.Count - 1)
            {
                // Each piece starts at the width the previous piece ended with, so widths match at
                // the joins.
                startVertex.SeamWidth = previousWidth;
                endVertex.CopySeamWidth(beforVertex);
            }
            else
            {
                startVertex.SeamWidth = previousWidth;
                endVertex.SeamWidth = width;
                previousWidth = width;
            }
        }
    }

    public void UpdateSegmentSeam()
    {
        var beforeVertex0 = this.Edges[0].StartVertex;
        var edge = this.Edges;
        var beforVertex = edge[edge.Count - 1].EndVertex;

        if ((beforeVertex0 == null) || (beforVertex == null)) { return; }

        // An endpoint with any positive seam width on either side is marked as seam linked.
        if ((beforeVertex0.PreviousSeamWidth > 0.0) || (beforeVertex0.NextSeamWidth > 0.0))
        {
            if (beforeVertex0.IsSeamLinked == false)
            {
                beforeVertex0.IsSeamLinked = true;
            }
        }

        if ((beforVertex.PreviousSeamWidth > 0.0) || (beforVertex.NextSeamWidth > 0.0))
        {
            if (beforVertex.IsSeamLinked == false)
            {
                beforVertex.IsSeamLinked = true;
            }
        }

        // 始点と終点以外で縫い代に連動する頂点を取得
        var positions = new List<CVertex>();
        foreach (var pos in this.Vertices)
        {
            // Only CVertex entries that are not the two endpoints, and that are both seam points
            // and seam linked, are updated.
            if (!(pos is CVertex @group)) { continue; }

            if ((@group != beforeVertex0) && (@group != beforVertex))
            {
                if (@group.IsSeamPoint && @group.IsSeamLinked)
                {
                    positions.Add(@group);
                }
            }
        }

        if (positions.Count == 0) { return; }

        double ts = beforeVertex0.NextSeamWidth;
        double te = beforVertex.PreviousSeamWidth;

        // With equal end widths every linked vertex gets that width, and no lengths are measured.
        if (ts == te)
        {
            foreach (var vertex in positions)
            {
                vertex.SeamWidth = ts;
            }
            return;
        }

        double TS = this.Length;

        // 始点からの距離の比で始点と終点の縫い代幅を補間する
        foreach (var vertex in positions)
        {
            // The ratio is the length returned by GetLength for the vertex position, with true and
            // 0.1, divided by the whole Length. For example, ts 10, te 4 and a ratio of 0.25 give
            // 10 + 0.25 * (4 - 10) = 8.5.
            var dv = this.GetLength(vertex.Position, true, 0.1) / TS;

            vertex.SeamWidth = ts + dv * (te - ts);
        }
    }

    /// <summary>
    /// このセグメントにノッチを複製する
    /// </summary>
    /// <param name="origin">複製先から視たノッチの出処</param>
    /// <param name="isExtend">複製元のノッチ領域を超えて複製するか否か　trueは拡張falseは複写</param>
    public void CopyNotch(CSegment origin, bool isExtend = true)
    {
        // Closed segments do not take copied notches.
        if (IsOpen() == false) { return; }

        var oslis = origin.Notches().ToList();
        // If the origin has no notches, this segment's notches are left as they are.
        if (oslis.Count == 0) { return; }

        this.SetNotches(oslis, isExtend);
    }

    /// <summary>
    /// Splits the beziers into runs in which each starts where the one before ends.
    /// </summary>
    private static List<List<CBezier>> GroupBeziers(IList<CBezier> beziers, double tolerance)
    {
        var groups = new List<List<CBezier>>();
        foreach (var bezier in beziers)
        {
            // groups[^1][^1] is the last bezier of the newest run. A new run starts when its p3 is
            // not within tolerance of the next p0.
            if (groups.Count > 0 && groups[^1][^1].p3.IsNear(bezier.p0, tolerance)) { groups[^1].Add(bezier); }
            else { groups.Add([bezier]); }
        }
        return groups;
    }

    /// <summary>
    /// Appends the beziers' edges, the first joined to the segment's last vertex.
    /// </summary>
    public void AddRange(IEnumerable<CBezier> beziers)
    {
        foreach (var bezier in beziers)
        {
            var edges = CEdge.CreateByBezier(bezier);
            // LastVertex is read again for every bezier, so each new bezier's first edge is linked
            // to the vertex the segment ends on at that moment.
            if (this.LastVertex is { } last) { edges[0].PrevVertex = last; }
            this.EdgeCollection.AddRange(edges);
        }
    }
}
