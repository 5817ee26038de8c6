namespace Zenretia.CAD.Models;

/// <summary>
/// 路径自相交的判定结论类别（按距离实线的几何关系分级）。
/// </summary>
public enum SelfIntersectionKind
{
    /// <summary>穿越型：原线剖开两端（含 A→B→A 共线折返）。已 split 或必须 split。</summary>
    Crossing = 0,

    /// <summary>端点重合：实线只在某一端（最常见：A→B→A 尽头复圈）。polygon 渲染时退化回原线，无需 split。</summary>
    Touch = 1,

    /// <summary>共线叠加：沿实线双向重叠。polygon 渲染时退化回原线，无需 split。</summary>
    Overlap = 2,
}
