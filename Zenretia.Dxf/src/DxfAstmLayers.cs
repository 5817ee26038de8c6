namespace Zenretia.Dxf;

/// <summary>
/// ASTM D6673 DXF pattern file layer name constants.
/// https://www.astm.org/d6673-23.html
/// </summary>
public static class DxfAstmLayers {

    public const string None = "0";

    public const string Boundary = "1";

    public const string TurnPoint = "2";

    public const string CurvePoint = "3";

    public const string Notch = "4";

    public const string GradeReference = "5";

    public const string Mirror = "6";

    public const string GrainLine = "7";

    public const string Internal = "8";

    public const string StripeReference = "9";

    public const string PlaidReference = "10";

    public const string InternalCutouts = "11";

    public const string LeftBlank = "12";

    public const string Drill = "13";

    public const string Sewline = "14";

    public const string Annotation = "15";

    public const string TNotch = "80";

    public const string CastleNotch = "81";

    public const string CheckNotch = "82";

    public const string UNotch = "83";

    public const string PieceBoundaryValidation = "84";

    public const string InternalValidation = "85";

    public const string InternalCutoutsValidation = "86";

    public const string SewlineValidation = "87";

    public static string? GetQvcLayer(string baseLayer) =>
        baseLayer switch {
            Boundary => PieceBoundaryValidation,
            Internal => InternalValidation,
            InternalCutouts => InternalCutoutsValidation,
            Sewline => SewlineValidation,
            _ => null,
        };

    public static string? GetBaseLayer(string qvcLayer) =>
        qvcLayer switch {
            PieceBoundaryValidation => Boundary,
            InternalValidation => Internal,
            InternalCutoutsValidation => InternalCutouts,
            SewlineValidation => Sewline,
            _ => null,
        };

}
