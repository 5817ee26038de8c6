/*
 * Intersection, projection and along-the-path distance queries for a CSegment, mostly computed by
 * asking the segment's edges and merging what they return. Intersection lookups fan out over edges
 * and then over objects. A point is kept only if it is not within 0.1 of one already kept, so
 * results follow edge and input order and the out lists of paired objects stay index-aligned with
 * the points. A ray probe and an end-extension search build on the intersection overloads: the
 * probe lengthens step by step until it hits, and the extension search tests the two segments as
 * they are and then on extended clones. Distance and position queries convert between a point near
 * the segment and a length from its start or end by walking edge lengths in order, and the
 * nearest-point checks apply a distance tolerance after an unlimited-reach search.
 */
using Zenretia.Geometrics;
using Zenretia.Numerics;
namespace Zenretia.CAD.Models
{
    /// <summary>
    /// 構造線を表現するセグメント オブジェクト
    /// </summary>
    public partial class CSegment
    {
        /// <summary>
        /// 自対象形状やエッジ形状との交点リストを取得する
        /// </summary>
        /// <param name="objects">検査対象の他オブジェクト</param>
        /// <param name="targetObjects">他オブジェクトの交点セグメント</param>
        /// <param name="toolObjects">選択オブジェクトの交点セグメント</param>
        /// <param name="isInside">IsStroke有効で、isInside==true(default)の場合に、IsFilledで有効範囲を内側にする</param>
        /// <returns>交点座標リスト</returns>
        public List<Vector2d> GetIntersection(List<CObject> objects, out List<CObject> targetObjects, out List<CObject> toolObjects,bool isInside=true)
        {
            // The three lists grow together, so result[i], targetObjects[i] and toolObjects[i]
            // always describe the same hit.
            List<Vector2d> result=[];
            targetObjects = [];
            toolObjects = [];

            // 選択オブジェクトと交点を取る
            foreach (CObject target in objects)
            {
                // 交点取得
                List<CObject> tarObjs;
                List<CObject> toolObjs;
                // Per-object hits already merged over all edges of this segment; tarObjs and
                // toolObjs are indexed like resultPoints, which the loop below relies on.
                List<Vector2d> resultPoints=GetIntersection(target,out tarObjs,out toolObjs,isInside);

                // 重複しない交点を抽出して結果に記録する
                for (int i = 0; i < resultPoints.Count; i++)
                {
                    // A point within 0.1 of any point already kept, from this or an earlier
                    // object, is dropped together with its paired objects, so the earlier object
                    // wins; e.g. hits (0,0) from the first object and (0.05,0) from the second
                    // leave only (0,0).
                    if (!resultPoints[i].NearBy(result, 0.1))
                    {
                        result.Add(resultPoints[i]);
                        targetObjects.Add(tarObjs[i]);
                        toolObjects.Add(toolObjs[i]);
                    }
                }
            }
            
            // Empty when objects is empty or nothing intersects; the out lists are then empty as
            // well, not null.
            return result;
        }

