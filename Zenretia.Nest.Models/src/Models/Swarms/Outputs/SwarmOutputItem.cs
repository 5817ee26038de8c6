namespace Zenretia.Nest.Models.Swarms.Outputs;

using System.Collections.Generic;
using System.Text.Json.Serialization;
using Zenretia.Nest.Models.Swarms.Shapes;

public class SwarmOutputItem
{
    [JsonPropertyName("id")]
    public long Id { get; set; }

    [JsonPropertyName("demand")]
    public int Demand { get; set; }

    [JsonPropertyName("allowed_orientations")]
    public List<double> AllowedOrientations { get; set; } = new();

    [JsonPropertyName("shape")]
    public required SwarmShapeBase Shape { get; set; }

    [JsonPropertyName("min_quality")]
    public int? MinQuality { get; set; }
}
