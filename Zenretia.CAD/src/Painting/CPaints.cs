/*
 * Holds the color scheme of the CAD view and the SKPaint objects built from it, so drawing code
 * reuses one paint per purpose instead of making one per draw. Each color lives in a settable
 * property. Reset empties the CPaintCache and fetches a stroke or fill for each color, and the
 * constructor runs Reset once so every paint property is set from the start. SetTheme only
 * rewrites colors, so Reset must be called afterwards for the paint properties to follow the new
 * theme. A final block of read-only names forwards to the same colors and paints, and the
 * thumbnail paint and the two color arrays are static and shared by all instances.
 */
using SkiaSharp;
using Zenretia.CAD.Models;
using Zenretia.Common;
using Zenretia.Geometrics;

namespace Zenretia.CAD.Painting;

/// <summary>
/// A set of shared <see cref="SKPaint"/> objects for different purposes.<br/>
/// Optimization for object creations.
/// </summary>
public class CPaints
{
    #region Paint Attributes

    /// <summary>
    /// Thumbnail icon default paint.
    /// </summary>
    private static readonly SKPaint thumbnailPaint = SkiaEx.GetAntialiasFillSKPaint(SKColors.Gray);

    /// <summary>
    /// Static, so every instance and every thumbnail draw share this one SKPaint object, and
    /// changing its settings changes it for all of them.
    /// </summary>
    public static SKPaint ThumbnailPaint => thumbnailPaint;

    /// <summary>
    /// Written only by SetTheme; nothing in this class reads it back, so it just records the last
    /// theme chosen.
    /// </summary>
    public bool IsDarkTheme;

    SKColor backgroundColor = SKColors.White;
    /// <summary>
    /// Setting any of these color properties only changes the stored value; the matching stroke and
    /// fill paints keep the old color until Reset runs.
    /// </summary>
    public SKColor Background
    {
        get => backgroundColor;
        set => backgroundColor = value;
    }

    SKColor defaultColor = SKColors.Black;
    public SKColor Default
    {
        get => defaultColor;
        set => defaultColor = value;
    }

    SKColor selectColor = SKColors.Red;
    public SKColor Select
    {
        get => selectColor;
        set => selectColor = value;
    }

    SKColor activeColor = SKColors.Magenta;
    public SKColor Active
    {
        get => activeColor;
        set => activeColor = value;
    }

    /// <summary>
    /// SetTheme never touches this color, nor Mirror, GuideLine, Cut, PatternSelect, Surface,
    /// MirrorLine, DigitText, PlotPagePreview or GradingLocked, so these stay the same in both
    /// themes.
    /// </summary>
    SKColor lockedColor = new(135, 135, 135);
    public SKColor Locked
    {
        get => lockedColor;
        set => lockedColor = value;
    }

    SKColor mirrorColor = new((uint)IntConstants.IntConstant(17));
    public SKColor Mirror
    {
        get => mirrorColor;
        set => mirrorColor = value;
    }

    SKColor doneColor = SKColors.Blue;
    public SKColor Done
    {
        get => doneColor;
        set => doneColor = value;
    }

    SKColor previewColor = SKColors.Green;
    public SKColor Preview
    {
        get => previewColor;
        set => previewColor = value;
    }

    SKColor guideColor = SKColors.Cyan;
    public SKColor Guide
    {
        get => guideColor;
        set => guideColor = value;
    }

    SKColor guideLineColor = new(229, 43, 80);
    public SKColor GuideLine
    {
        get => guideLineColor;
        set => guideLineColor = value;
    }

    /// <summary>
    /// White is only the starting value: any SetTheme call replaces it with Default at a reduced
    /// alpha, so after a theme change the snap color follows the foreground.
    /// </summary>
    SKColor snapColor = SKColors.White;
    public SKColor Snap
    {
        get => snapColor;
        set => snapColor = value;
    }

    SKColor notchColor = SKColors.Blue;
    public SKColor Notch
    {
        get => notchColor;
        set => notchColor = value;
    }

    SKColor cutColor = new(255, 149, 0);
    public SKColor Cut
    {
        get => cutColor;
        set => cutColor = value;
    }

    SKColor patternSelectColor = new(186, 119, 244);
    public SKColor PatternSelect
    {
        get => patternSelectColor;
        set => patternSelectColor = value;
    }

    SKColor surfaceColor = new(255, 255, 255);
    public SKColor Surface
    {
        get => surfaceColor;
        set => surfaceColor = value;
    }

    SKColor mirrorLineColor = new((uint)IntConstants.IntConstant(21));
    public SKColor MirrorLine
    {
        get => mirrorLineColor;
        set => mirrorLineColor = value;
    }

    SKColor digitTextColor = new(51, 153, 255);
    public SKColor DigitText
    {
        get => digitTextColor;
        set => digitTextColor = value;
    }

    SKColor plotPagePreviewColor = SKColors.LightCoral;
    public SKColor PlotPagePreview
    {
        get => plotPagePreviewColor;
        set => plotPagePreviewColor = value;
    }

