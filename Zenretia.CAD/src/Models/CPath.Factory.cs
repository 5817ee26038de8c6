/*
 * Builds CPath instances from points, vertex lists, lines and rectangles. It also derives evenly
 * spaced intermediate paths between two open paths, and tests whether objects lie inside a closed
 * path's rendered polygon. The factories chain CVertex objects into CEdge and CSegment lists by
 * hand, then call Create(), which they always do after the structure changes. The IsFirst flag, or
 * a parallel bool list, decides whether a vertex extends the current segment or ends it.
 */
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// パスとして定義したカーブ要素を示す。
/// </summary>
public partial class CPath : CCurve, IDirectionObject {
    #region メソッド
    /// <summary> 対象パスとの間を等分した結果パスの集合を得る </summary>
    /// <param name="path"> 対象パス </param>
    /// <param name="isStarts"> 各パスの分割を開始するかどうか </param>
    /// <param name="count"> 結果パスの個数 </param>
    /// <returns></returns>
    public List<CPath> EqualDividePath(CPath path, List<bool> isStarts, int count) {
        // Each guard returns an empty list rather than null, so callers can iterate the result
        // without a null check. The guards reject the same instance, a duplicate, a vertex-built
        // path, a flag list whose length is not two, and a closed path on either side.
        if (ReferenceEquals(this, path)) return [];
        if (IsDuplicate(path)) return [];
        if (IsStructureFromVertices || path.IsStructureFromVertices) return [];
        if (isStarts.Count != 2) return [];
        if (IsClosed || path.IsClosed) return [];

        var isStart0 = isStarts[0];
        var isStart1 = isStarts[1];
        // Both sides are cloned, so removing the first vertex when a flag is false never alters
        // this path or the argument.
        var cPath0 = Clone(false);
        if (!isStart0) cPath0.RemoveFirstVertex();
        var cPath1 = path.Clone(false);
        if (!isStart1) cPath1.RemoveFirstVertex();
        if (cPath0 is null || cPath1 is null) return [];

        List<CPath> result = [];
        switch (true) {
        // With equal segment counts, each segment pair is divided on its own. Every pair must
        // yield exactly count - 1 curves, or the whole call returns empty.
        case true when cPath0.Segments.Count == cPath1.Segments.Count: {
            Dictionary<int, List<CPath>> dic = [];
            for (var i = 0; i < cPath0.Segments.Count; i++) {
                var segment0 = cPath0.Segments[i];
                var segment1 = cPath1.Segments[i];
                List<bool> is2 = [true, true];
                var list = segment0.EqualDivideCurve(segment1, is2, count);
                if (list.Count != count - 1) return [];
                for (var j = 0; j < list.Count; j++) {
                    // The dictionary key is the division index, so the j-th curve of every segment
                    // pair is collected together. For example, count 3 with two segments gives two
                    // keys, each holding two curves that are joined into one path.
                    if (dic.TryGetValue(j, out var value)) value.Add(list[j]);
                    else dic.Add(j, [list[j]]);
                }
            }

            foreach (var item in dic) {
                var cPath2 = Join(item.Value, item.Value.ConvertAll(_ => true), false);
                result.Add(cPath2);
            }

            break;
        }
        default: {
            // The fallback works on flattened geometry points. The path with fewer points is
            // resampled against the other so that both lists line up one to one.
            List<Vector2d> ds0 = cPath0.FreezePoints(VntMode.Geometry);
            List<Vector2d> ds1 = cPath1.FreezePoints(VntMode.Geometry);
            if (ds0.Count > ds1.Count) ds1 = cPath1.GetResamplePoints(cPath0, ds0);
            else if (ds0.Count < ds1.Count) ds0 = cPath0.GetResamplePoints(cPath1, ds1);
            if (ds0.Count != ds1.Count) return [];

            List<List<Vector2d>> list0 = [];
            for (var j = 0; j < ds0.Count; j++) {
                // For each matched point pair, index 0 of the resampled points is skipped and
                // indices 1 to count - 1 are kept. Output path i - 1 therefore collects the i-th
                // point from every pair, giving count - 1 paths of ds0.Count points each.
                var list1 = GetResamplePoints((ds0[j], ds1[j]), count).ToList();
                for (var i = 1; i < count; i++) {
                    var vector2d = list1[i];
                    if (j == 0) {
                        list0.Add([vector2d]);
                        continue;
                    }
                    list0[i - 1].Add(vector2d);
                }
            }

            foreach (var item in list0) {
                var cPath = Create(Vertex.FromPoints(item, false));
                cPath.Create();
                result.Add(cPath);
            }
            break;
        }
        }

        return result;
    }

