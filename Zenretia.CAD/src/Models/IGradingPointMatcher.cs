namespace Zenretia.CAD.Models;

/// <summary>
/// 放码点匹配器；负责在 sample 与目标 grading path 之间建立 <see cref="PointMatch"/>。
/// 与主算法解耦，由调用方按业务规则注入。
/// </summary>
public interface IGradingPointMatcher
{
    /// <summary>
    /// 把 sample 中的点映射到 target 上，返回匹配结果列表。
    /// </summary>
    IReadOnlyList<PointMatch> Match(
        CPath sample,
        CPath target,
        MatchOptions options);
}
