/*
 * One container's layout read from JSON; a missing placed_items key leaves PlacedItems null rather
 * than empty.
 */
using System.Text.Json.Serialization;

namespace Zenretia.Nesting.Swarm.Parsers.Structs;

public readonly struct Layout
{
    [JsonPropertyName("container_id")]
    public ulong ContainerId { get; init; }

    [JsonPropertyName("density")]
    public float Density { get; init; }

    [JsonPropertyName("placed_items")]
    public PlacedItem[] PlacedItems { get; init; }
}
