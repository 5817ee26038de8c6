/*
 * Rotation and translation; the translation array has whatever length the JSON supplies.
 */
using System.Text.Json.Serialization;

namespace Zenretia.Nesting.Swarm.Parsers.Structs;

public readonly struct Transformation
{
    [JsonPropertyName("rotation")]
    public float Rotation { get; init; }

    [JsonPropertyName("translation")]
    public float[] Translation { get; init; }
}
