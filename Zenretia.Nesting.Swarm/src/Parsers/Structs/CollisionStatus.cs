/*
 * Holds one item's collision flag, read from snake_case JSON keys through JsonPropertyName.
 */
using System.Text.Json.Serialization;

namespace Zenretia.Nesting.Swarm.Parsers.Structs;

public readonly struct CollisionStatus
{
    [JsonPropertyName("collision")]
    public bool Collision { get; init; }

    [JsonPropertyName("item_id")]
    public int ItemId { get; init; }
}
