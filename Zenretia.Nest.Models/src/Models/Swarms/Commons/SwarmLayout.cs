namespace Zenretia.Nest.Models.Swarms.Commons;

/// <summary>
/// レイアウトを格納するクラスです。
/// </summary>
public class SwarmLayout
{
    /// <summary>
    /// 容器を識別する ID を取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("container_id")]
    public long ContainerId { get; set; }

    /// <summary>
    /// レイアウトの密度を取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("density")]
    public double Density { get; set; }

    /// <summary>
    /// 配置品を取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("placed_items")]
    public System.Collections.Generic.List<SwarmPlacedItem> PlacedItems { get; set; } = [];
}
