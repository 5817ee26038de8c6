#nullable disable
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Unicode;

namespace Zenretia.Nest.Sparrow;



public class SparrowInput
{
    /// <summary>
    /// 问题名称，用于输出目录和日志中。
    /// </summary>
    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;
    /// <summary>
    /// 需要放置的物品类型及其数量。Sparrow 会为每个类型独立跟踪剩余数量。
    /// </summary>
    [JsonPropertyName("items")]
    public List<SparrowInputItem> Items { get; set; } = [];
    /// <summary>
    /// 条带高度（即放置平台高度），常量约束。Sparrow 在 x 方向最小化条带宽度。
    /// </summary>
    [JsonPropertyName("strip_height")]
    public double StripHeight { get; set; }
}

public class SparrowInputItem
{
    /// <summary>
    /// 几何要素的外部编号，用于让 Sparrow 记录与调用方对应关系。
    /// </summary>
    [JsonPropertyName("id")]
    public long Id { get; set; }
    /// <summary>
    /// 需要放置的该类几何要素数量。
    /// </summary>
    [JsonPropertyName("demand")]
    public int Demand { get; set; }
    /// <summary>
    /// 原始 DXF 文件路径（可选）。
    /// </summary>
    [JsonPropertyName("dxf")]
    public string Dxf { get; set; } = string.Empty;
    /// <summary>
    /// 几何要素允许的角度集合，单位弧度；每个角度相较于原形状应用顺时针旋转。
    /// 例如 [0.0, π] 含义：允许不旋转或旋转 180 度。
    /// </summary>
    [JsonPropertyName("allowed_orientations")]
    public List<double> AllowedOrientations { get; set; } = [];
    /// <summary>
    /// 几何要素的形状。
    /// </summary>
    [JsonPropertyName("shape")]
    public required SparrowShapeBase Shape { get; set; }
    /// <summary>
    /// 质量分区约束（可选）。每项是一个质量级别 + 一个几何区域。
    /// 为 null 时序列化时省略。
    /// </summary>
    [JsonPropertyName("zones")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public List<SparrowQualityZone> Zones { get; set; }
}

public static class SparrowInputJsonSerializer
{
    private static readonly JsonSerializerOptions JsonOptions;
    private static readonly UTF8Encoding JsonNoBom;



    public static string ToJson(SparrowInput input)
        => JsonSerializer.Serialize(input, JsonOptions);

    public static void WriteInput(SparrowInput input, string path)
    {
        var json = JsonSerializer.Serialize(input, JsonOptions);
        File.WriteAllText(path, json, JsonNoBom);
    }

    public static SparrowOutput ReadOutput(string path)
        => JsonSerializer.Deserialize<SparrowOutput>(File.ReadAllText(path), JsonOptions);




    static SparrowInputJsonSerializer()
    {
        var options = new JsonSerializerOptions
        {
            WriteIndented = true,
        };
        options.Encoder = System.Text.Encodings.Web.JavaScriptEncoder.Create(UnicodeRanges.All);
        options.Converters.Add(new SparrowPoint2DJsonConverter());
        options.Converters.Add(new SparrowShapeJsonConverter());
        JsonOptions = options;

        JsonNoBom = new UTF8Encoding(false);
    }

}