        /// <summary>
        /// 自対象形状やエッジ形状との交点リストを取得する
        /// </summary>
        /// <param name="obj">検査対象の他オブジェクト</param>
        /// <param name="targetObjects">他オブジェクトの交点セグメント</param>
        /// <param name="toolObjects">選択オブジェクトの交点セグメント</param>
        /// <param name="isInside">IsStroke有効で、isInside==true(default)の場合に、IsFilledで有効範囲を内側にする</param>
        /// <returns>交点座標リスト</returns>
        public List<Vector2d> GetIntersection(CObject obj,out List<CObject> targetObjects,out List<CObject> toolObjects,bool isInside=true)
        {
            // Same merge as the list overload one level down: each edge is tested against obj and
            // near-duplicates across edges are removed, such as one point reported by two edges
            // that meet there.
            List<Vector2d> result = [];
            targetObjects = [];
            toolObjects = [];

            // エッジを取る
            foreach (var edge in this.Edges)
            {
                // エッジとの交点検査
                List<CObject> tarObjs;
                List<CObject> toolObjs;
                var resPoints=edge.GetIntersection(obj,out tarObjs,out toolObjs,isInside);

                // 重複ない交点を記録する
                for (int i = 0; i < resPoints.Count; i++)
                {
                    if (!resPoints[i].NearBy(result, 0.1))
                    {
                        result.Add(resPoints[i]);
                        targetObjects.Add(tarObjs[i]);
                        toolObjects.Add(toolObjs[i]);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 指定した線分との交点を取得するᵔᴥᵔ
        /// </summary>
        /// <param name="start">指定線分の始点座標</param>
        /// <param name="end">指定線分の終点座標</param>
        /// <param name="position">線分点列から始点座標を検出する場合に指定</param>
        /// <param name="isInside">IsStroke有効で、isInside==true(default)の場合に、IsFilledで有効範囲を内側にする</param>
        /// <returns>線分上の(交点があれば)交点座標</returns>
        public Vector2d? GetIntersection(Vector2d start, Vector2d end, Vector2d position, bool isInside = true)
        {
            // Candidates from every edge, already merged within 0.1.
            List<Vector2d> intersection = this.GetIntersection(start, end,isInside);
            List<Vector2d> removeNear = [];

            // isInside=falseの場合、セグメント上にない交点は除去しておく
            if (!isInside)
                foreach (var i in intersection)
                {
                    // With the default tolerance, a point is kept only if it lies closer than
                    // IndexConstants.DoubleConstant(25) to this segment's nearest point; when
                    // isInside is true every candidate is kept.
                    if (!this.GetNearest(i)) continue;
                    removeNear.Add(i);
                }
            else
                removeNear.AddRange(intersection);
            
            Vector2d? result = null;

            // 交点候補から最も近い座標を返す
            double minLength = double.MaxValue;
            // Linear scan for the candidate closest to position; a tie keeps the earlier one, and
            // with no candidates the result stays null.
            foreach (var point in removeNear)
            {
                var length = position.Distance(point);
                if (length < minLength)
                {
                    minLength = length;
                    result = point;
                }
            }

            return result;
        }

        /// <summary>
        /// 指定した線分との交点を取得するᵔᴥᵔ
        /// </summary>
        /// <param name="start">指定線分の始点座標</param>
        /// <param name="end">指定線分の終点座標</param>
        /// <param name="isInside">IsStroke有効で、isInside==true(default)の場合に、IsFilledで有効範囲を内側にする</param>
        /// <returns>点列ではなく交点座標</returns>
        public List<Vector2d> GetIntersection(Vector2d start, Vector2d end, bool isInside = true)
        {
            // Edges are visited in order and a point is added unless it lies within 0.1 of an
            // earlier one, so the list follows edge order with first occurrences kept.
            List<Vector2d> result = [];
            foreach (var edge in this.Edges)
            {
                foreach (var point in edge.GetIntersection(start, end, isInside))
                {
                    if (!point.NearBy(result, 0.1)) result.Add(point);
                }
            }
            return result;
        }

        /// <summary>
        /// 指定した円との交点を取得するᵔᴥᵔ
        /// </summary>
        /// <param name="center">指定円の中心座標</param>
        /// <param name="radius">指定円の半径</param>
        /// <param name="isInside">IsStroke有効で、isInside==true(default)の場合に、IsFilledで有効範囲を内側にする</param>
        /// <returns>点列ではなく交点座標</returns>
        public List<Vector2d> GetIntersection(Vector2d center,double radius, bool isInside = true)
        {
            // Same edge-by-edge merge as the line overload, with each edge intersecting the circle
            // instead.
            List<Vector2d> result = [];
            foreach (var edge in this.Edges)
            {
                foreach (var point in edge.GetIntersection(center,radius, isInside))
                {
                    if (!point.NearBy(result, 0.1)) result.Add(point);
                }
            }
            return result;
        }

        /// <summary>
        /// 指定した法線上の線分とセグメントの交点を検査する
        /// </summary>
        /// <param name="start">指定する法線の始点座標</param>
        /// <param name="normal">指定する法線の法線ベクトル</param>
        /// <param name="interval">検査間隔</param>
        /// <param name="fullLength">最大検査間隔（デフォルト：線分の長さ）</param>
        /// <returns>始点から最短なる交点座標</returns>
        public Vector2d? GetIterateIntersection(Vector2d start, Vector2d normal,double interval=5.0,double? fullLength=null)
        {
            // Probes run along start + normal * t with a growing t; each probe spans from start
            // itself, since previewPoint is never moved.
            Vector2d previewPoint, point;
            Vector2d? result;

            // 長さを設定
            var full = fullLength.GetValueOrDefault();
            // A null fullLength lets the search reach as far as this segment's own length.
            if (fullLength == null || !fullLength.HasValue)
            {
                full = this.GetLength();
                fullLength = full;
            }

            // 法線は正規化
            normal = normal.Unit();

            // プレビュー座標と検査座標
            previewPoint = start;
            // The first probe covers t from 0 to interval; among its hits the one closest to the
            // probe's far end is returned, because point is also passed as the reference position.
            point = start + normal * interval;

            // 点検査
            result = this.GetIntersection(previewPoint, point,point);
            if (result != null) return result;

            // t grows by 1.0 per pass until it reaches full, so the last probe is the first t not
            // below full; e.g. interval 5 and full 8 test 5, 6, 7 and 8. If interval is already at
            // least full, only the first probe runs.
            while (interval < full)
            {
                // 間隔設定
                interval += 1.0;

                // 検査座標
                point = start + normal * interval;

                // 点検査
                result = this.GetIntersection(previewPoint, point, point);
                // Each longer probe covers the shorter range too, so the first probe with any hit
                // ends the search.
                if (result != null) return result;
            }

            return null;
        }

        /// <summary>
        /// 次候補線分に対する終端のエンド延長交点座標を取得する
        /// </summary>
        /// <param name="nextSegment">次候補構造線分</param>
        /// <param name="extendLength">エンド延長実施時の最大延長値mm</param>
        /// <returns>エンド延長交点が発生する場合は、座標、発生しない場合はnull</returns>
        public Vector2d? GetExtendIntersection(CSegment nextSegment,double extendLength=1000.0)
        {
            // The first edge's start vertex and the last edge's end vertex are the outer ends of
            // each segment; ElementAt(0) and Last() throw on an empty sequence, so both segments
            // need at least one edge.
            CVertex? thisStartVertex = this.Edges.ElementAt(0).StartVertex;
            CVertex? thisEndVertex = this.Edges.Last().EndVertex;
            CVertex? nextStartVertex = nextSegment.Edges.ElementAt(0).StartVertex;
            CVertex? nextEndVertex = nextSegment.Edges.Last().EndVertex;

            // 頂点未検出条件
            if (!(thisStartVertex != null && thisEndVertex != null
                && nextStartVertex != null && nextEndVertex != null))
                return null;

            // 既に接続している場合
            if (thisEndVertex.Position.NearBy(nextStartVertex.Position, IndexConstants.DoubleConstant(25)))
                return thisEndVertex.Position;

            // Both facing ends are passed as reference points to both intersection tries below.
            List<Vector2d> checkPoints = [thisEndVertex.Position, nextStartVertex.Position];

            // １回目は延長なしで交点を検査する
            Vector2d? result = this.GetIntersection(nextSegment, checkPoints, true);
            // A hit between the segments as they stand takes precedence over any extended result.
            if (result.HasValue) return result;

            // ２回目は両線分を両端で延長して交点を検査する
            var thisExtend = this.Clone(false, null).Extend(this.Length + extendLength, true);
            // A null from any Extend call ends the search with null.
            if (thisExtend == null) return null;
            // The length is read from the once-extended clone, so the second call asks for
            // extendLength on top of the first; e.g. 500 mm with the default 1000 requests 1500
            // and then 2500.
            thisExtend = thisExtend.Extend(thisExtend.Length + extendLength, false);
            if (thisExtend == null) return null;

            // nextSegment gets the same two Extend calls on its Clone result.
            var nextExtend = nextSegment.Clone(false, null).Extend(nextSegment.Length + extendLength, true);
            if (nextExtend == null) return null;
            nextExtend = nextExtend.Extend(nextExtend.Length + extendLength, false);
            if (nextExtend == null) return null;

            // Same reference points as the first try, now on the lengthened clones; null here
            // means no intersection even after extension.
            result = thisExtend.GetIntersection(nextExtend, checkPoints, true);

            return result;
        }

        /// <summary>
        /// 始点または終点の欄追線距離取得
        /// </summary>
        /// <param name="position">欄材の追撃位置</param>
        /// <param name="isStart">始点からの追撃距離か</param>
        /// <param name="maxDistance">追撃してよい距離</param>
        /// <returns>追線距離(取れない場合は全長を返す)</returns>
        public double GetLength(Vector2d position, bool isStart = true,double maxDistance = 30.0)
        {
            Vector2d? lengthPoint, tangent, normal;
            double? curvature;
            CEdge? lengthEdge;
            // Every out value is discarded and only the length is returned, which is the full
            // length when no point within maxDistance is found.
            return this.GetLength(position, maxDistance, out lengthPoint, out tangent, out normal, out curvature, out lengthEdge,isStart);
        }

        /// <summary>
        /// 始点または終点からの追線距離
        /// </summary>
        /// <param name="position">欄材の追撃位置</param>
        /// <param name="lengthPoint">欄材の追撃位置から最寄りの追撃点</param>
        /// <param name="tangent">欄材の追撃位置から最寄りの接線ベクトル</param>
        /// <param name="normal">欄材の追撃位置から最寄りの法線ベクトル</param>
        /// <param name="curvature">欄材の追撃位置から最寄りの曲率</param>
        /// <param name="lengthEdge">最寄りの欄材のエッジ</param>
        /// <param name="maxDistance">追撃してよい距離</param>
        /// <param name="isStart">始点からの追線距離か</param>
        /// <returns>追線距離</returns>
        public double GetLength(
            Vector2d position, double maxDistance, out Vector2d? lengthPoint, out Vector2d? tangent, out Vector2d? normal, out double? curvature,out CEdge? lengthEdge,bool isStart = true)
        {

            double projectLen = 0.0;
            double edgeProjectLen;
            bool isProjected = false;
            double fullLength = this.GetLength();
            // resLength is returned as the full length when GetNearest finds nothing within
            // maxDistance; otherwise projectLen, the length from the start to the projection, is
            // used directly or subtracted from the full length, e.g. full 1000 and projectLen 300
            // give 300 from the start and 700 from the end.
            double resLength = fullLength;
            
            // 最寄り座標を見つける
            if (this.GetNearest(position, maxDistance, out lengthPoint, out tangent, out normal, out curvature,
                out isProjected, out projectLen, out lengthEdge
                ))
            {
                // 始点からか
                if (isStart) resLength = projectLen; else resLength = fullLength - projectLen;

                // 線分の終点座標を先頭のエッジの始点座標で検出
                if (this.IsVirtualClosed)
                {
                    // 先頭のエッジの始点座標
                    Vector2d startPosition = this.Edges.ElementAt(0).Start!.Value;

                    // 投影点が始点座標に近いか
                    if (position.NearBy(startPosition, 0.1))
                    {
                        // When position lies within 0.1 of the first edge's start on a virtually
                        // closed segment, the whole-segment projection is replaced: the outs are
                        // recomputed on the first edge when measuring from the start and on the
                        // last edge otherwise.
                        if (isStart)
                        {
                            // 先頭のエッジのカーソル位置から最寄りを検査
                            this.Edges.ElementAt(0).GetNearest(
                                position, maxDistance,
                                out lengthPoint, out tangent, out normal, out curvature,
                                out isProjected, out edgeProjectLen
                                );

                            // The length from the chosen end is reported as 0, and lengthEdge
                            // follows the re-queried edge.
                            resLength = 0.0;
                            lengthEdge = this.Edges.ElementAt(0);
                        }
                        else
                        {
                            // 末尾のエッジのカーソル位置から最寄りを検査
                            this.Edges.Last().GetNearest(
                                position, maxDistance,
                                out lengthPoint, out tangent, out normal, out curvature,
                                out isProjected, out edgeProjectLen
                                );

                            resLength = 0.0;
                            lengthEdge = this.Edges.Last();
                        }
                    }
                }
            }
            
            // The outs filled by GetNearest are passed back even when the returned value is the
            // full length.
            return resLength;
        }
        
        /// <summary>
        /// 指定距離の座標検査
        /// </summary>
        /// <param name="length">指定距離mm</param>
        /// <param name="isStart">欄材の始点から検査実施か</param>
        /// <returns>最寄り座標検査</returns>
        public Vector2d? GetPosition(double length,bool isStart=true)
        {
            Vector2d? position, normal;
            double? curvature;
            CEdge? positionEdge;
            // Only the point is kept; the tangent lands in the local named position and is
            // discarded with the normal, curvature and edge.
            return GetPosition(length, out position, out normal, out curvature, out positionEdge, isStart);
        }

        /// <summary>
        /// 指定距離の座標検査
        /// </summary>
        /// <param name="length">指定距離mm</param>
        /// <param name="normal">法線ベクトル</param>
        /// <param name="isStart">欄材の始点から検査実施か</param>
        /// <returns>最寄り座標検査</returns>
        public Vector2d? GetPosition(double length, out Vector2d? normal, bool isStart = true)
        {
            Vector2d? tangent;
            double? curvature;
            CEdge? positionEdge;
            // Same lookup, exposing only the normal.
            return GetPosition(length, out tangent, out normal, out curvature, out positionEdge,isStart);
        }

        /// <summary>
        /// 指定距離の座標検査
        /// </summary>
        /// <param name="length">指定距離mm</param>
        /// <param name="tangent">接線ベクトル</param>
        /// <param name="normal">法線ベクトル</param>
        /// <param name="curvature">曲率</param>
        /// <param name="positionEdge">検出の欄材の始点から指定距離を持つ欄材のエッジ</param>
        /// <param name="isStart">欄材の始点から検査実施か</param>
        /// <returns>最寄り座標検査</returns>
        public Vector2d? GetPosition(double length, out Vector2d? tangent, out Vector2d? normal, out double? curvature,out CEdge? positionEdge, bool isStart = true)
        {
            Vector2d? result;
            // A closed or single-edge segment is handed to its first edge whole with isStart
            // passed through, so no edge walk happens and any further edges of a closed segment
            // are not consulted.
            if (this.IsClosed|| this.Edges.Count==1)
            {
                // 線分の座標検査の場合は、始点から検査もへったくれもない
                result = this.Edges.ElementAt(0).GetPosition(length, out tangent, out normal, out curvature, isStart);
                positionEdge = this.Edges.ElementAt(0);
            }
            else
            {
                // Defaults for when no edge is chosen; an open segment with an empty Edges
                // therefore yields null.
                result = null;
                positionEdge = null;
                tangent = null;
                normal = null;
                curvature = null;

                // 始点終点リングではなく、エッジが複数あったら
                if (isStart)
                {
                    // Forward walk: length is reduced by each edge shorter than the remainder
                    // until an edge at least as long is found, and that edge gets the remainder;
                    // e.g. edges 100, 200, 300 and length 250 skip the first, leaving 150, and
                    // pick the second.
                    for (int i = 0; i < this.Edges.Count; i++)
                    {
                        // 0=>nの方向へ検査
                        double edgeLen = this.Edges.ElementAt(i).GetLength();
                        // The comparison is strict, so a length equal to an edge's length stays on
                        // that edge.
                        if (edgeLen < length)
                        {
                            // 終点付近で途切れた場合
                            if (i == this.Edges.Count - 1)
                            {
                                // Past the last edge the walk stops there with the leftover
                                // length, which can exceed that edge's length; e.g. 700 on edges
                                // of 100, 200 and 300 reaches the last edge with 400 left.
                                positionEdge = this.Edges.ElementAt(i);
                                break;
                            }

                            length -= edgeLen;
                            continue;
                        }

                        positionEdge = this.Edges.ElementAt(i);
                        break;
                    }
                }
                else
                {
                    // n=>0の方向で検査
                    for (int i = this.Edges.Count - 1; i >= 0; i--)
                    {
                        // The backward walk mirrors the forward one from the last edge toward the
                        // first, and the chosen edge is then queried with isStart false.
                        double edgeLen = this.Edges.ElementAt(i).GetLength();
                        if (edgeLen < length)
                        {
                            // 先頭付近で途切れた場合
                            if (i <= 0)
                            {
                                // Running past the first edge keeps it, with whatever length is
                                // left over.
                                positionEdge = this.Edges.ElementAt(i);
                                break;
                            }

                            length -= edgeLen;
                            continue;
                        }

                        positionEdge = this.Edges.ElementAt(i);
                        break;
                    }
                }

                // エッジ検出かとための処理
                if (positionEdge != null) result = positionEdge.GetPosition(length, out tangent, out normal, out curvature, isStart);
            }


            // Null when no edge was chosen or the chosen edge returns no point.
            return result;
        }

        /// <summary>
        /// 最寄り座標が存在する線分を取得する
        /// </summary>
        /// <param name="segments">検査対象線分リスト</param>
        /// <param name="position">検査対象座標</param>
        /// <returns>最寄り線分</returns>
        public CSegment GetNearest(List<CSegment> segments,Vector2d position)
        {
            Vector2d? logPoint, tan, normVec;
            double? curvature;
            bool isPro;
            double pLen;
            CEdge? edge;
            // Stays null when segments is empty or no segment reports a nearest point.
            CSegment result = null!;

            var minLen = double.MaxValue;
            foreach (CSegment seg in segments)
            {
                // Each segment is searched with double.MaxValue as reach and ranked by the
                // distance to its nearest point. Ties keep the earlier segment. This instance's
                // own edges are never read.
                if (seg.GetNearest(position, double.MaxValue, out logPoint, out tan,out normVec,out curvature,out isPro,out pLen,out edge))
                {
                    if (logPoint != null)
                    {
                        // The distance from position to that segment's nearest point is the
                        // ranking key.
                        var dis = (position - logPoint.Value).Length;
                        if(dis<minLen)
                        {
                            minLen = dis;
                            result = seg;
                        }
                           
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 最寄り座標のみ検出
        /// </summary>
        /// <param name="position">カーソル座標</param>
        /// <param name="tolerance">最寄りと判断する座標からの距離(デフォルトはIndexConstants.DoubleConstant(25))</param>
        /// <returns>最寄りの場合は、true,反対はfalseを返す</returns>
        public bool GetNearest(Vector2d position, double? tolerance = null)
        {
            Vector2d? tangent, normal;
            // Tangent and normal are passed out; the remaining values are discarded inside the
            // overload below.
            return GetNearest(position, out tangent, out normal, tolerance);
        }

        /// <summary>
        /// 最寄り座標検出
        /// </summary>
        /// <param name="position">カーソル座標</param>
        /// <param name="tangent">接線ベクトル</param>
        /// <param name="normal">法線ベクトル</param>
        /// <param name="tolerance">最寄りと判断する座標からの距離(デフォルトはIndexConstants.DoubleConstant(25))</param>
        /// <returns>最寄りの場合は、true,反対はfalseを返す</returns>
        public bool GetNearest(Vector2d position, out Vector2d? tangent, out Vector2d? normal, double? tolerance = null)
        {
            // The search runs with unlimited reach and the tolerance is applied afterwards, so
            // tangent and normal come from the nearest point even when the answer is false.
            bool result;

            Vector2d? projectedPoint;
            double? curvature;
            bool isProjected;
            double projectLen;
            CEdge? lengthEdge;

            // 投影位置検査
            result = this.GetNearest(position, double.MaxValue, out projectedPoint, out tangent, out normal, out curvature,
                out isProjected, out projectLen, out lengthEdge);

            var toler = tolerance.GetValueOrDefault();
            // Only an omitted tolerance falls back to IndexConstants.DoubleConstant(25); an
            // explicit 0 is kept, and the strict test below then rejects every point.
            if (tolerance == null) {
                toler = IndexConstants.DoubleConstant(25);
                tolerance = toler;
            }
            
            if (result)
            {
                // 距離が公差未満の場合のみ有効とする
                if (projectedPoint.HasValue)
                {
                    // A point exactly at toler counts as not nearest; if the search succeeds
                    // without a projected point, result stays true.
                    var distance = (position - projectedPoint.Value).Length;
                    if (distance < toler) result = true; else result = false;
                }
            }

            // False whenever the unlimited search itself fails.
            return result;
        }
    }
}
