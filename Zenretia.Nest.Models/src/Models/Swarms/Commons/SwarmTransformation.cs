namespace Zenretia.Nest.Models.Swarms.Commons;

/// <summary>
/// 空間上の変換ベクトルを扱うクラスです。
/// </summary>
public class SwarmTransformation
{
    /// <summary>
    /// 回転角を取得又は設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("rotation")]
    public double Rotation { get; set; }

    /// <summary>
    /// 変換座標を取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("translation")]
    public Coordinates.SwarmPoint2D Translation { get; set; }
}
