using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Zenretia.Nest.Sparrow;

/// <summary>
/// Output format from Sparrow solver.
/// </summary>
public class SparrowOutput
{
    /// <summary>
    /// Name of the problem instance (echoed from input).
    /// </summary>
    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// List of all the placed items in the solution layout.
    /// </summary>
    [JsonPropertyName("items")]
    public List<SparrowOutputItem> Items { get; set; } = [];

    /// <summary>
    /// Final height of the strip given by the SWIM problem.
    /// </summary>
    [JsonPropertyName("strip_height")]
    public double StripHeight { get; set; }

    /// <summary>
    /// Final detailed statistics about the solution.
    /// </summary>
    [JsonPropertyName("solution")]
    public SparrowSolution? Solution { get; set; }
}

/// <summary>
/// Output item with transformation information.
/// </summary>
public class SparrowOutputItem
{
    /// <summary>
    /// ID of the original input item.
    /// </summary>
    [JsonPropertyName("id")]
    public long Id { get; set; }

    /// <summary>
    /// Demand count from input (echoed).
    /// </summary>
    [JsonPropertyName("demand")]
    public int Demand { get; set; }

    /// <summary>
    /// Allowed orientations from input (echoed).
    /// </summary>
    [JsonPropertyName("allowed_orientations")]
    public List<double> AllowedOrientations { get; set; } = [];

    /// <summary>
    /// Shape of the item relative to its pole of inaccessibility (echoed from input).
    /// </summary>
    [JsonPropertyName("shape")]
    public required SparrowShapeBase Shape { get; set; }

    /// <summary>
    /// Minimum quality zone level that must cover the piece (optional).
    /// </summary>
    [JsonPropertyName("min_quality")]
    public int? MinQuality { get; set; }

    /// <summary>
    /// Quality zones within the piece (only in output).
    /// </summary>
    [JsonPropertyName("zones")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public List<SparrowQualityZone>? Zones { get; set; }
}

/// <summary>
/// Base class for Sparrow shapes - can be Rectangle, Polygon, or MultiPolygon.
/// </summary>
[JsonConverter(typeof(SparrowShapeJsonConverter))]
public abstract class SparrowShapeBase
{
    /// <summary>
    /// Shape type discriminator.
    /// </summary>
    [JsonIgnore]
    public abstract string Type { get; }
}

/// <summary>
/// Multi-polygon shape.
/// </summary>
public sealed class MultiPolygonShape : SparrowShapeBase
{
    /// <inheritdoc />
    public override string Type => "MULTIPOLYGON";

    /// <summary>
    /// Shape data as multi-polygon.
    /// </summary>
    public List<SparrowPolygon> Data { get; set; } = [];
}

/// <summary>
/// Polygon shape.
/// </summary>
public sealed class PolygonShape : SparrowShapeBase
{
    /// <inheritdoc />
    public override string Type => "POLYGON";

    /// <summary>
    /// Shape data as outer ring + holes.
    /// </summary>
    public SparrowPolygon Data { get; set; } = new();
}

/// <summary>
/// Axis-aligned rectangle shape.
/// </summary>
public sealed class RectangleShape : SparrowShapeBase
{
    /// <inheritdoc />
    public override string Type => nameof(RectangleShape);

    /// <summary>
    /// Shape data as x_min, y_min, x_max, y_max.
    /// </summary>
    public SparrowRectangle Data { get; set; } = new();
}

/// <summary>
/// Simple polygon (closed path without holes).
/// </summary>
public sealed class SimplePolygonShape : SparrowShapeBase
{
    /// <inheritdoc />
    public override string Type => "SIMPLE_POLY";

    /// <summary>
    /// Shape data as array of points forming closed path.
    /// First and last points should be identical.
    /// </summary>
    public List<SparrowPoint2D> Data { get; set; } = [];
}
