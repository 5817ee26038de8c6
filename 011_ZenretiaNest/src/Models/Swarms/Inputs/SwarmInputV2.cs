using System.Text.Json.Serialization;

namespace Zenretia.Nest.Models.Swarms.Inputs;

public sealed class SwarmInputV2
{
    public const int CurrentSchemaVersion = 2;

    [JsonPropertyName("schema_version")]
    public int SchemaVersion { get; set; } = DataTables.GetInt(9);

    [JsonPropertyName("nesting")]
    public required SwarmNestingOptions Nesting { get; set; }

    [JsonPropertyName("instance")]
    public required SwarmInput Instance { get; set; }

    [JsonPropertyName("regions")]
    public List<SwarmRegion> Regions { get; set; } = [];

    [JsonPropertyName("place_groups")]
    public List<SwarmPlaceGroup> PlaceGroups { get; set; } = [];
}

public sealed class SwarmNestingOptions
{
    [JsonPropertyName("mode")]
    public string Mode { get; set; } = SwarmNestingModes.HighAccuracy;

    [JsonPropertyName("group_workers")]
    public int GroupWorkers { get; set; } = IntHelpers.Pick(DataTables.GetInt(1), WorkerDefaults.GetCount());

    [JsonPropertyName("quantum_ms")]
    public int QuantumMs { get; set; } = DataTables.GetInt(32);

    [JsonPropertyName("locked_prefix_gap_mm")]
    public double LockedPrefixGapMm { get; set; } = 0;
}

public sealed class SwarmRegion
{
    [JsonPropertyName("id")]
    public string Id { get; set; } = string.Empty;

    [JsonPropertyName("kind")]
    public string Kind { get; set; } = string.Empty;

    [JsonPropertyName("item_ids")]
    public List<long> ItemIds { get; set; } = [];

    [JsonPropertyName("gap_after_mm")]
    public double GapAfterMm { get; set; } = 0;
}

public sealed class SwarmPlaceGroup
{
    [JsonPropertyName("id")]
    public long Id { get; set; }

    [JsonPropertyName("member_item_ids")]
    public List<long> MemberItemIds { get; set; } = [];
}

public sealed class SwarmInputValidationException : InvalidOperationException
{
    public SwarmInputValidationException(string code, string message) : base(message)
    {
        Code = code;
    }

    public string Code { get; }
}
