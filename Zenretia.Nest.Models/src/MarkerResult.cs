using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

internal sealed record MarkerResult(
    [property: JsonPropertyName("marker_result_version")] int MarkerResultVersion,
    [property: JsonPropertyName("generated_at")] DateTimeOffset GeneratedAt,
    [property: JsonPropertyName("marker_file_name")] string MarkerFileName,
    [property: JsonPropertyName("material_category")] string MaterialCategory,
    [property: JsonPropertyName("working_fabric_width")] MeasureSet WorkingFabricWidth,
    [property: JsonPropertyName("size_ratio")] IReadOnlyList<CutPlan> SizeRatios,
    [property: JsonPropertyName("size_ratio_text")] string SizeRatioText,
    [property: JsonPropertyName("bundle_pcs")] int BundlePieces,
    [property: JsonPropertyName("marker_length_yds")] double MarkerLengthYards,
    [property: JsonPropertyName("consumption_yds_per_pc")] double? ConsumptionYardsPerPiece,
    [property: JsonPropertyName("efficiency_percent")] double EfficiencyPercent,
    [property: JsonPropertyName("calculation_policy")] MarginOptions CalculationPolicy,
    [property: JsonPropertyName("validation")] PartOverlapState Validation);
