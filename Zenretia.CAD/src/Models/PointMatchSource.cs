namespace Zenretia.CAD.Models;

/// <summary>
/// 放码匹配结果来源。仅用于统计/诊断；不影响主算法的使用。
/// </summary>
public enum PointMatchSource
{
    /// <summary>顺序匹配：索引一致。</summary>
    Index,

    /// <summary>Anchor 顶点兜底：原主算法失败或 sample 退化时按顶点副本补齐。</summary>
    AnchorVertex,

    /// <summary>顶点距离在容差配置（CDefine.FInfinitesimal / FTolerance）内的最近邻。</summary>
    VertexSnap,

    /// <summary>曲线段内插命中（Section / Segment 定位）。</summary>
    CurveInterpolated,

    /// <summary>未匹配（指定顺序匹配时超界，主算法 fallthrough，匹配器自身 0）。</summary>
    Unmatched,
    /// <summary>Shifted by the offset of the bounds when no point of the other size matches.</summary>
    Approximated,
    /// <summary>Paired with a vertex by the assignment of the two outlines.</summary>
    Matched,
    Exact = Index,
    Vertex = AnchorVertex,
    Snapped = VertexSnap,
    Interpolated = CurveInterpolated,
    Empty = Unmatched,
}
