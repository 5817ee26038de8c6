/*
 * Moves, rotates, mirrors, scales and queries CAD objects by checking each object's runtime type
 * and calling that type's own method. The list versions do not transform sections and segments one
 * by one. They collect the vertices and paths those objects share into hash sets, transform each
 * shared item exactly once, and then refresh each affected path. Any other object is handed to the
 * single-object version of the same operation. The position and nearest-point queries are short
 * overloads that fill in defaults and discard outputs, then call fuller overloads that dispatch by
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    // 拡張機能
    /*------------------------------------------------------------------------------
    * 拡張機能
    *-----------------------------------------------------------------------------*/
    public static partial class CExtensions
    {
        // オブジェクトの移動
        public static void Translate(this List<CEntity> entities, Vector2d v)
        {
            // Each entity is translated independently, so an entity that appears twice in the list
            // is moved twice.
            entities.ForEach(i => i.Translate(v));
        }

        // オブジェクトの移動
        public static void Translate(this CObject obj, Vector2d v)
        {
            // Types that match no case are left untouched. CPiece is tested before CEntity, so an
            // object that matches both patterns takes the piece branch.
            switch (obj)
            {
                case CPiece p:
                    p.Translate(v);
                    break;
                case CEntity e:
                    e.Translate(v);
                    break;
                case CSection s:
                    s.Translate(v);
                    break;
                case CSegment sg:
                    sg.Translate(v);
                    break;
            }
        }

        // オブジェクト群の移動と、中心の周りの回転
        public static void Move(this List<CObject> objects, Vector2d v) => objects.ForEach(o => o.Translate(v));

        /// <summary>
        /// The center and angle are passed unchanged to the list Rotate, so this is the same
        /// rotation as Rotate.
        /// </summary>
        public static void Transform(this List<CObject> objects, Vector2d center, double angle) => objects.Rotate(center, angle);

        // オブジェクト群の回転
        public static void Rotate(this List<CObject> objects, Vector2d v, double r)
        {
            // 回転を伝播すると回転が多重に行われるため、伝播済み頂点を記録する
            var vertices = new HashSet<CVertex>();

            // 回転後のパス系統が回転を受けると位置が変わってしまう。
            // 重複を防ぐため、更新した系統を記録する。
            var paths = new HashSet<CPath>();

            // 全オブジェクトをパス系統の回転に変更する
            foreach (var o in objects)
            {
                // Sections and segments are only collected here and are rotated later through
                // their vertices. Any other type is rotated at once. Vertices are kept in a set
                // because two sections can share a vertex: rotating it once per owner by r would
                // leave it turned by 2r.
                switch (o)
                {
                    case CSection s:
                        s.Vertices().ForEach(i =>
                        {
                            if (!vertices.Contains(i))
                                vertices.Add(i);
                        });
                        // A section without a path still adds its vertices, but no geometry
                        // refresh is queued for it.
                        if (s.Path != null)
                        {
                            if (!paths.Contains(s.Path))
                                paths.Add(s.Path);
                        }
                        break;
                    case CSegment g:
                        g.Vertices.ForEach(i =>
                        {
                            if (!vertices.Contains(i))
                                vertices.Add(i);
                        });
                        // Segments are treated like sections, except that their vertices come from
                        // the Vertices member rather than a Vertices() call.
                        if (g.Path != null)
                        {
                            if (!paths.Contains(g.Path))
                                paths.Add(g.Path);
                        }
                        break;
                    default:
                        // Pieces, entities and any other type go through the single-object Rotate.
                        // Types it does not recognise are left unchanged.
                        o.Rotate(v, r);
                        break;
                }
            }

            // 上記で生成した頂点リストの回転を伝播する
            vertices.ForEach(i => i.Rotate(v, r));

            // パスの更新を行う
            paths.ForEach(i => i.UpdateGeometry());
        }

        // オブジェクトの回転
        public static void Rotate(this CObject obj, Vector2d v, double r)
        {
            // The cases are the same as in Translate, with the same priority of CPiece over
            // CEntity.
            switch (obj)
            {
                case CPiece p:
                    p.Rotate(v, r);
                    break;
                case CEntity e:
                    e.Rotate(v, r);
                    break;
                case CSection s:
                    s.Rotate(v, r);
                    break;
                case CSegment sg:
                    sg.Rotate(v, r);
                    break;
            }
        }

        // オブジェクトの鏡像
        public static void Mirror(this List<CObject> objects, Vector2d v0, Vector2d v1)
        {
            // 鏡像を伝播すると鏡像操作が多重に行われるため、伝播済み頂点を記録する
            var vertices = new HashSet<CVertex>();

            // 鏡像後のパス系統が鏡像操作を受けると位置が変わってしまう。
            // 重複を防ぐため、更新した系統を記録する。
            var paths = new HashSet<CPath>();

            // 全オブジェクトをパス系統の鏡像操作に変更する
            foreach (var o in objects)
            {
                // This uses the same collect-then-apply scheme as the list Rotate, so a vertex
                // shared by several sections or segments is reflected once. Reflecting it twice
                // would put it back where it started.
                switch (o)
                {
                    case CSection s:
                        s.Vertices().ForEach(i =>
                        {
                            if (!vertices.Contains(i))
                                vertices.Add(i);
                        });
                        if (s.Path != null)
                        {
                            if (!paths.Contains(s.Path))
                                paths.Add(s.Path);
                        }
                        break;
                    case CSegment g:
                        g.Vertices.ForEach(i =>
                        {
                            if (!vertices.Contains(i))
                                vertices.Add(i);
                        });
                        if (g.Path != null)
                        {
                            if (!paths.Contains(g.Path))
                                paths.Add(g.Path);
                        }
                        break;
                    default:
                        // Pieces, entities and other types are mirrored directly through the
                        // single-object Mirror.
                        o.Mirror(v0, v1);
                        break;
                }
            }

            // 上記で生成した頂点リストの鏡像操作を伝播する
            vertices.ForEach(i => i.Mirror(v0, v1));

            // パスの更新を行う
            foreach (var p in paths)
            {
                // 全バウンディングボックスの更新
                p.UpdateGeometry();

                // 閉じたパスは鏡像操作で向きが反転するため、向きを戻す
                if (p.IsClosed && p.Layer.Type == CLayerType.Inner)
                    p.Reverse();
            }
        }

        // オブジェクトの鏡像
        public static void Mirror(this CObject obj, Vector2d v0, Vector2d v1)
        {
            // The dispatch order matches Translate and Rotate. Unrecognised types are left
            // unchanged.
            switch (obj)
            {
                case CPiece p:
                    p.Mirror(v0, v1);
                    break;
                case CEntity e:
                    e.Mirror(v0, v1);
                    break;
                case CSection s:
                    s.Mirror(v0, v1);
                    break;
                case CSegment sg:
                    sg.Mirror(v0, v1);
                    break;
            }
        }

        // オブジェクトのスケール変更
        public static CObject Scale(this CObject obj, Vector2d scale)
        {
            // The caller must use the returned object, because a conic scaled non-uniformly is
            // replaced by a new path object and the original stays unscaled. All other cases scale
            // in place and return obj itself. CPath is tested first, so a path takes that branch
            // even if it also matches a later pattern.
            switch (obj)
            {
                // パスのスケール変更
                case CPath path:
                    path.Scale(scale);
                    break;

                // セグメントのスケール変更
                case CSegment segment:
                    segment.Scale(scale);
                    break;

                // シンボルのスケール変更
                case CSymbol segment:
                    segment.Scale(scale);
                    break;

                // テキストのスケール変更（サイズの変更）
                case CText text:
                    text.Scale(scale);
                    break;

                // ビットマップのスケール変更（サイズの変更）
                case CBitmap bitmap:
                    bitmap.Scale(scale);
                    break;

                // スケール変更によっては線形オブジェクトに変質する場合がある
                case CConic e:
                    // Only uniform scaling keeps the conic a conic. For example, a scale of (2, 2)
                    // calls e.Scale(2), while (2, 1) turns it into a scaled path.
                    if (scale.X == scale.Y)
                        e.Scale(scale.Y);
                    else
                    {
                        // The converted path is scaled and then returned in place of the conic.
                        // The conic object itself is not modified.
                        var linear = e.ConvertPath();
                        linear.Scale(scale);
                        obj = linear;
                    }
                    break;

                // ピースはコンテンツをスケール変更する
                case CPiece p:
                    // An index loop is used so each entity can be swapped for its replacement in
                    // the same slot, which keeps the entity order. A slot is replaced only when
                    // Scale returned a different CEntity instance, which happens for a
                    // non-uniformly scaled conic.
                    for (var k = 0; k < p.Entities.Count; k++)
                    {
                        if (p.Entities[k].Scale(scale) is CEntity scaled && !ReferenceEquals(scaled, p.Entities[k]))
                            p.Entities[k] = scaled;
                    }
                    break;
            }
            // Objects of types not listed above come back unchanged.
            return obj;
        }

        // オブジェクトの位置同期移動
        public static void SelectedGlobalTranslate(this List<CObject> objects, Vector2d v)
        {
            // 移動を伝播するとパスの移動が多重に行われるため、伝播済みパスを記録する
            var paths = new HashSet<CPath>();

            // 全オブジェクトをパスの移動に変更する
            foreach (var o in objects)
            {
                // Paths, and the paths owning selected sections or segments, are collected into a
                // set. Selecting a path together with several of its sections therefore still
                // moves that path's contents only once by v.
                switch (o)
                {
                    case CPath p:
                        if (!paths.Contains(p))
                            paths.Add(p);
                        break;
                    case CSection s:
                        if (s.Path != null)
                        {
                            if (!paths.Contains(s.Path))
                                paths.Add(s.Path);
                        }
                        break;
                    case CSegment g:
                        if (g.Path != null)
                        {
                            if (!paths.Contains(g.Path))
                                paths.Add(g.Path);
                        }
                        break;
                    default:
                        // Any other object uses the single-object version, which calls
                        // UpdateContents directly for entities.
                        o.SelectedGlobalTranslate(v);
                        break;
                }
            }

            // 上記で生成したリストに含まれる全パスを移動する
            paths.ForEach(i => i.UpdateContents(v));
        }

        // オブジェクトの位置同期移動
        public static void SelectedGlobalTranslate(this CObject obj, Vector2d v)
        {
            // For an entity this calls UpdateContents, the same call the list version makes on
            // paths. The synchronised move is therefore the same operation whether an object
            // arrives alone or inside a list.
            switch (obj)
            {
                case CPiece p:
                    p.SelectedGlobalTranslate(v);
                    break;
                case CEntity e:
                    e.UpdateContents(v);
                    break;
                case CSection s:
                    s.SelectedGlobalTranslate(v);
                    break;
                case CSegment sg:
                    sg.SelectedGlobalTranslate(v);
                    break;
            }
        }

        // オブジェクトの位置非同期移動
        public static void SelectedLocalTranslate(this List<CObject> objects, Vector2d v)
        {
            // 移動を伝播するとパスの移動が多重に行われるため、伝播済みパスを記録する
            var paths = new HashSet<CPath>();

            // 全オブジェクトをパスの移動に変更する
            foreach (var o in objects)
            {
                // This follows the same deduplication as SelectedGlobalTranslate, but each
                // collected path is moved with TranslateVertices instead of UpdateContents.
                switch (o)
                {
                    case CPath p:
                        if (!paths.Contains(p))
                            paths.Add(p);
                        break;
                    case CSection s:
                        if (s.Path != null)
                        {
                            if (!paths.Contains(s.Path))
                                paths.Add(s.Path);
                        }
                        break;
                    case CSegment g:
                        if (g.Path != null)
                        {
                            if (!paths.Contains(g.Path))
                                paths.Add(g.Path);
                        }
                        break;
                    default:
                        o.SelectedLocalTranslate(v);
                        break;
                }
            }

            // 上記で生成したリストに含まれる全パスを移動する
            paths.ForEach(i => i.TranslateVertices(v));
        }

        // オブジェクトの位置非同期移動
        public static void SelectedLocalTranslate(this CObject obj, Vector2d v)
        {
            // Entities use TranslateVertices here, matching what the list version applies to
            // collected paths.
            switch (obj)
            {
                case CPiece p:
                    p.SelectedLocalTranslate(v);
                    break;
                case CEntity e:
                    e.TranslateVertices(v);
                    break;
                case CSection s:
                    s.SelectedLocalTranslate(v);
                    break;
                case CSegment sg:
                    sg.SelectedLocalTranslate(v);
                    break;
            }
        }

        // 始点または終点からの距離で線形オブジェクトの位置を取得する
        public static Vector2d? GetPosition(this CObject obj, double length, out Vector2d? normal, bool isStart = true)
        {
            // Only the point and normal are kept. Tangent, curvature, edge and segment are
            // discarded, and isStart is passed through to choose whether length is measured from
            // the start or the end.
            return obj.GetPosition(length, out Vector2d? _, out normal, out _, out _, out _, isStart);
        }

        // 始点または終点からの距離で線形オブジェクトの位置を取得する
        public static Vector2d? GetPosition(this CObject obj, double length, out Vector2d? positionTangent, out Vector2d? positionNormal, out double? positionCurvature, out CEdge? positionEdge, out CSegment? positionSegment, bool isStart = true)
        {
            // Every output is set to null before dispatch. Branches that fill only some outputs,
            // such as circles and arcs, therefore leave the rest null instead of stale.
            positionTangent = null;
            positionSegment = null;
            positionEdge = null;
            positionCurvature = null;
            positionNormal = null;

            switch (obj)
            {
                // パス
                case CPath path:
                    // Only the path branch can report the segment that holds the position.
                    // Sections and segments leave it null, and edges also leave the edge null.
                    return path.GetPosition(length, out positionTangent, out positionNormal, out positionCurvature, out positionEdge, out positionSegment, isStart);
                // オブジェクト中心線
                case CSection s:
                    return s.GetPosition(length, out positionTangent, out positionNormal, out positionCurvature, out positionEdge, isStart);
                // 継ぎ目線
                case CSegment g:
                    return g.GetPosition(length, out positionTangent, out positionNormal, out positionCurvature, out positionEdge, isStart);
                // 輪郭線
                case CEdge e:
                    return e.GetPosition(length, out positionTangent, out positionNormal, out positionCurvature, isStart);
                // 輪郭線
                case CCircle c:
                    // A circle ignores isStart and reports only a normal. Tangent and curvature
                    // stay null.
                    return c.GetPosition(length, out positionNormal);
                // 輪郭線
                case Arc a:
                    return a.GetPosition(length, out positionNormal, isStart);
                default:
                    // Unsupported types return null with every output null, so callers must check
                    // the return value.
                    return null;
            }
        }

        // 座標に近い線上点と法線を検索する
        public static bool GetNearest(this CObject obj, ref Vector2d position)
        {
            // The search uses no distance limit. Success also requires a non-null point, so a true
            // result with no point still leaves position unchanged and returns false.
            if (obj.GetNearest(position, double.MaxValue, out Vector2d? nearestPoint, out Vector2d? _) && nearestPoint != null)
            {
                // position is overwritten only on success. On failure the caller's value is kept.
                position = nearestPoint.Value;
                return true;
            }
            return false;
        }

        // 座標に近い線上点の接触判定を行う
        public static bool GetNearest(this CObject obj, Vector2d position, double? tolerance = null)
        {
            // This is a hit test against a tolerance that may be null. It returns no point, and
            // any type not listed gives false.
            switch (obj)
            {
                case CPath path:
                    return path.GetNearest(position, tolerance);
                case CSection section:
                    return section.GetNearest(position, tolerance);
                case CSegment segment:
                    return segment.GetNearest(position, tolerance);
                case CEdge edge:
                    return edge.GetNearest(position, tolerance);
                case CCircle circle:
                    return circle.GetNearest(position, tolerance);
                case Arc arc:
                    return arc.GetNearest(position, tolerance);
                default:
                    return false;
            }
        }

        // 座標に近い線上点と法線を検索する
        public static bool GetNearest(this CObject obj, Vector2d position, double maxDistance, out Vector2d? nearestPoint, out Vector2d? nearestNormal)
        {
            // The fuller overload is called with isCenter set to true. Only the point and normal
            // are kept, and every other output is discarded.
            return obj.GetNearest(position, maxDistance, out nearestPoint, out Vector2d? _, out nearestNormal, out _, out _, out _, out _, out _, true);
        }

        // 座標に近い線上点と法線を検索する
        public static bool GetNearest(this CObject obj, Vector2d position, out Vector2d? nearestPoint, out Vector2d? nearestNormal, out bool isStart, bool isCenter = true)
        {
            // This has no distance limit, like the ref overload, and additionally reports isStart
            // from the fuller search. isCenter is passed through, with a default of true.
            return obj.GetNearest(position, double.MaxValue, out nearestPoint, out Vector2d? _, out nearestNormal, out double? _, out isStart, out double _, out CEdge? _, out CSegment? _, isCenter);
        }
    }
}
