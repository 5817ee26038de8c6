namespace Zenretia.Nest.Models.Swarms.Inputs;

using System.Collections.Generic;
using System.Text.Json.Serialization;
using Zenretia.Nest.Models.Swarms.Shapes;

public abstract class SwarmInputItemBase
{
    [JsonPropertyName("id")]
    public long Id { get; set; }

    [JsonPropertyName("demand")]
    public int Demand { get; set; }

    [JsonPropertyName("allowed_orientations")]
    public List<double> AllowedOrientations { get; set; } = new();

    [JsonPropertyName("shape")]
    public required SwarmShapeBase Shape { get; set; }
}
