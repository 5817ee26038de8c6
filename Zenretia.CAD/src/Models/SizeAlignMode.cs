namespace Zenretia.CAD.Models;

/// <summary>
/// 多尺码合并时，非 base 尺码相对 base 尺码的对齐方式。
///
/// 语义（沿用旧的"片内对齐"）：每条路径有一条经向线（总长 S，中点 D）。
///   GrainMiddle   sample.D ---edge--- 其他.D   （经向线中点）
///   GrainStart    sample 经向线 -> 其他经向线   （经向起点 / 长度为 0 的边）
///   BoundaryStart sample 边线起点 -> 其他边线起点（最长边起点）
///   None          直接用旧点数据（逃生口）
///
/// 只用于对位量 edge；目标主点已来自 grading table，不再用对齐结果二次修正。
/// 轨迹路径没有经向线，调用方需兜底回退到 GrainMiddle。
/// </summary>
public enum SizeAlignMode
{
    /// <summary>各尺码 grain 中点对齐。</summary>
    GrainMiddle,

    /// <summary>各尺码 grain start（边线起点）对齐。</summary>
    GrainStart,

    /// <summary>各尺码 grain line 最长一边的起点对齐。</summary>
    BoundaryStart,

    /// <summary>不做对齐（logging 显示为底线），逃生口。</summary>
    None,
    GeomAvgNearTargetSize,
    ProportionalBbox
}