    /// <summary>
    /// Same grey as Locked but with alpha 20 out of 255, so it draws almost transparent over what
    /// lies beneath.
    /// </summary>
    SKColor gradingLockedColor = new(135, 135, 135, 20);
    public SKColor GradingLocked
    {
        get => gradingLockedColor;
        set => gradingLockedColor = value;
    }

    #endregion

    /// <summary>
    /// Created once per instance and never replaced; Reset clears it but keeps the same object, and
    /// MarkPaint and LocationPaint read from it too.
    /// </summary>
    public CPaintCache Cache { get; } = new CPaintCache();

    /// <summary>
    /// Running Reset here means every paint property below is set before first use, with a zoom
    /// scale of 1.
    /// </summary>
    public CPaints() => Reset();

    /// <summary>
    /// zoomScale reaches only the dashed preview stroke, so that is the one paint that depends on
    /// the zoom passed here; call Reset again with a new scale to rebuild it.
    /// </summary>
    public void Reset(float zoomScale = 1f)
    {
        // Emptied before any lookup, so no paint fetched below is carried over from earlier colors
        // or an earlier zoom.
        Cache.Clear();
        DefaultStroke = Cache.GetStroke(Default);
        SelectStroke = Cache.GetStroke(Select);
        ActiveStroke = Cache.GetStroke(Active);
        DoneStroke = Cache.GetStroke(Done);
        PreviewStroke = Cache.GetStroke(Preview, CLineType.Dashed, zoomScale);
        PlotPagePreviewStroke = Cache.GetStroke(PlotPagePreview);
        GuideStroke = Cache.GetStroke(Guide);
        SnapStroke = Cache.GetStroke(Snap);
        NotchStroke = Cache.GetStroke(Notch);
        CutStroke = Cache.GetStroke(Cut);
        DefaultFill = Cache.GetFill(Default);
        SelectFill = Cache.GetFill(Select);
        ActiveFill = Cache.GetFill(Active);
        DoneFill = Cache.GetFill(Done);
        PreviewFill = Cache.GetFill(Preview);
        GuideFill = Cache.GetFill(Guide);
        SnapFill = Cache.GetFill(Snap);
        SurfaceFill = Cache.GetFill(Surface);
        DigitTextFill = Cache.GetFill(DigitText);
        // Bounds, SelectionBox and PrintStroke use fixed colors, so theme and color changes never
        // affect them.
        Bounds = Cache.GetStroke(SKColors.DimGray);
        SelectionBox = Cache.GetStroke(SKColors.Magenta);
        PrintStroke = Cache.GetFill(SKColors.Black);
    }

    /// <summary>
    /// Changes only color values and the static GradingDefault; the stroke and fill properties
    /// still hold the previous colors until Reset is called.
    /// </summary>
    public void SetTheme(bool isDarkTheme)
    {
        IsDarkTheme = isDarkTheme;
        if (isDarkTheme)
        {
            Background = new(24, 24, 24);
            Default = SKColors.White;
            Select = SKColors.Red;
            Active = SKColors.Magenta;
            Done = SKColors.Green;
            Preview = SKColors.Yellow;
            Guide = SKColors.Cyan;
            // Assigned after Default so the alpha is applied to the new foreground: white in the
            // dark theme, black in the light one.
            Snap = Default.WithAlpha((byte)IntConstants.IntConstant(7));
            Notch = SKColors.Green;
            // GradingDefault is static, so switching the theme on any instance changes it for
            // every instance.
            GradingDefault = Default;
            return;
        }
        // The light branch matches the field initializers except for Snap, which becomes
        // semi-transparent black instead of white, and GradingDefault, which becomes black instead
        // of white.
        Background = SKColors.White;
        Default = SKColors.Black;
        Select = SKColors.Red;
        Active = SKColors.Magenta;
        Done = SKColors.Blue;
        Preview = SKColors.Green;
        Guide = SKColors.Cyan;
        Snap = Default.WithAlpha((byte)IntConstants.IntConstant(7));
        Notch = SKColors.Blue;
        GradingDefault = Default;
    }

    /// <summary>
    /// Fast access color definition array.
    /// </summary>
    public static readonly SKColor[] GradingColors =
    [
        new((uint)IntConstants.IntConstant(25)),
        new((uint)IntConstants.IntConstant(26)),
        new((uint)IntConstants.IntConstant(27)),
        new((uint)IntConstants.IntConstant(28)),
        new((uint)IntConstants.IntConstant(29)),
        new((uint)IntConstants.IntConstant(30)),
        new((uint)IntConstants.IntConstant(31)),
        new((uint)IntConstants.IntConstant(33)),
        new((uint)IntConstants.IntConstant(35)),
        new((uint)IntConstants.IntConstant(22)),
        new((uint)IntConstants.IntConstant(38)),
        new((uint)IntConstants.IntConstant(40))
    ];

