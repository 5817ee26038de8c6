using System.Text.Json.Serialization;

/// <summary>
/// pld評価結果
/// </summary>
/// <param name="IsComplete">すべてのパートの配置が完了したか</param>
/// <param name="HasOverlap">配置パート間に重なりがあるか</param>
/// <param name="HasOutOfMarkerPiece">排出パートが存在するか</param>
internal sealed record class PartOverlapState(
    [property: JsonPropertyName("is_complete")]
    bool IsComplete,
    [property: JsonPropertyName("has_overlap")]
    bool HasOverlap,
    [property: JsonPropertyName("has_out_of_marker_piece")]
    bool HasOutOfMarkerPiece);
