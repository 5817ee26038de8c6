namespace Zenretia.Nesting;

public class NestOptions
{
    public int MaxIteration { get; set; } = 8;

    public int PopulationSize { get; set; } = 500;

    public double MutationRate { get; set; } = 0.07;

    public TimeSpan MaxTime { get; set; } = TimeSpan.FromMinutes(1);

    public double MaxEfficiency { get; set; } = 0.8;

    public bool AllowRotation { get; set; } = true;

    /// <summary>
    /// 精英体占种群比例，范围 0~1。
    /// 0.1 表示前 10% 的优秀个体直接保留到下一代，不参与交叉变异。
    /// </summary>
    public double EliteRatio { get; set; } = 0.1;

    /// <summary>
    /// 锦标赛选择的候选池大小。
    /// 从种群中随机抽取 TournamentSize 个个体，fitness 最小者被选中。
    /// 值越大选择压力越强，收敛更快但多样性下降。
    /// </summary>
    public int TournamentSize { get; set; } = 7;

    /// <summary>
    /// 连续多少代 bestFitness 完全不变（差值 &lt; 1e-9）视为早停条件。
    /// 0 表示不启用早停（等满 MaxIteration 代结束）。
    /// </summary>
    public int MaxStagnantGenerations { get; set; } = 7;

    /// <summary>
    /// 种群收敛退化阈值。
    /// fitness 标准差 / (|均值| + 1e-10) 小于此值时，用 40% 的精英基因重新生成父代种群。
    /// 0 表示不启用收敛退化（默认行为）。
    /// </summary>
    public double DiversityThreshold { get; set; } = 0.0;

    /// <summary>
    /// 放置一个零件后，以此概率尝试在已放置区域的中点插入一个虚拟边界点（Steiner 点）。
    /// 扩大可选角点候选池，填补原始顶点之间的空隙，提升填充密度上界。
    /// 虚拟点仅参与角点计算，不影响碰撞检测和边支持判定。
    /// 0 表示不启用（默认行为）。
    /// </summary>
    public double LocalSearchProbability { get; set; } = 0.0;

    /// <summary>
    /// Interval in seconds between partial-result snapshots posted during Nest.
    /// Set to 0 or negative to disable partial snapshots.
    /// </summary>
    public int PartialResultIntervalSeconds { get; set; } = 3;
}