    /// <summary> 指定したオブジェクトが抽象線で構成される領域内に完全に含まれるかどうか
    /// false…交差がある、 true…交差が無い </summary>
    /// <param name="obj"> 指定オブジェクト </param>
    /// <returns></returns>
    public bool IsInsideDivideObject(CObject obj) {
        // Containment is only defined against a closed path, and any unlisted object type also
        // yields false.
        if (!IsClosed) return false;
        switch (obj) {
        case CPath cPath: return IsInsideDividePath(cPath);
        case CSegment cSegment: return IsInsideDivideSegment(cSegment);
        case CCircle cCircle: return IsInsideDivideCircle(cCircle);
        case Arc cArc: return IsInsideDivideArc(cArc);
        default: return false;
        }
    }

    /// <summary> 指定したパスが抽象線で構成される領域内に完全に含まれるかどうか
    /// false…交差がある、 true…交差が無い </summary>
    /// <param name="path"> 指定パス </param>
    /// <returns></returns>
    public bool IsInsideDividePath(CPath path) {
        // A closed path is tested polygon against polygon, using both sides' rendered points.
        if (path.IsClosed) {
            var freezePoints = path.FreezePoints(VntMode.Render);
            return IsInsideDividePolygon(FreezePoints(VntMode.Render), freezePoints, false);
        }

        // An open path is reduced to one point inside it, with a tolerance scaled by its area; an
        // area of 1000 gives 0.005. When no point is found, the result is false.
        var area = path.GetArea();
        var point = path.GetPointInside(area * 0.000005, true);
        if (point is null) return false;
        return IsInsidePolygon(FreezePoints(VntMode.Render), point.Value);
    }

    /// <summary> 指定したセグメントが抽象線で構成される領域内に完全に含まれるかどうか
    /// false…交差がある、 true…交差が無い </summary>
    /// <param name="segment"> 指定セグメント </param>
    /// <returns></returns>
    public bool IsInsideDivideSegment(CSegment segment) {
        if (segment.IsClosed) {
            var freezePoints = segment.GetFlattenPoints().ToList();
            return IsInsideDividePolygon(FreezePoints(VntMode.Render), freezePoints, false);
        }

        // The cloned segment is wrapped in a temporary path so the same area and inside-point
        // probe as open paths can be reused.
        var segmentPath = new CPath(segment.Clone());
        var area = segmentPath.GetArea();
        var point = segmentPath.GetPointInside(area * 0.000005, true);
        if (point is null) return false;
        return IsInsidePolygon(FreezePoints(VntMode.Render), point.Value);
    }

    /// <summary> 指定した円が抽象線で構成される領域内に完全に含まれるかどうか
    /// false…交差がある、 true…交差が無い </summary>
    /// <param name="circle"> 指定円 </param>
    /// <returns></returns>
    public bool IsInsideDivideCircle(CCircle circle) {
        // The result is true only when the intersection query for the circle returns exactly one
        // entry and the circle's center lies inside the rendered polygon.
        var list = GetIntersection(circle.Center, circle.Radius, true);
        return list.Count == 1 && IsInsidePolygon(FreezePoints(VntMode.Render), circle.Center);
    }

    /// <summary> 指定した円弧が抽象線で構成される領域内に完全に含まれるかどうか
    /// false…交差がある、 true…交差が無い </summary>
    /// <param name="arc"> 指定円弧 </param>
    /// <returns></returns>
    public bool IsInsideDivideArc(Arc arc) {
        // Only the arc's midpoint is tested: start angle plus half the sweep, in degrees. For
        // example, 30 and a sweep of 60 give 60°, converted to radians for the point.
        var d = arc.StartAngle + arc.SweepAngle * 0.5;
        var p = arc.Center.Rotate(arc.Radius, d.ToRadian());
        return IsInsidePolygon(FreezePoints(VntMode.Render), p);
    }

    /// <summary> 指定した点で描画されるパスを得る </summary>
    /// <param name="p"> 開始頂点位置 </param>
    /// <returns></returns>
    public static CPath CreatePoint(Vector2d p) {
        // The single edge has no next vertex. CreateLine and the incremental CreatePath fill that
        // open end later instead of adding a new edge.
        var result = new CPath();
        var cVertex = new CVertex(p);
        cVertex.IsFirst = true;
        var segment = new CSegment(CVertex.ToVertexEdge(cVertex, null));

        result.Segments.Add(segment);
        result.Create();
        return result;
    }

    /// <summary> 指定した線分で描画されるパスを得る </summary>
    /// <param name="p0"> 開始頂点位置 </param>
    /// <param name="p1"> 終了頂点位置 </param>
    /// <returns></returns>
    public static CPath CreateLine(Vector2d p0, Vector2d p1) {
        var result = CreatePoint(p0);
        var cVertex = new CVertex(p1);
        cVertex.IsFirst = true;
        // The point path's open trailing edge is completed, so the line stays one segment with one
        // edge, and Create is run again after the change.
        result.Segments[^1].Edges[^1].NextVertex = cVertex;
        result.Create();
        return result;
    }

