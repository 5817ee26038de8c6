namespace Zenretia.CAD.Models;

/// <summary>
/// <c>TrySplitSelfIntersectionForGrading</c> 的执行结论。三态区分是为了保留 Failed 现场供调用方做 diag 记录。
/// </summary>
public enum SelfIntersectionSplitStatus
{
    /// <summary>没检测到自相交；调用方应把源实体加入 polygon 用于放码顶点匹配。</summary>
    NoHit = 0,

    /// <summary>检测到自相交且 split 落盘成功；详情即 split 后的结果，split 源实体已从 host page 移除。</summary>
    Split = 1,

    /// <summary>检测到自相交但 split 规划 / 操作 / Item 替换失败；旧实体仍留在 host page 上以便 rollback。</summary>
    Failed = 2,
}
