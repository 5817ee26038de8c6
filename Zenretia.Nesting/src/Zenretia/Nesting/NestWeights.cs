namespace Zenretia.Nesting;

/// <summary>
/// 排样策略权重参数，用于调整 Strategy.Customized 的评分权重。
/// </summary>
public class NestWeights
{
    #region Presets

    /// <summary>通用平衡型 — 使用各权重的默认值。</summary>
    public static NestWeights Default { get; } = new();

    /// <summary>偏向内部填充 — 不计效率与质心权重。</summary>
    public static NestWeights ForInside { get; } = new()
    {
        Efficiency = 0.0,
        MinX = ResourceLoader.GetDoubleConstant(7),
        Centroid = 0.0,
        Borderland = ResourceLoader.GetDoubleConstant(13)
    };

    /// <summary>偏向边界压合。</summary>
    public static NestWeights ForOutside { get; } = new()
    {
        Efficiency = ResourceLoader.GetDoubleConstant(8),
        MinX = ResourceLoader.GetDoubleConstant(7),
        Centroid = ResourceLoader.GetDoubleConstant(7),
        Borderland = ResourceLoader.GetDoubleConstant(7)
    };

    /// <summary>紧凑度优先。</summary>
    public static NestWeights ForEnd { get; } = new()
    {
        Efficiency = ResourceLoader.GetDoubleConstant(8),
        MinX = ResourceLoader.GetDoubleConstant(9),
        Centroid = ResourceLoader.GetDoubleConstant(14),
        Borderland = ResourceLoader.GetDoubleConstant(14)
    };

    #endregion
    public double Efficiency { get; set; } = ResourceLoader.GetDoubleConstant(8);
    public double MinX { get; set; } = ResourceLoader.GetDoubleConstant(9);
    public double Centroid { get; set; } = ResourceLoader.GetDoubleConstant(7);
    public double Borderland { get; set; } = ResourceLoader.GetDoubleConstant(7);

    public NestWeights Clone() => new()
    {
        Efficiency = Efficiency,
        MinX = MinX,
        Centroid = Centroid,
        Borderland = Borderland
    };
}
