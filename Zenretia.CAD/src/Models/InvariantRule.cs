namespace Zenretia.CAD.Models;

/// <summary>
/// 衣片级不变式的检查类别。
/// </summary>
public enum InvariantRule
{
    /// <summary>边界段数少于 3（或为空）。</summary>
    BoundaryCount,

    /// <summary>经向线段数不等于 2（或为空）。</summary>
    GrainCount,

    /// <summary>缺少基准缝。</summary>
    NoBase,

    /// <summary>锁定缝段数不足。</summary>
    SeamCount,

    /// <summary>边界未闭合。</summary>
    BoundaryClosed,

    /// <summary>边界逆时针（预期顺时针）。</summary>
    BoundaryClockwise,

    /// <summary>锁定或解锁缝出现在非缝图层。</summary>
    SeamLayer,

    /// <summary>某条缝线未闭合（起止点不匹配）。</summary>
    SeamClosed,

    /// <summary>放码路径数量不符合预期规则。</summary>
    PathGradingCount,

    /// <summary>某条路径的首尾两端定义了曲线段（边线未真正闭合）。</summary>
    OpenPathEnds,

    /// <summary>某个选用在二次缓存中丢失句柄。</summary>
    EntityHandle,

    /// <summary>路径缺少按 UKID 排序/去重的 LockedSeamSections，无法重建衣片边。</summary>
    SectionsFresh,

    /// <summary>某条实体身体的 PieceUkid 与 PieceRef 父衣片不一致。</summary>
    PieceRef,

    /// <summary>路径含长度为零的 section（点跨度退化，缩放会归零）。</summary>
    ZeroLengthSection,

    /// <summary>所有锁车缝 section 共享同一个绝对起点（缝线塌缩为单点，放码无法推导）。</summary>
    CollapsedLockedSeam,

    EntityHasNoLayer,
    PieceBoundaryCount,
    PieceShapeCount,
    PieceSectionCount,
    PieceBoundaryNotClosed,
    PieceBoundaryIsRectangle,
    PieceSectionMismatch,
    PieceSectionNotClosed,
    PieceSizeConcerning,
    PieceForeignEntityInEntities,
    DiagramOrphanPathNoPositions,
    PathIsEmpty,
    PathOpenEndpointNotAbsolute,
    PathHasZeroLengthEdge,
    PathSectionsOutOfSync,
}

/// <summary>
/// 单条不变式违反的严重度。
/// </summary>
public enum InvariantSeverity
{
    /// <summary>可继续但应提示用户的风险。</summary>
    Warning,

    /// <summary>衣片无法正确放码/生成的硬错误。</summary>
    Error,
}
