namespace Zenretia.Nest.Models.Swarms.Coordinates;

/// <summary>
/// 外周(1) / 内周(n) を保持する多角形クラスです。
/// </summary>
public sealed class SwarmPolygon
{
    /// <summary>
    /// 外周ポリゴンを取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("outer")]
    public System.Collections.Generic.List<SwarmPoint2D> Outer { get; set; } = [];

    /// <summary>
    /// 内周ポリゴンを取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("inner")]
    public System.Collections.Generic.List<System.Collections.Generic.List<SwarmPoint2D>> Inner { get; set; } = [];
}
