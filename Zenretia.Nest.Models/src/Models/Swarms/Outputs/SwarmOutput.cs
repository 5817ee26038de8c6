namespace Zenretia.Nest.Models.Swarms.Outputs;

using System.Collections.Generic;
using System.Text.Json.Serialization;
using Zenretia.Nest.Models.Swarms.Commons;

public class SwarmOutput
{
    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;

    [JsonPropertyName("items")]
    public List<SwarmOutputItem> Items { get; set; } = new();

    [JsonPropertyName("strip_height")]
    public double StripHeight { get; set; }

    [JsonPropertyName("solution")]
    public SwarmSolution? Solution { get; set; }
}
