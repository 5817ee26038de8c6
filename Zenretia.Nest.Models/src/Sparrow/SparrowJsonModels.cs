#nullable disable
using System.Text.Json.Serialization;


namespace Zenretia.Nest.Sparrow;


/// <summary>
/// Sparrow 布局结果。
/// JSON 顶层形态：{ "strip_width": ..., "layout": { "container_id", "density", "placed_items": [...] }, "density", "run_time_sec" }。
/// </summary>
public class SparrowLayout
{
    /// <summary>
    /// 容器标识符。
    /// </summary>
    [JsonPropertyName("container_id")]
    public long ContainerId { get; set; }
    [JsonPropertyName("density")]
    public double Density { get; set; }
    /// <summary>
    /// 所有被放置的物品记录。
    /// </summary>
    [JsonPropertyName("placed_items")]
    public List<SparrowPlacedItem> PlacedItems { get; set; } = [];
}

public class SparrowPlacedItem
{
    /// <summary>
    /// 物品标识符。
    /// </summary>
    [JsonPropertyName("item_id")]
    public long ItemId { get; set; }
    /// <summary>
    /// 几何要素（实体）的变换信息。
    /// </summary>
    [JsonPropertyName("transformation")]
    public SparrowTransformation Transformation { get; set; } = new();
}

public class SparrowQualityZone
{
    /// <summary>
    /// 质量级别。
    /// </summary>
    [JsonPropertyName("quality")]
    public int Quality { get; set; }
    /// <summary>
    /// 质量区域的形状表示。
    /// </summary>
    [JsonPropertyName("shape")]
    public required SparrowShapeBase Shape { get; set; }
}


public class SparrowSolution
{
    [JsonPropertyName("strip_width")]
    public double StripWidth { get; set; }
    [JsonPropertyName("layout")]
    public SparrowLayout Layout { get; set; } = new();
    [JsonPropertyName("density")]
    public double Density { get; set; }
    /// <summary>
    /// 计算耗时（单位秒）。
    /// </summary>
    [JsonPropertyName("run_time_sec")]
    public double RunTimeSec { get; set; }
}


public class SparrowTransformation
{
    /// <summary>
    /// 相较于原形状的顺时针旋转角度（单位弧度）。
    /// </summary>
    [JsonPropertyName("rotation")]
    public double Rotation { get; set; }
    /// <summary>
    /// 相较于原形状的平移向量。
    /// </summary>
    [JsonPropertyName("translation")]
    public SparrowPoint2D Translation { get; set; }
}
