namespace Zenretia.Nest.Models.Swarms.Coordinates;

/// <summary>
/// 凸包や最小領域の外接矩形を格納する矩形クラスです。
/// </summary>
public sealed class SwarmRectangle
{
    /// <summary>
    /// X 座標の最小値を取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("x_min")]
    public double XMin { get; set; }

    /// <summary>
    /// Y 座標の最小値を取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("y_min")]
    public double YMin { get; set; }

    /// <summary>
    /// 矩形の幅を取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("width")]
    public double Width { get; set; }

    /// <summary>
    /// 矩形の高さを取得または設定します。
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("height")]
    public double Height { get; set; }
}
