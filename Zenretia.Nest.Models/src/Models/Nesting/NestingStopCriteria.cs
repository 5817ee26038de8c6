namespace Zenretia.Nest.Models.Nesting;
/// <summary>
/// 計算の停止条件を保持する構造体です。
/// </summary>
public readonly record struct NestingStopCriteria
{
    /// <summary>
    /// 時間制限を行わない場合の時間（分）です。
    /// </summary>
    public const int UnlimitedMinutes = 1440;

    /// <summary>
    /// 時間制限（分）の最小値です。
    /// </summary>
    private const int MinMinutes = 1;

    /// <summary>
    /// 時間制限（分）を取得します。
    /// </summary>
    public int MaxMinutes { get; }

    /// <summary>
    /// 時間制限（秒）を取得します。
    /// </summary>
    public int MaxSeconds => MaxMinutes * 60;

    /// <summary>
    /// 時間制限を型変換して返却します。
    /// </summary>
    public System.TimeSpan MaxTime => System.TimeSpan.FromSeconds(MaxSeconds);

    /// <summary>
    /// 目標密度を取得します。
    /// </summary>
    public double? TargetDensity { get; }

    /// <summary>
    /// コンストラクタです。
    /// </summary>
    /// <param name="maxMinutes">時間制限（分）を指定します。</param>
    /// <param name="targetDensity">目標密度を指定します。</param>
    private NestingStopCriteria(int maxMinutes, double? targetDensity)
    {
        MaxMinutes = maxMinutes;
        TargetDensity = targetDensity;
    }

    /// <summary>
    /// 内容から停止条件の構造体を生成します。
    /// </summary>
    /// <param name="useMaxTime">時間制限 の指定が可能であれば <see langword="true"/> とします。</param>
    /// <param name="maxMinutes">時間制限（分）を指定します。</param>
    /// <param name="useTargetEfficiency">目標効率の指定が可能であれば <see langword="true"/> とします。</param>
    /// <param name="targetEfficiencyPercent">目標密度を指定します。</param>
    public static NestingStopCriteria Create(bool useMaxTime, int maxMinutes, bool useTargetEfficiency, int targetEfficiencyPercent)
        => new(useMaxTime
                ? System.Math.Max(MinMinutes, maxMinutes)
                : UnlimitedMinutes, useTargetEfficiency ? targetEfficiencyPercent / 100.0 : null);

    /// <summary>
    /// 目標密度に到達したことを認識します。
    /// </summary>
    /// <param name="density">密度です。</param>
    /// <returns>目標密度に到達した場合 <see langword="true"/> 目標密度に到達していないもしくは目標密度の設定がない場合 <see langword="false"/> </returns>
    public bool IsTargetReached(double density)
    {
        var ins = TargetDensity;
        return ins is double target && density >= target;
    }
}
