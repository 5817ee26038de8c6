/*
 * Applies a vertical POM change from the item's last edge ([^1]), walking counter-clockwise toward
 * the VX landmark vertices, or the C landmark vertices when VX has none. The walk fills the anchor
 * list, and Apply writes the moves to the piece only after every check and the walk succeed.
 */
using Zenretia.CAD.Models;
using Zenretia.Numerics;

/// <summary>
/// ランドマーク（無ければ代替ランドマーク）までの頂点移動
/// </summary>
internal sealed class FallbackLandmarkPomRule: PomApplyHandler
{
    /// <summary>
    /// POMの適用判定
    /// </summary>
    /// <param name="direction">指定方向</param>
    /// <returns>true(適用する)/false(適用しない)</returns>
    public bool CanApply(POMApplyDirection direction) =>
        direction == POMApplyDirection.Vertical;

    /// <summary>
    /// 末尾の辺からランドマークまで頂点移動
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

        // ランドマーク取得（無ければ代替）
        var landmarks = piece.GetLandmark().LandmarkToVertices;
        // The empty default means a missing VX key and an empty VX entry both fall through to C;
        // if C is empty too, the walk receives an empty list.
        var vertices = landmarks.GetValueOrDefault(LandmarkPoint.VX, []);
        if (vertices.Count == 0)
            vertices = landmarks.GetValueOrDefault(LandmarkPoint.C, []);

        // This walk overload is called without a stop predicate, unlike the other rules.
        var anchors = new List<(CVertex, Vector2d, Vector2d)>();

        // 末尾の辺から辿る
        if (!ApplyPOMHelper.TryWalkCounterClockwise(path, pomItem.Edges[^0x01], vertices, deltaValue, anchors))
            return false;

        // ピースの適用
        ApplyPOMHelper.Apply(piece, path, anchors);

        return true;
    }
}
