namespace Zenretia.Nest.Models.Swarms.Commons;

/// <summary>
/// 配置品を格納するクラスです。
/// </summary>
public class SwarmPlacedItem
{
    /// <summary>
    /// 製品を識別する ID を取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("item_id")]
    public long ItemId { get; set; }

    /// <summary>
    /// 配置状態を変更するヘルパーを取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("transformation")]
    public SwarmTransformation Transformation { get; set; } = new();
}
