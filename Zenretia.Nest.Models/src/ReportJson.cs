using System.Text.Json;
using Zenretia.Common;
using Zenretia.Nest.Models;

/// <summary>
/// pldに関するヘルパー
/// </summary>
internal static class ReportJson
{
    private const int FormatVersion = 1;
    private static readonly JsonSerializerOptions JsonSerializerOptions = new() { WriteIndented = true };

    /// <summary>
    /// pldをJSONに変換
    /// </summary>
    /// <param name="record">pld</param>
    /// <param name="createdAt">作成日時</param>
    /// <returns>JSON</returns>
    internal static string SerializeToJson(PartRecord record, DateTimeOffset createdAt)
    {
        ArgumentNullException.ThrowIfNull(record);

        var totalCount = record.Sizes.Sum(s => s.Division);
        var length = record.Length / LengthUnit.Yard.ToMillimeterFactor();
        double? lengthPerPiece = totalCount > 0 ? length / totalCount : null;

        var cutPlans = record.Sizes.Select(
            s => new CutPlan(s.SizeLabel, s.Division, s.BundleSize, s.PartialBundleSize, s.SizeNumber)).ToArray();

        var measures = new MeasureSet(
            record.Width,
            record.Width / LengthUnit.Inch.ToMillimeterFactor(),
            record.Width - record.Margin * 2.0);

        var sizeNames = string.Join(",", record.Sizes.Select(s => $"{s.SizeLabel}x{s.Division}"));

        var overlap = new PartOverlapState(record.IsComplete, record.HasOverlap, record.HasOutOfMarkerPiece);
        var margins = new MarginOptions(false);

        return JsonSerializer.Serialize(
            new MarkerResult(
                FormatVersion,
                createdAt,
                record.Id,
                record.Name,
                measures,
                cutPlans,
                sizeNames,
                totalCount,
                length,
                lengthPerPiece,
                record.Yield * 100.0,
                margins,
                overlap),
            ReportJson.JsonSerializerOptions);
    }

    /// <summary>
    /// pldを作成
    /// </summary>
    /// <param name="marker">マーカー</param>
    /// <param name="id">ユニークID</param>
    /// <returns>pld</returns>
    internal static PartRecord CreateReport(MkMarker marker, string id)
    {
        ArgumentNullException.ThrowIfNull(marker);
        ArgumentNullException.ThrowIfNull(id);

        // map sizes
        var sizes = marker.CreateBundle().ToDictionary().Select(
            b => new PartIdentity(
                b.Key.Label,
                b.Value.Division,
                b.Value.BundleSize,
                b.Value.PartialBundleSize,
                b.Key.Number)).ToArray();

        // map parts
        var parts = marker.GetParts().ToArray();

        var measure = marker.GetMeasure();

        var isComplete = marker.Parts.Where(p => p.IsActive).All(p => p.RemainingCount == 0);
        var hasOverlap = parts.Any(p => p.IsOverlapped);
        var hasOutOfMarkerPiece = parts.Any(p => p.IsOutOfMaker);

        return new PartRecord(
            id,
            marker.Name,
            marker.Width,
            marker.Margin,
            sizes,
            measure.LengthValue,
            measure.AsepValue,
            isComplete,
            hasOverlap,
            hasOutOfMarkerPiece);
    }
}
