using System.Text.Json.Serialization;

namespace Zenretia.Nest.Models.Swarms.Inputs;

public sealed class SwarmInputV2
{
    public const int CurrentSchemaVersion = 2;

    [JsonPropertyName("schema_version")]
    public int SchemaVersion { get; set; } = DataTables.GetInt(9);

    [JsonPropertyName("nesting")]
    public SwarmNestingOptions Nesting { get; set; }

    [JsonPropertyName("instance")]
    public SwarmInput Instance { get; set; }

    [JsonPropertyName("regions")]
    public List<SwarmRegion> Regions { get; set; } = [];

    [JsonPropertyName("place_groups")]
    public List<SwarmPlaceGroup> PlaceGroups { get; set; } = [];

    [JsonIgnore]
    public SwarmNestingOptions Options { get => Nesting; set => Nesting = value; }

    [JsonIgnore]
    public SwarmInput Core { get => Instance; set => Instance = value; }

    /// <summary>SHA-256 of the request without it, so that an unchanged request can be told apart.</summary>
    [JsonPropertyName("hash")]
    public string? Hash { get; set; }

    public void ComputeHash()
    {
        Hash = null;
        Hash = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Json.JsonSerializer.SerializeToUtf8Bytes(this)));
    }
}

public sealed class SwarmNestingOptions
{
    [JsonPropertyName("mode")]
    public string Mode { get; set; } = SwarmNestingModes.AllItems;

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

    [JsonIgnore]
    public string RegionId { get => Id; set => Id = value; }

    [JsonIgnore]
    public string RegionName { get => Kind; set => Kind = value; }

    [JsonIgnore]
    public double SpacingMm { get => GapAfterMm; set => GapAfterMm = value; }
}

public sealed class SwarmPlaceGroup
{
    [JsonPropertyName("id")]
    public long Id { get; set; }

    [JsonPropertyName("member_item_ids")]
    public List<long> MemberItemIds { get; set; } = [];

    [JsonIgnore]
    public long Quantity { get => Id; set => Id = value; }

    [JsonIgnore]
    public List<long> Items { get => MemberItemIds; set => MemberItemIds = value; }
}

public sealed class SwarmInputValidationException : InvalidOperationException
{
    public SwarmInputValidationException(string code, string message) : base(message)
    {
        Code = code;
    }

    public string Code { get; }
}
