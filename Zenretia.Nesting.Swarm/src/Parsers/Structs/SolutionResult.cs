/*
 * Root of the result JSON: per-item collision statuses, a loss value and the nested Solution.
 */
using System.Text.Json.Serialization;

namespace Zenretia.Nesting.Swarm.Parsers.Structs;

public readonly struct SolutionResult
{
    [JsonPropertyName("collision_status")]
    public CollisionStatus[] CollisionStatus { get; init; }

    [JsonPropertyName("loss")]
    public double Loss { get; init; }

    [JsonPropertyName("solution")]
    public Solution Solution { get; init; }
}
