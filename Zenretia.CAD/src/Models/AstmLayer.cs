/*
 * Numbered layer codes for pattern entities, with EnumToDescriptionConverter attached as the type
 * converter and Description attributes giving display text. Every value is explicit, so reordering
 * members leaves each integer unchanged, while editing a number changes it. OptiT, Temporary and
 * Datums are hidden from editor listings and have no Description.
 */
using System.ComponentModel;

namespace Zenretia.CAD.Models;

[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum AstmLayer
{
    [Description("None")]
    None = 0,

    [Description("Boundary")]
    Boundary = 1,

    [Description("Turn point")]
    TurnPoint = 2,

    [Description("Curve point")]
    CurvePoint = 3,

    [Description("Notch (I, V, Out)")]
    NotchPoint = 4,

    [Description("Grade line")]
    GradeLine = 5,

    [Description("Mirror line")]
    MirrorLine = 6,

    [Description("Grain line")]
    GrainLine = 7,

    [Description("Internal line")]
    Internal = 8,

    [Description("Stripe line")]
    StripeLine = 9,

    [Description("Plaid line")]
    PlaidLine = 10,

    [Description("Internal cutout")]
    InternalCut = 11,

    /// <summary>
    /// DrillHole is 13 and no member has 12, so casting 12 gives an unnamed value.
    /// </summary>
    [Description("Drill hole")]
    DrillHole = 13,

    [Description("Sew line")]
    SewLine = 14,

    [Description("Annotation text")]
    AnnotationText = 15,

    /// <summary>
    /// Hidden from IntelliSense outside this assembly but still usable in code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    OptiT = 60, //Grain line (Output only)

    [Description("T-notch")]
    TNotch = 80,

    [Description("Castle notch (Box)")]
    CastleNotch = 81,

    [Description("Check notch (L)")]
    CheckNotch = 82,

    [Description("U-notch")]
    UNotch = 83,

    [Description("Boundary QVC")]
    BoundaryQvc = 84,

    [Description("Internal line QVC")]
    InternalQvc = 85,

    [Description("Internal cutout QVC")]
    InternalCutQvc = 86,

    [Description("Sew line QVC")]
    SewLineQvc = 87,

    /// <summary>
    /// Values jump from 87 to 101 here, and to 999 and 1000 below, so looping over a numeric range
    /// instead of Enum.GetValues meets unnamed values.
    /// </summary>
    [Description("Locked Seam")]
    LockedSeam = 101,

    [Description("Unlocked Seam")]
    UnlockedSeam = 102,

    [Description("Original")]
    Original = 103,

    [Description("OriginalGrain")]
    OriginalGrain = 104,

    [Description("OriginalStitch")]
    OriginalStitch = 105,

    [EditorBrowsable(EditorBrowsableState.Never)]
    Temporary = 999, //temporary(intput only)

    [EditorBrowsable(EditorBrowsableState.Never)]
    Datums = 1000,
}
