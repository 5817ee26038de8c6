using System.Text.Json.Serialization;
using Zenretia.Nest.Models.Swarms.Shapes;

namespace Zenretia.Nest.Models.Swarms.Inputs;

public class SwarmInput
{
    [JsonPropertyName("name")]
    public string Name { get; set; } = "";

    [JsonPropertyName("items")]
    public List<SwarmInputItem> Items { get; set; } = [];

    [JsonPropertyName("strip_height")]
    public double StripHeight { get; set; }

    private Zenretia.Geometrics.BoundsD baseBounds;

    /// <summary>The part of the marker the items go in: the strip is as high as it is.</summary>
    [JsonIgnore]
    public Zenretia.Geometrics.BoundsD BaseBounds
    {
        get => baseBounds;
        set
        {
            baseBounds = value;
            StripHeight = value.Height;
        }
    }

    [JsonPropertyName("max_length")]
    public double MaxLength { get; set; }
}

public class SwarmInputItem
{
    [JsonPropertyName("id")]
    public long Id { get; set; }

    [JsonPropertyName("demand")]
    public int Demand { get; set; }

    [JsonPropertyName("allowed_orientations")]
    public List<double> AllowedOrientations { get; set; } = [];

    [JsonPropertyName("shape")]
    public SwarmShapeBase Shape { get; set; }

    [JsonPropertyName("placed_hint")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public SwarmPlacedHint? PlacedHint { get; set; }

    [JsonIgnore]
    public int RepeatQuantity { get => Demand; set => Demand = value; }

    [JsonIgnore]
    public List<double> Rotations { get => AllowedOrientations; set => AllowedOrientations = value; }
}
