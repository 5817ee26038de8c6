namespace Zenretia.CAD.Models;

/// <summary>
/// Knobs for the sampling-matching engine, with per-kind importer presets.
/// </summary>
public sealed class MatchOptions
{
    // ───── operating mode / feature policies ──────────────

    public SizeAlignMode AlignMode { get; set; }
    public SampleGradingPolicy SampleGrading { get; set; }
    public bool MatchTexts { get; set; }

    // §3.5 Step 4 — index-map merge decision
    public double IndexMapMeanDistanceRatio { get; set; } = 0.35;

    // §4.4.3 — point distance term
    public double DistanceFloor { get; set; } = 1e-4;

    // Penalty charged for rejecting a source entity outright.
    public double EntityRejectCost { get; set; } = 50.0;

    // §4.4.4 Step iv
    public double ClearlyBestRatio { get; set; } = 0.6;
    public double AmbiguousGap { get; set; } = 0.25;

    // §4.6 — gradation tolerance & anchors
    public double AnchorWindowRatio { get; set; } = 0.15;
    public double AnchorWindowMin { get; set; } = 3.0;
    public double AnchorTurnDegrees { get; set; } = 105;
    public double AnchorClusterRatio { get; set; } = 0.12;

    // §4.7 — merging & second-stage validation
    public double SkipPenalty { get; set; } = 120;
    public double SnapTolRatio { get; set; } = 0.10;
    public double SnapTolMin { get; set; } = 4.0;
    public double BoundaryRejectRatio { get; set; } = 0.25;
    public double BoundaryRejectMin { get; set; } = 6.0;
    public bool ForceMergeOnEqualGradingCount { get; set; }

    public int ResampleCount { get; set; } = IntConstants.IntConstant(69);

    /// <summary>
    /// Lets an open seam whose ends meet in one size be merged with the closed seam of another.
    /// </summary>
    public bool AllowImplicitClosureMerge { get; set; }

    public static MatchOptions ForImportLine()
    {
        var options = new MatchOptions();
        options.AlignMode = SizeAlignMode.None;
        options.SampleGrading = SampleGradingPolicy.Propagate;
        return options;
    }

    public static MatchOptions ForImportPoint()
    {
        var options = new MatchOptions();
        options.AlignMode = SizeAlignMode.None;
        options.SampleGrading = SampleGradingPolicy.PerSample;
        return options;
    }

    public static MatchOptions ForImportZenretia()
    {
        var options = new MatchOptions();
        options.AlignMode = SizeAlignMode.ProportionalBbox;
        options.SampleGrading = SampleGradingPolicy.None;
        return options;
    }
}
