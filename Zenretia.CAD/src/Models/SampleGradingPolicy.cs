namespace Zenretia.CAD.Models;

/// <summary>
/// 放码计算结束后 sample 路径中各段 grading 数据（WidthRatio/HeightRatio/Rotate）的处置策略。
/// AddSampleGrading 辅助切分会往 sample 写入具体尺码比例，若用户保存 sample，
/// 则直接影响 sample 与 grading 的视觉对比，甚至污染用户的 master 工作稿。
/// </summary>
public enum SampleGradingPolicy
{
    /// <summary>保持 AddSampleGrading 写入的 per-section grading 不动（兼容旧行为，仅供单测或显式需要保留的调用方使用）。</summary>
    Keep,

    /// <summary>把 sample 的 grading 重置为 "turn-only 比例 1:1:0"（turn 点保留 1:1，control/handle 清零）；保留刀缝切分段，让用户在 sample 上仍能看到分割边界。</summary>
    ResetToTurns,

    /// <summary>完全从所有段清空 grading（回到 AddSampleGrading 之前的状态），让 sample 退化为单纯的几何基准。</summary>
    ResetWhenEmpty,
    None,
    Propagate,
    PerSample,
    ClearEmptyPaths,
    ClearAll
}