    /// <summary> 制御点を持たない指定した曲線で描画されるパスを得る </summary>
    /// <param name="points"> 曲線点 </param>
    /// <returns></returns>
    public static CPath CreateCurve(Vector2d[] points) {
        // At least one point is required, since points[0] is read unconditionally.
        var result = new CPath();
        List<CEdge> edges = [];
        CVertex cVertex = new(points[0]) { IsFirst = true };
        edges.Add(CVertex.ToVertexEdge(cVertex, null));

        for (var i = 1; i < points.Length; i++) {
            var cVertex3 = new CVertex(points[i]);
            // The second point fills the open end of the first edge. Each later point starts a new
            // edge from the previous end vertex, so three points give one segment with two edges.
            if (edges[^1].NextVertex is null) edges[^1].NextVertex = cVertex3;
            else {
                var edge = CVertex.ToVertexEdge(edges[^1].NextVertex, cVertex3);
                edges.Add(edge);
            }
        }

        var segment2 = new CSegment();
        segment2.Edges.AddRange(edges);
        result.Segments.Add(segment2);
        // Only the first and last vertices are flagged; interior points keep the default flag.
        result.Segments[^1].Edges[^1].NextVertex.IsFirst = true;
        result.Create();

        return result;
    }

    /// <summary> 指定した曲線で描画されるパスを得る </summary>
    /// <param name="points"> 曲線点 </param>
    /// <param name="isClose"> 閉曲線かどうか </param>
    /// <returns></returns>
    public static CPath CreatePolyline(Vector2d[] points, bool isClose = false) {
        // At least two points are required. Every further point becomes its own single-edge
        // segment, so four points give three segments.
        var cPath = CreateLine(points[0], points[1]);
        CVertex cVertex = cPath.Segments[0].Edges[0].PrevVertex;
        CVertex cVertex2 = cPath.Segments[^1].Edges[^1].NextVertex;
        for (var i = 2; i < points.Length; i++) {
            CVertex cVertex3 = new(points[i]) { IsFirst = true };
            CVertex item = cVertex3;
            var cSegment = new CSegment(CVertex.ToVertexEdge(cVertex2, item));
            cPath.Segments.Add(cSegment);

            cVertex2 = item;
        }

        if (isClose) {
            // Closing adds one more segment from the last vertex back to the very first vertex
            // object, so the two ends share a vertex.
            var cSegment2 = new CSegment(CVertex.ToVertexEdge(cVertex2, cVertex));
            cPath.Segments.Add(cSegment2);
        }

        cPath.Create();
        // After closing, a path reporting IsDisassembly is replaced by a clone made through the
        // overload that takes the first vertex's position.
        if (cPath.IsClosed && cPath.IsDisassembly && cVertex is not null) cPath = cPath.Clone(cVertex.ToP(), false);

        return cPath;
    }

    /// <summary> 指定した多角形形状パスを得る </summary>
    /// <param name="points"> 曲線点 </param>
    public static CPath CreatePolygon(Vector2d[] points) => Create(Vertex.FromPoints(points, true));

    /// <summary> 指定した長方形形状パスを得る </summary>
    /// <param name="p"> 中心線位置 </param>
    public static CPath CreateRectangle(Vector2d p) => CreateRectangle(p, p);

    /// <summary> 指定した長方形形状パスを得る </summary>
    /// <param name="p0"> 左下位置 </param>
    /// <param name="p1"> 右上位置 </param>
    public static CPath CreateRectangle(Vector2d p0, Vector2d p1) {
        // With p0 lower-left and p1 upper-right, the corners run counterclockwise starting from
        // p0.
        Vector2d[] points = new Vector2d[4] {
            new(p0.X, p0.Y),
            new(p1.X, p0.Y),
            new(p1.X, p1.Y),
            new(p0.X, p1.Y),
        };

        return CreatePolygon(points);
    }

