#nullable disable
using System.Text.Json.Serialization;

namespace Zenretia.Nest.Sparrow;


/// <summary>
/// 对应 Sparrow Point2d。
/// </summary>
[JsonConverter(typeof(SparrowPoint2DJsonConverter))]
public readonly struct SparrowPoint2D(double X, double Y) : IEquatable<SparrowPoint2D>
{
    public double X { get; init; } = X;

    public double Y { get; init; } = Y;

    public override string ToString()
    {
        var sb = new System.Text.StringBuilder();
        sb.Append("SparrowPoint2D { ");
        var first = true;
        if (first) first = false; else sb.Append(", ");
        AppendProperty(sb, nameof(X), X);
        if (first) first = false; else sb.Append(", ");
        AppendProperty(sb, nameof(Y), Y);
        sb.Append(" }");
        return sb.ToString();
    }

    private bool AppendProperty(System.Text.StringBuilder sb, string name, double value)
    {
        sb.Append(name);
        sb.Append(" = ");
        sb.Append(value);
        return true;
    }

    public static bool operator !=(SparrowPoint2D left, SparrowPoint2D right) => !(left == right);

    public static bool operator ==(SparrowPoint2D left, SparrowPoint2D right) => left.Equals(right);

    public override int GetHashCode() => EqualityComparer<double>.Default.GetHashCode(this.X) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(this.Y);

    public override bool Equals(object obj) => obj is SparrowPoint2D && this == (SparrowPoint2D)obj;

    public bool Equals(SparrowPoint2D other) => EqualityComparer<double>.Default.Equals(X, other.X) && EqualityComparer<double>.Default.Equals(Y, other.Y);

    public void Deconstruct(out double X, out double Y)
    {
        X = this.X;
        Y = this.Y;
    }
}


/// <summary>
/// 对应 Sparrow SPolygon。Outer / Inner 使用可变 List。
/// </summary>
public sealed class SparrowPolygon
{
    [JsonPropertyName("outer")]
    public List<SparrowPoint2D> Outer { get; set; } = [];

    [JsonPropertyName("inner")]
    public List<List<SparrowPoint2D>> Inner { get; set; } = [];
}


/// <summary>
/// 对应 Sparrow Rectangle。
/// </summary>
public sealed class SparrowRectangle
{
    [JsonPropertyName("x_min")]
    public double XMin { get; set; }

    [JsonPropertyName("y_min")]
    public double YMin { get; set; }

    [JsonPropertyName("width")]
    public double Width { get; set; }

    [JsonPropertyName("height")]
    public double Height { get; set; }
}
