namespace Zenretia.Nest.Models.Swarms.Commons;

/// <summary>
/// ソルバーの生成する結果を格納するコンテナです。
/// </summary>
public class SwarmSolution
{
    /// <summary>
    /// ストリップ幅を取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("strip_width")]
    public double StripWidth { get; set; }

    /// <summary>
    /// レイアウトを取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("layout")]
    public SwarmLayout Layout { get; set; } = new();

    /// <summary>
    /// 密度を取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("density")]
    public double Density { get; set; }

    /// <summary>
    /// 実行時間を取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("run_time_sec")]
    public double RunTimeSec { get; set; }

    /// <summary>
    /// 二つの角度（度）の差を 0 から 180 の範囲で返却します。
    /// </summary>
    public static double AngleDistance(double a, double b)
    {
        var d = Math.Abs((a - b) % 360.0);
        return d > 180.0 ? 360.0 - d : d;
    }
}
