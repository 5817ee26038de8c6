namespace Zenretia.CAD.Models;

/// <summary>
/// 单个衣片多尺码合并结果（MergeSizeForProduction.MergedPieceNames）。
/// - Merged：多尺码全部 grading 合入成功（含 F0=AlignVector 1-2 线段）；
/// - Partial：至少 1 个尺码成功合入，但有尺码的样片 entity 数与主路径不一致 / 数据缺失被跳过；
/// - Skipped：连第 1 个非主尺码都没合入（样片缺失 / base 相关），完全退化为单尺码输出。
/// </summary>
public enum SizeMergeStatus
{
    /// <summary>
    /// Merged is 0, so an unset status reads as merged.
    /// </summary>
    Merged,
    Partial,
    Skipped,
    MergedWithWarnings,
}
