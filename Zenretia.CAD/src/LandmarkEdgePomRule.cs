/*
 * Applies a POM change in either direction. It walks counter-clockwise from the item's last edge
 * toward the A and D landmark vertices. For a horizontal change it then walks from the first edge,
 * starting at the B landmark vertices and stopping at VX, or at C when VX is empty. Both walks
 * append to one anchor list, which is applied once at the end. A missing outline, edge or landmark
 * set, or a failed walk, returns false before Apply.
 */
using Zenretia.CAD.Models;
using Zenretia.Numerics;

/// <summary>
/// ランドマークまでの頂点移動（水平方向は両側へ分配）
/// </summary>
internal sealed class LandmarkEdgePomRule: PomApplyHandler
{
    /// <summary>
    /// POMの適用判定
    /// </summary>
    /// <param name="direction">指定方向</param>
    /// <returns>true(適用する)/false(適用しない)</returns>
    public bool CanApply(POMApplyDirection direction) => true;

    /// <summary>
    /// 選択辺からランドマークまで頂点移動
    /// </summary>
    /// <param name="piece">ピース</param>
    /// <param name="pomItem">POM項目</param>
    /// <param name="direction">方向</param>
    /// <param name="deltaValue">差分値</param>
    /// <returns>true(処理成功)/false(処理失敗)</returns>
    public bool TryApply(
        CPiece piece,
        CPOMItem pomItem,
        POMApplyDirection direction,
        double deltaValue)
    {
        // 対象がPathでない or edge が空なら終了
        if (piece.OutlinePath is not CPath path || pomItem.Edges.Count == 0)
            return false;

        // A・Dランドマーク取得
        var landmarks = piece.GetLandmark().LandmarkToVertices;
        var vertices = landmarks.GetLandmarkVertices(LandmarkPoint.A, LandmarkPoint.D);
        if (vertices == null)
            return false;

        // Both walks share this list so Apply moves both sides in one pass; only a Horizontal
        // delta is scaled by IntConstants.DoubleConstant(6).
        var anchors = new List<(CVertex, Vector2d, Vector2d)>();

        // 水平方向は移動量を分配
        var delta = direction == POMApplyDirection.Horizontal
            ? deltaValue * IntConstants.DoubleConstant(6)
            : deltaValue;

        // 末尾の辺から辿る
        if (!ApplyPOMHelper.TryWalkCounterClockwise(path, pomItem.Edges[^0x01], vertices, v => vertices.Contains(v), delta, anchors))
            return false;

        if (direction == POMApplyDirection.Horizontal)
        {
            // 反対側のランドマーク取得
            var starts = landmarks.GetValueOrDefault(LandmarkPoint.B, []);
            var stops = landmarks.GetValueOrDefault(LandmarkPoint.VX, []);
            if (stops.Count == 0)
                stops = landmarks.GetValueOrDefault(LandmarkPoint.C, []);

            // B and the stop set must both be non-empty, or the second walk would have no start or
            // stop vertices.
            if (starts.Count == 0 || stops.Count == 0)
                return false;

            // 先頭の辺から辿る
            if (!ApplyPOMHelper.TryWalkCounterClockwise(path, pomItem.Edges[0x00], starts, stops.Contains, deltaValue * IntConstants.DoubleConstant(6), anchors))
                return false;
        }

        // ピースの適用
        ApplyPOMHelper.Apply(piece, path, anchors);

        return true;
    }
}
