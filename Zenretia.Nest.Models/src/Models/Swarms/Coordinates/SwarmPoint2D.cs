namespace Zenretia.Nest.Models.Swarms.Coordinates;
/// <summary>
/// 2 次元の点です。
/// </summary>
/// <param name="X"> X 座標です。</param>
/// <param name="Y"> Y 座標です。</param>
[System.Text.Json.Serialization.JsonConverter(typeof(Zenretia.Nest.Models.Swarms.JsonConverters.SwarmPoint2DJsonConverter))]
public readonly record struct SwarmPoint2D(double X, double Y);