    /// <summary> 指定したパスを更新する </summary>
    /// <param name="p"> 終了頂点位置 </param>
    /// <param name="path"> 変更対象パス </param>
    /// <param name="lastSegment"> コントロールセグメント </param>
    /// <param name="isControl"> コントロールセグメントかどうか </param>
    /// <param name="isUpdate"> 更新するかどうか </param>
    public static void CreatePath(Vector2d p, ref CPath path, ref CSegment lastSegment, bool isControl = false, bool isUpdate = true) {
        // A null path starts as a point path, and lastSegment points at its segment whatever
        // isControl is. isUpdate is also ignored on this branch because CreatePoint already calls
        // Create.
        if (path is null) {
            path = CreatePoint(p);
            lastSegment = path.Segments[^1];
        } else {
            var cVertex = path.Segments[^1].Edges[^1].NextVertex;
            var cVertex2 = new CVertex(p);
            // An open trailing edge is filled first. Otherwise a new edge from the last end vertex
            // is added, to lastSegment when one is held or else as a new segment.
            if (cVertex is null) path.Segments[^1].Edges[^1].NextVertex = cVertex2;
            else {
                var cEdge = CVertex.ToVertexEdge(cVertex, cVertex2);
                if (lastSegment is null) path.Segments.Add(new(cEdge));
                else lastSegment.Edges.Add(cEdge);
            }

            // Keeping the last segment when isControl is true makes the next call extend that same
            // segment; passing null makes the next point start a new segment.
            if (isControl) lastSegment = path.Segments[^1];
            else lastSegment = null;

            // With isUpdate false, Create is deferred, and the caller must run it before the path
            // is used.
            if (isUpdate) path?.Create();
        }
    }

    /// <summary> 指定した頂点集合で描画されるパスを得る </summary>
    /// <param name="v"> 頂点集合 </param>
    /// <param name="isClose"> 閉曲線かどうか </param>
    /// <returns></returns>
    public static CPath CreatePath(List<CVertex> v, bool isClose) {
        // Null or empty input gives null, while a single vertex gives a point path.
        if (v is null || v.Count == 0) return null;
        if (v.Count == 1) return CreatePoint(v[0].ToP());

        var result = new CPath();
        CVertex vertex = v[0].GetCloneDX(false);

        for (var i = 1; i < v.Count; i++) {
            var cSegment = new CSegment();
            var isLast = false;
            // A run of IsFirst vertices keeps adding edges to the current segment, and the next
            // vertex without the flag adds the final edge and ends it. For example, [A,
            // B(IsFirst), C] gives one segment with edges A-B and B-C. The flag on v[0] is never
            // read.
            while (v[i].IsFirst) {
                CVertex item = v[i++].GetCloneDX(false);
                var cEdge = CVertex.ToVertexEdge(vertex, item);
                cSegment.Edges.Add(cEdge);
                vertex = item;
                // When the run reaches the list end, the open segment is stored here, because the
                // code after the loop would otherwise index past the end.
                if (i != v.Count) continue;
                result.Segments.Add(cSegment);
                isLast = true;
                break;
            }

            if (isLast) break;

            var vertex2 = v[i].GetCloneDX(false);
            var cEdge2 = CVertex.ToVertexEdge(vertex, vertex2);
            cSegment.Edges.Add(cEdge2);
            vertex = vertex2;
            result.Segments.Add(cSegment);
        }

        // Closing is requested only when isClose is set, and the last vertex's flag is passed
        // through to ChangeClosed.
        if (isClose) result.ChangeClosed(v[v.Count - 1].IsFirst);
        result.Create();
        return result;
    }

    /// <summary> 指定したフラグを使用した頂点集合で描画されるパスを得る </summary>
    /// <param name="v"> 頂点集合 </param>
    /// <param name="isControls"> フラグ </param>
    /// <param name="isClose"> 閉曲線かどうか </param>
    /// <returns></returns>
    public static CPath CreatePath(List<CVertex> v, List<bool> isControls, bool isClose) {
        if (v is null || v.Count == 0) return null;
        if (v.Count == 1) return CreatePoint(v[0].ToP());
        // The flag list must match the vertex count one to one. That check comes after the
        // single-vertex case, so one vertex yields a point path even with a bad flag list.
        if (isControls is null || isControls.Count != v.Count) return null;

        var result = new CPath();
        CVertex vertex = v[0].GetCloneDX(false);

        for (var i = 1; i < v.Count; i++) {
            var cSegment = new CSegment();
            var isLast = false;
            // This works like the IsFirst overload, but the flags come from isControls and the
            // input vertices' own flags are not read. isControls[0] is never consulted.
            while (isControls[i]) {
                CVertex item = v[i++];
                var item2 = item.GetCloneDX(false);
                var cEdge = CVertex.ToVertexEdge(vertex, item2);
                cSegment.Edges.Add(cEdge);
                vertex = item2;
                if (i != v.Count) continue;
                result.Segments.Add(cSegment);
                isLast = true;
                break;
            }

            if (isLast) break;

            var vertex2 = v[i].GetCloneDX(false);
            var cEdge2 = CVertex.ToVertexEdge(vertex, vertex2);
            cSegment.Edges.Add(cEdge2);
            vertex = vertex2;
            result.Segments.Add(cSegment);
        }

        // The closing flag is the last entry of isControls rather than a vertex flag.
        if (isClose) result.ChangeClosed(isControls[isControls.Count - 1]);
        result.Create();
        return result;
    }
    #endregion
}
