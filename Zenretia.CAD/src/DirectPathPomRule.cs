/*
 * Applies a vertical POM change by walking the outline path counter-clockwise from the item's
 * first edge toward the A and D landmark vertices, collecting anchors, then passing them to Apply.
 * Any other direction, a non-CPath outline, an item with no edges, a null landmark lookup or a
 * failed walk returns false without calling Apply.
 */
using Zenretia.CAD.Models;
using Zenretia.Numerics;

/// <summary>
/// 先頭の辺からランドマークまでの頂点移動
/// </summary>
internal sealed class DirectPathPomRule: PomApplyHandler
{
    /// <summary>
    /// POMの適用判定
    /// </summary>
    /// <param name="direction">指定方向</param>
    /// <returns>true(適用する)/false(適用しない)</returns>
    public bool CanApply(POMApplyDirection direction) =>
        direction == POMApplyDirection.Vertical;

    /// <summary>
    /// 先頭の辺からA・Dランドマークまで頂点移動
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
        // 指定方向チェック
        if (direction != POMApplyDirection.Vertical)
            return false;

        // 対象がPathでない or edge が空なら終了
        if (piece.OutlinePath is not CPath path || pomItem.Edges.Count == 0)
            return false;

        // A・Dランドマーク取得
        var vertices = piece.GetLandmark().LandmarkToVertices.GetLandmarkVertices(LandmarkPoint.A, LandmarkPoint.D);
        // A null result ends the rule; otherwise the same collection is both the walk's target
        // and, through Contains, its stop test.
        if (vertices == null)
            return false;

        // Filled by the walk; Apply reads it only after the walk has returned true.
        var anchors = new List<(CVertex, Vector2d, Vector2d)>();

        // 先頭の辺から辿る
        if (!ApplyPOMHelper.TryWalkCounterClockwise(path, pomItem.Edges[0x00], vertices, v => vertices.Contains(v), deltaValue, anchors))
            return false;

        // ピースの適用
        ApplyPOMHelper.Apply(piece, path, anchors);

        return true;
    }
}
