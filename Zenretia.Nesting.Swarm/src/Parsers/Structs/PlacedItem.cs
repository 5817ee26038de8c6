/*
 * Pairs an item id with the rotation and translation stored for it.
 */
using System.Text.Json.Serialization;

namespace Zenretia.Nesting.Swarm.Parsers.Structs;

public readonly struct PlacedItem
{
    [JsonPropertyName("item_id")]
    public int ItemId { get; init; }

    [JsonPropertyName("transformation")]
    public Transformation Transformation { get; init; }
}
