#pragma warning disable

using System.Text.Json.Serialization;

/// <summary>配置図の寸法情報です。</summary>
/// <param name="Millimeters">配置図の横幅 (mm)。</param>
/// <param name="Inches">配置図の横幅 (inch)。</param>
/// <param name="UsableMillimeters">配置図の有効寸法 (mm)。</param>
internal sealed record MeasureSet(
	[property: JsonPropertyName("mm")] double Millimeters,
	[property: JsonPropertyName("inch")] double Inches,
	[property: JsonPropertyName("usable_mm")] double UsableMillimeters);

/// <summary>部品配置集合(板)の情報です。</summary>
/// <param name="Size">サイズ名。</param>
/// <param name="PieceCount">部品総個数。</param>
/// <param name="Normal">通常向きの部品個数。</param>
/// <param name="Reverse">反転した部品個数。</param>
/// <param name="IsSample">標本であるかどうか。</param>
internal sealed record CutPlan(
	[property: JsonPropertyName("size")] string Size,
	[property: JsonPropertyName("pcs")] int PieceCount,
	[property: JsonPropertyName("normal")] int Normal,
	[property: JsonPropertyName("reverse")] int Reverse,
	[property: JsonPropertyName("is_sample")] bool IsSample);

/// <summary>余白の設定です。</summary>
/// <param name="IncludesTrailingMargin">末尾の余白を含むかどうか。</param>
internal sealed record MarginOptions(
	[property: JsonPropertyName("includes_trailing_margin")] bool IncludesTrailingMargin);