    /// <summary>
    /// Not readonly and shared by all instances. Only the references of GradingColors and
    /// MaterialColors are readonly: their twelve elements (indexes 0 to 11) can still be written.
    /// </summary>
    public static SKColor GradingDefault = SKColors.White;

    /// <summary>
    /// Fast access color definition array.
    /// </summary>
    public static readonly SKColor[] MaterialColors =
    [
        new((uint)IntConstants.IntConstant(41)),
        new((uint)IntConstants.IntConstant(42)),
        new((uint)IntConstants.IntConstant(43)),
        new((uint)IntConstants.IntConstant(44)),
        new((uint)IntConstants.IntConstant(45)),
        new((uint)IntConstants.IntConstant(46)),
        new((uint)IntConstants.IntConstant(47)),
        new((uint)IntConstants.IntConstant(48)),
        new((uint)IntConstants.IntConstant(49)),
        new((uint)IntConstants.IntConstant(50)),
        new((uint)IntConstants.IntConstant(51)),
        new((uint)IntConstants.IntConstant(52))
    ];

    #region Common configured paints.

    /// <summary>
    /// Default path stroke.<br/>
    /// This is used for ordinary line rendering.
    /// </summary>
    public SKPaint DefaultStroke { get; set; }

    /// <summary>
    /// Stroke used for selection.
    /// </summary>
    public SKPaint SelectStroke { get; set; }

    /// <summary>
    /// Stroke used when the drawing is active.
    /// </summary>
    public SKPaint ActiveStroke { get; set; }

    /// <summary>
    /// The stroke when finish.<br/>
    /// Mainly used by <see cref="Done"/>.
    /// </summary>
    public SKPaint DoneStroke { get; set; }

    /// <summary>
    /// The stroke when previewing a shape.
    /// </summary>
    public SKPaint PreviewStroke { get; set; }

    /// <summary>
    /// The stroke used to draw the page outlines in the plot preview.
    /// </summary>
    public SKPaint PlotPagePreviewStroke { get; set; }

    /// <summary>
    /// Guide, snap, notch and cut strokes are built in Reset from their colors with the cache
    /// defaults, like the strokes above.
    /// </summary>
    public SKPaint GuideStroke { get; set; }

    public SKPaint SnapStroke { get; set; }

    public SKPaint NotchStroke { get; set; }

    public SKPaint CutStroke { get; set; }

    /// <summary>
    /// The default fill <see cref="SKPaint"/>.
    /// </summary>
    public SKPaint DefaultFill { get; set; }

    /// <summary>
    /// The fill paint used when an element is selected.
    /// </summary>
    public SKPaint SelectFill { get; set; }

    /// <summary>
    /// The fill used when an element is active.
    /// </summary>
    public SKPaint ActiveFill { get; set; }

    /// <summary>
    /// The fill when an element is complete.
    /// </summary>
    public SKPaint DoneFill { get; set; }

    /// <summary>
    /// The fill used when a preview is displayed.
    /// </summary>
    public SKPaint PreviewFill { get; set; }

    public SKPaint GuideFill { get; set; }

    public SKPaint SnapFill { get; set; }

    public SKPaint SurfaceFill { get; set; }

    public SKPaint DigitTextFill { get; set; }

    public SKPaint Bounds { get; set; }

    public SKPaint SelectionBox { get; set; }

    public SKPaint PrintStroke { get; set; }

    #endregion

    #region The names the painter reads

    /// <summary>
    /// Read-only aliases for the painter. Color aliases return the current value and see changes at
    /// once. Paint aliases return the object set by the last Reset, so they see color changes only
    /// after Reset.
    /// </summary>
    public SKColor DefaultColor => Default;
    public SKColor BackgroundColor => Background;
    public SKColor SelectColor => Select;
    public SKColor LockedColor => Locked;
    public SKColor HighlightColor => Active;
    public SKColor FillColor => Surface;
    public SKColor MarkColor => Snap;
    public SKColor LocationColor => DigitText;
    public SKPaint StrokePaint => DefaultStroke;
    public SKPaint BoundsPaint => Bounds;
    public SKPaint PointPaint => DefaultFill;
    /// <summary>
    /// The three notch paints reuse the notch, select and active strokes, so they change together
    /// with those.
    /// </summary>
    public SKPaint QuillNotchPaint => NotchStroke;
    public SKPaint SelectNotchPaint => SelectStroke;
    public SKPaint HighlightNotchPaint => ActiveStroke;
    public SKPaint SnapMarkPaint => SnapFill;
    /// <summary>
    /// MarkPaint and LocationPaint query the cache on every read with the current Snap and
    /// DigitText colors instead of a paint fixed in Reset, so they follow color changes without
    /// waiting for Reset.
    /// </summary>
    public SKPaint MarkPaint => Cache.GetFill(MarkColor);
    public SKPaint LocationPaint => Cache.GetStroke(LocationColor);
    public SKPaint DirectionPaint => GuideStroke;

    #endregion
}
