/*
 * Solution record, nested inside SolutionResult and also parsed alone by SolutionJsonParser.Parse;
 * keys absent from the JSON leave zero or default values.
 */
using System.Text.Json.Serialization;

namespace Zenretia.Nesting.Swarm.Parsers.Structs;

public readonly struct Solution
{
    [JsonPropertyName("density")]
    public float Density { get; init; }

    [JsonPropertyName("layout")]
    public Layout Layout { get; init; }

    [JsonPropertyName("run_time_sec")]
    public int RunTimeSec { get; init; }

    [JsonPropertyName("strip_width")]
    public float StripWidth { get; init; }
}
