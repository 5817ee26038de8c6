/*
 * Draws a nesting marker and its unplaced parts onto a SkiaSharp canvas: marker area and end
 * lines, part fills and outlines, grain and sew lines, internals, notches, drill holes, buffers,
 * labels, annotations, card miniatures and drag or highlight previews. Methods named Part that
 * take a sequence place each shape with the part's Matrix and Position and skip parts whose
 * PlaceCount has reached OrderQuantity, while the Place methods walk marker.Places and use
 * PlaceMatrix and PlacePosition instead. Shape paths come from the PieceShapes cache and label
 * paths from the text path cache, and a part with no cache entry is skipped. Methods that change
 * the canvas matrix wrap it in SKAutoCanvasRestore, so the caller's matrix is back in place once
 * each part is drawn. Widths, alphas and scale factors are read from DataTables, colors are fixed
 * in the constructor, and ShowSelection and ShowLock change how placed parts are colored.
 */
using Clipper2Lib;
using SkiaSharp;
using Zenretia.CAD.IO;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Nest.Models;
using Zenretia.Numerics;

namespace Zenretia.Nest.Painting;

public partial class MkPainter
{
    #region constructors and private and public

    /// <summary>
    /// Builds both caches and fixes every color and numeric style value once, so each drawing call
    /// only reads this state; the Card paints are created here and are kept for the life of the
    /// painter.
    /// </summary>
    public MkPainter()
    {
        _textPathCache = new SKTextPathCache();
        PieceShapes = new SKShapeCache();

        #region paints and colors

        _markerAreaForeground = SKColors.DimGray;
        _markerAreaBackground = SKColors.Ivory;
        _partLightForeground = SKColors.Gray;
        _selectionBorderStroke = SKColors.Blue;
        // Selection fill is gray with its alpha read from the table, so a selected part stays
        // see-through when GetPlaceColor uses it.
        _selectionFill = SKColors.Gray.WithAlpha((byte)DataTables.GetInt(2));
        _warningBorderStroke = SKColors.Red;
        _partFill = SKColors.Blue;
        _partLabelBackground = SKColors.Black;
        _partLabelForeground = SKColors.Black;
        _highlightBorderStroke = SKColors.Purple;

        // Stretch and shade amounts are read once here; label matrices use the stretch on both
        // axes and GetPartColor darkens unflipped parts by the shade amount.
        _labelStretch = DataTables.GetFloat(0);
        _shadeAmount = DataTables.GetFloat(1);

        // Card font is built from the default typeface and three table values.
        CardSizeFont = new SKFont(SKTypeface.Default, DataTables.GetFloat(2), DataTables.GetFloat(3), DataTables.GetFloat(4));
        CardBackgroundFill = 
            SKPaintFactory.Fill(SKColors.LightGray, DataTables.GetFloat(4));
        CardBorderStroke = 
            SKPaintFactory.Stroke(SKColors.Black, DataTables.GetFloat(4));
        CardPartBoundaryStroke = 
            SKPaintFactory.Stroke(SKColors.Black, DataTables.GetFloat(4));
        // The selection fill color is assembled from three table entries cast to bytes as its red,
        // green and blue channels.
        CardSelectionFill = SKPaintFactory.Fill(new SKColor((byte)DataTables.GetInt(0),
            (byte)DataTables.GetInt(3), (byte)DataTables.GetInt(4)), DataTables.GetFloat(4));
        CardTextForeground = 
            SKPaintFactory.Fill(SKColors.Black, DataTables.GetFloat(4));
        CardSelectionForeground = 
            SKPaintFactory.Fill(SKColors.White, DataTables.GetFloat(4));
        // Active and start card borders share a stroke width that differs from the other card
        // paints.
        CardActiveBorderStroke =
            SKPaintFactory.Stroke(SKColors.DarkBlue, DataTables.GetFloat(5));
        CardStartBorderStroke =
            SKPaintFactory.Stroke(SKColors.Cyan, DataTables.GetFloat(5));

        #endregion

        // Label options are created once and passed to GetLabelText and GetPlaceLabelText on every
        // label draw.
        _labelOptions = new MkLabelOptions();
    }

    /// <summary>
    /// When true, a selected placed part is filled with the selection color in GetPlaceColor.
    /// </summary>
    private bool _showSelection = false;
    /// <summary>
    /// When true, locked placed parts get a changed alpha in GetPlaceColor and a dashed plus solid
    /// outline in DrawPlace.
    /// </summary>
    private bool _showLock = false;
    private readonly MkLabelOptions _labelOptions;

    /// <summary>
    /// Maps label strings to text outline paths; every label method skips a part whose text is
    /// missing from it.
    /// </summary>
    private readonly SKTextPathCache _textPathCache;
    /// <summary>
    /// Public cache of per-part paths (clip, grainline, sew line, internal, internal cut and
    /// notch), looked up by part through TryGet in nearly every drawing method.
    /// </summary>
    public readonly SKShapeCache PieceShapes;
    private readonly SKColor _markerAreaForeground;
    private readonly SKColor _markerAreaBackground;
    private readonly SKColor _partLightForeground;
    private readonly SKColor _selectionBorderStroke;
    private readonly SKColor _selectionFill;
    private readonly SKColor _warningBorderStroke;
    private readonly SKColor _partFill;
    private readonly SKColor _partLabelBackground;
    private readonly SKColor _partLabelForeground;
    private readonly SKColor _highlightBorderStroke;

    private readonly float _labelStretch;
    private readonly float _shadeAmount;

    /// <summary>
    /// Card styling is held in public fields, so callers can read or replace them; the miniature
    /// methods stroke with CardPartBoundaryStroke as it is when they are called.
    /// </summary>
    public SKFont CardSizeFont;
    public SKPaint CardBackgroundFill;
    public SKPaint CardBorderStroke;
    public SKPaint CardPartBoundaryStroke;
    public SKPaint CardSelectionFill;
    public SKPaint CardTextForeground;
    public SKPaint CardSelectionForeground;
    public SKPaint CardActiveBorderStroke;
    public SKPaint CardStartBorderStroke;

    private const double LargeLabelWidthRatio = 0.28;
    private const double LargeLabelHeightRatio = 0.18;

    public bool ShowSelection
    {
        get => _showSelection;
        set => _showSelection = value;
    }

    public bool ShowLock
    {
        get => _showLock;
        set => _showLock = value;
    }

    /// <summary>
    /// Exposes the same options instance the painter passes to the label text methods, so changes
    /// to it show on the next label draw.
    /// </summary>
    public MkLabelOptions LabelOptions => _labelOptions;

    #endregion

    #region part colors

    /// <summary>
    /// Base color of a part: pink whenever its rotated geometry is not valid, otherwise a color
    /// taken from the part name and darkened for unflipped parts, so the two sides of the same
    /// piece get different shades.
    /// </summary>
    private SKColor GetPartColor(MkPart part)
    {
        if (!part.RealRotated.IsValid)
            return SKColors.Pink;

        var color = MkColors.FromName(part.Name);

        if (!part.Flipped)
            color = color.Darken(_shadeAmount);

        return color;
    }

    /// <summary>
    /// Spreads copies of one piece over lighter shades. The bundle size is rounded up for flipped
    /// parts and down for others, and only when that count exceeds a table threshold is the color
    /// lightened by (index mod min(count, table cap)) steps; e.g. a count of 5 with a larger cap
    /// turns index 7 into 7 % 5 = 2 steps.
    /// </summary>
    private SKColor GetVariantColor(SKColor color, MkPart part, int index)
    {
        var bundleSize = BundleSizeCalculator.Calculate(part.Group.Sizes, part.Name);
        var count = part.Flipped
            ? (int)Math.Ceiling(bundleSize)
            : (int)Math.Floor(bundleSize);

        if (count > DataTables.GetInt(1))
            color = color.Lighten(index % Math.Min(count, DataTables.GetInt(5)) * DataTables.GetFloat(6));

        return color;
    }

    /// <summary>
    /// Counts the parts in the group that come before this one and share both its piece and its
    /// flip state, starting from one table value and adding another for each match; the loop stops
    /// at this part, so its own position in the list sets the result.
    /// </summary>
    private static int GetPartIndex(MkPart part)
    {
        var index = DataTables.GetInt(0);

        foreach (var other in part.Group.Parts)
        {
            if (!ReferenceEquals(other.Piece, part.Piece))
                continue;

            if (other.Flipped != part.Flipped)
                continue;

            if (ReferenceEquals(other, part))
                break;

            index += DataTables.GetInt(1);
        }

        // Integer division by PieceCount, clamped below by a table value, so parts cut from the
        // same set of pieces share one index.
        return index / Math.Max(DataTables.GetInt(1), part.PieceCount);
    }

    /// <summary>
    /// Placed-part color built by stages, where later rules override earlier ones: the variant
    /// color, then translucent orange for overlap or out-of-bounds, then a table alpha for locked
    /// parts, then the selection fill which discards both, and finally a lighten step applied to
    /// whatever color is left once the order is met.
    /// </summary>
    private SKColor GetPlaceColor(MkPart part)
    {
        var color = GetVariantColor(GetPartColor(part), part, GetPartIndex(part));

        if (part.Overlapping || part.OutOfBounds)
            color = SKColors.Orange.WithAlpha((byte)DataTables.GetInt(2));

        if (ShowLock && part.Locked)
            color = color.WithAlpha((byte)DataTables.GetInt(6));

        if (ShowSelection && part.Selected)
            color = _selectionFill;

        if (part.PlaceCount >= part.OrderQuantity)
            color = color.Lighten(DataTables.GetFloat(7));

        return color;
    }

    #endregion

    /// <summary>
    /// Clear replaces every pixel inside the current clip with the marker-area foreground color,
    /// with no blending, so it has to run before anything else is drawn.
    /// </summary>
    public void DrawBackground(SKCanvas canvas)
    {
        canvas.Clear(_markerAreaForeground);
    }

    /// <summary>
    /// Fills the marker rectangle, built from MkSettings.Default.MarkerLength and the given width,
    /// with the area background, then draws three margin guides in the light part color; e.g.
    /// margin 5 puts horizontal lines at Top + 5 and Bottom - 5 and a vertical line at Left + 5.
    /// </summary>
    public void DrawMarkerDimension(SKCanvas canvas, 
        double markerWidth, double markerMargin)
    {
        using var areaFill = SKPaintFactory.Fill(_markerAreaBackground, DataTables.GetFloat(4));

        using var area = SKPaintFactory.Stroke(_partLightForeground, DataTables.GetFloat(4));
        using var marker = SKPaintFactory.Stroke(SKColors.Red, DataTables.GetFloat(4));
        using var marginLine = SKPaintFactory.Stroke(SKColors.Blue, DataTables.GetFloat(4));

        var bounds = new BoundsD(DataTables.GetDouble(0), DataTables.GetDouble(0), 
            MkSettings.Default.MarkerLength, markerWidth);
        
        canvas.DrawRect(bounds.ToSKRect(), areaFill);

        // The margin is cast to float once and reused for all three guides.
        var margin = (float)markerMargin;

        var markerTop = (float)bounds.Top + margin;

        canvas.DrawLine((float)bounds.Left, markerTop,
            (float)bounds.Right, markerTop, area);

        var marginX = (float)bounds.Left + margin;

        canvas.DrawLine(marginX, (float)bounds.Top, 
            marginX, (float)bounds.Bottom, area);

        var markerBottom = (float)bounds.Bottom - margin;

        canvas.DrawLine((float)bounds.Left, markerBottom,
            (float)bounds.Right, markerBottom, area);
    }

    /// <summary>
    /// Vertical guides that run from a table y value down to the marker width: the marker end and
    /// solution end only when the solution length exceeds a table threshold, and green lines at the
    /// left and right edge of every group's bounds.
    /// </summary>
    public void DrawMarkerEndLine(SKCanvas canvas, MkMarker marker)
    {
        using var markerWarningStroke = SKPaintFactory.Stroke(SKColors.Red, DataTables.GetFloat(4));
        using var markerBottomStroke = SKPaintFactory.Stroke(SKColors.Blue, DataTables.GetFloat(4));
        using var partBoundsTopStroke = SKPaintFactory.Stroke(SKColors.Green, DataTables.GetFloat(4));

        var y = DataTables.GetInt(0);

        var bottomY = (float)marker.Width;
        var markerEnd = (float)marker.Length;
        var solutionEnd = (float)marker.Solution.Length;

        // With a solution no longer than the threshold, neither end line is drawn, but the group
        // edges below are still drawn.
        if (solutionEnd > DataTables.GetFloat(4))
        {
            canvas.DrawLine(markerEnd, y, markerEnd, bottomY, markerWarningStroke);

            canvas.DrawLine(solutionEnd, y, solutionEnd, bottomY, markerBottomStroke);
        }

        foreach (var kvp in marker.Solution.GroupBounds)
        {
            var partBounds = kvp.Value;
            var left = (float)partBounds.Left;

            canvas.DrawLine(left, y, left, bottomY, partBoundsTopStroke);

            var right = (float)partBounds.Right;

            canvas.DrawLine(right, y, right, bottomY, partBoundsTopStroke);
        }
    }

    /// <summary>
    /// Fills each part that is still needed with its variant color; a paint is created and disposed
    /// for each part because every part can get a different color.
    /// </summary>
    public void DrawPartFill(SKCanvas canvas, IEnumerable<MkPart> parts)
    {
        // Reuses the sequence when it is already a read-only list and otherwise materializes it
        // once.
        var pieceParts = parts as IReadOnlyList<MkPart> 
                         ?? parts.ToList();

        foreach (var part in pieceParts)
        {
            // Parts whose order is already met get no fill at all, unlike DrawPlace, which
            // lightens them.
            if (part.PlaceCount >= part.OrderQuantity)
                continue;

            using var fillPaint = SKPaintFactory.Fill(
                GetVariantColor(GetPartColor(part), part, GetPartIndex(part)), DataTables.GetFloat(4));

            DrawPartFill(canvas, part, fillPaint);
        }
    }

    /// <summary>
    /// Fills one part's clip path with the given paint; nothing is drawn when the part has no cache
    /// entry or its clip path is null.
    /// </summary>
    public void DrawPartFill(SKCanvas canvas,
        MkPart part, SKPaint paint)
    {
        if (PieceShapes.TryGet(part, out var pieceShape))
        {
            var skPartClip = pieceShape?.ClipPath;
            if (skPartClip == null) return;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            // The part's own matrix is combined with a translation to its Position, and the
            // restore object undoes this when the method returns.
            var partMatrix = Matrix3x2d.Multiply(part.Matrix,
                Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            canvas.Concat(ref partMatrix);
            canvas.DrawPath(skPartClip, paint);
        }
    }

    /// <summary>
    /// Draws one part scaled into its card's miniature rectangle. The part is filled with its base
    /// color, or light gray once the summed order quantity has been placed, and then outlined with
    /// its grainline and drill-hole crosses using CardPartBoundaryStroke; excluded parts are not
    /// drawn.
    /// </summary>
    public void DrawCardMiniature(SKCanvas canvas, CardItem item,
        double scale = 0)
    {
        var part = item.Part;
        var parts = item.Parts;

        // Target count for the card: OrderQuantity summed over only those parts whose rounded
        // bundle size is above a table value, so parts that round below it do not raise the
        // target.
        var partCount = parts
            .Where(o => NumberRounder.Round(
                BundleSizeCalculator.Calculate(o.Group.Sizes, o.Name)) > DataTables.GetInt(0))
            .Sum(o => o.OrderQuantity);

        var finishedCount = item.PlaceCount;

        if (!item.Part.Excluded)
        {
            var color = GetPartColor(part);
            if (finishedCount >= partCount)
                color = SKColors.LightGray;

            using var fill = SKPaintFactory.Fill(color, DataTables.GetFloat(4));

            using var saveRestore = new SKAutoCanvasRestore(canvas);

            var newCardX = DataTables.GetDouble(0);
            var newCardY = DataTables.GetDouble(0);

            var partBounds = part.Bounds;
            var shapeBounds = new BoundsD(newCardX,
                newCardY, partBounds.Width, partBounds.Height);

            var cardBounds = item.MiniatureBounds;

            // When scale equals the table value, a fit scale is computed as the smaller of the
            // width and height ratios after an inset on each side, so the shape fits both ways;
            // e.g. a 120x80 card, inset i and a 40x10 shape give min((120-2i)/40, (80-2i)/10). A
            // part bounds width or height of zero makes this double division infinite or NaN.
            if (scale == DataTables.GetDouble(0))
            {
                var inset = DataTables.GetInt(7);
                scale = Math.Min((cardBounds.Width - inset - inset) / shapeBounds.Width,
                    (cardBounds.Height - inset - inset) / shapeBounds.Height);
            }

            // The scaled size feeds the final translation, which uses the room left over inside
            // the card.
            var scaledWidth = scale * shapeBounds.Width;
            var scaledHeight = scale * shapeBounds.Height;

            // Transform chain: the part matrix, then the uniform scale, then a move to the card's
            // top-left, then a scale by two table factors around the card center, then a shift by
            // a table fraction of the spare width and of the card height minus the spare height.
            var partMatrix = 
                Matrix3x2d.Multiply(
                    Matrix3x2d.Multiply(
                        Matrix3x2d.Multiply(
                            Matrix3x2d.Multiply(
                                part.Matrix, 
                                Matrix3x2d.CreateScale(scale, scale)),
                            Matrix3x2d.CreateTranslation(cardBounds.Left, cardBounds.Top)),
                        Matrix3x2d.CreateScale(DataTables.GetDouble(1), DataTables.GetDouble(2), cardBounds.Center())),
                    Matrix3x2d.CreateTranslation(
                        (cardBounds.Width - scaledWidth) * DataTables.GetDouble(3),
                        cardBounds.Height - (cardBounds.Height - scaledHeight) * DataTables.GetDouble(3)))
                .ToSKMatrix();

            canvas.Concat(ref partMatrix);

            // Fill goes before the stroke so the outline is not covered; grainline and drill holes
            // are drawn last, on top of the fill.
            if (PieceShapes.TryGet(part, out var pieceShape))
            {
                var skPartClip = pieceShape.ClipPath;
                if (skPartClip != null)
                {
                    canvas.DrawPath(skPartClip, fill);
                    canvas.DrawPath(skPartClip, CardPartBoundaryStroke);
                }

                var skPartGrainline = pieceShape.GrainlinePath;
                if (skPartGrainline != null)
                {
                    canvas.DrawPath(skPartGrainline, CardPartBoundaryStroke);
                }

                if (part.RealRotated.DrillHoles.Count > DataTables.GetInt(0))
                {
                    foreach (var drillHole in part.RealRotated.DrillHoles)
                    {
                        DrawDrillHole(canvas, drillHole, CardPartBoundaryStroke);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same miniature drawing as DrawCardMiniature, but the counts come from the card item itself,
    /// excluded parts return before any canvas state is saved, and a finished part keeps its own
    /// color lightened rather than turning gray.
    /// </summary>
    public void DrawPartCardMiniature(SKCanvas canvas, PartCardItem item,
        double scale = 0)
    {
        var part = item.Part;

        var orderQuantity = item.OrderQuantity;
        var placeCount = item.PlaceCount;

        if (item.Part.Excluded)
            return;

        var color = GetPartColor(part);
        // Lightens rather than replaces, so finished parts on these cards stay recognisable by
        // color.
        if (placeCount >= orderQuantity)
            color = color.Lighten(DataTables.GetFloat(7));

        using var fill = SKPaintFactory.Fill(color, DataTables.GetFloat(4));

        using var saveRestore = new SKAutoCanvasRestore(canvas);
        var newCardX = DataTables.GetDouble(0);
        var newCardY = DataTables.GetDouble(0);

        var partBounds = part.Bounds;
        var shapeBounds = new BoundsD(newCardX,
            newCardY, partBounds.Width, partBounds.Height);

        // Here the fit uses item.Bounds instead of a separate miniature rectangle, with the same
        // inset and fit rule as the card version.
        var cardBounds = item.Bounds;

        if (scale == DataTables.GetDouble(0))
        {
            var inset = DataTables.GetInt(7);
            scale = Math.Min((cardBounds.Width - inset - inset) / shapeBounds.Width,
                (cardBounds.Height - inset - inset) / shapeBounds.Height);
        }

        var scaledWidth = scale * shapeBounds.Width;
        var scaledHeight = scale * shapeBounds.Height;

        // Same five-step transform as the card miniature, anchored to item.Bounds.
        var partMatrix =
            Matrix3x2d.Multiply(
                Matrix3x2d.Multiply(
                    Matrix3x2d.Multiply(
                        Matrix3x2d.Multiply(
                            part.Matrix,
                            Matrix3x2d.CreateScale(scale, scale)),
                        Matrix3x2d.CreateTranslation(cardBounds.Left, cardBounds.Top)),
                    Matrix3x2d.CreateScale(DataTables.GetDouble(1), DataTables.GetDouble(2), cardBounds.Center())),
                Matrix3x2d.CreateTranslation(
                    (cardBounds.Width - scaledWidth) * DataTables.GetDouble(3),
                    cardBounds.Height - (cardBounds.Height - scaledHeight) * DataTables.GetDouble(3)))
            .ToSKMatrix();

        canvas.Concat(ref partMatrix);

        if (PieceShapes.TryGet(part, out var pieceShape))
        {
            var skPartClip = pieceShape.ClipPath;
            if (skPartClip != null)
            {
                canvas.DrawPath(skPartClip, fill);
                canvas.DrawPath(skPartClip, CardPartBoundaryStroke);
            }

            var skPartGrainline = pieceShape.GrainlinePath;
            if (skPartGrainline != null)
            {
                canvas.DrawPath(skPartGrainline, CardPartBoundaryStroke);
            }

            if (part.RealRotated.DrillHoles.Count > DataTables.GetInt(0))
            {
                foreach (var drillHole in part.RealRotated.DrillHoles)
                {
                    DrawDrillHole(canvas, drillHole, CardPartBoundaryStroke);
                }
            }
        }
    }

    /// <summary>
    /// Draws a large translucent text label over a card. The text path's own top-left is moved to
    /// the origin, scaled so it fills at most table fractions of the card width and height, and
    /// then moved to the card's minimum corner.
    /// </summary>
    public void DrawCardLargeLabel(SKCanvas canvas, CardItem item,
        Func<MkPart, string> getText)
    {
        var part = item.Part;

        var labelText = getText(part);

        // Blank text, a text missing from the cache, an empty path or a path whose width or height
        // is not above the table threshold all end the method before anything is saved or drawn;
        // the size checks also keep the scale division away from zero.
        if (string.IsNullOrWhiteSpace(labelText))
            return;

        if (!_textPathCache.TryGet(labelText, out var tp))
            return;

        if (tp is not { IsEmpty: false })
            return;

        var bounds = tp.Bounds;

        if (bounds.Width <= DataTables.GetFloat(4)) return;
        if (bounds.Height <= DataTables.GetFloat(4)) return;
        
        using var backgroundPaint = SKPaintFactory.Fill(SKColors.Black.WithAlpha(
            (byte)DataTables.GetInt(8)), DataTables.GetFloat(4));

        using var partRestore = new SKAutoCanvasRestore(canvas);

        var partBounds = item.Bounds;

        // The smaller ratio wins, so a long label is limited by width and a tall one by height.
        var scale = Math.Min(partBounds.Width * DataTables.GetDouble(4) / bounds.Width,
            partBounds.Height * DataTables.GetDouble(5) / bounds.Height);

        var origin = partBounds.Min;

        var labelMatrix = Matrix3x2d.Multiply(
            Matrix3x2d.Multiply(
                Matrix3x2d.CreateTranslation(-bounds.Left, -bounds.Top),
                Matrix3x2d.CreateScale(scale, scale)),
            Matrix3x2d.CreateTranslation(origin.X, origin.Y)).ToSKMatrix();

        canvas.Concat(ref labelMatrix);
        canvas.DrawPath(tp, backgroundPaint);
    }

    #region labels

    /// <summary>
    /// Draws every placed part in two passes. The first pass fills each part and adds lock and
    /// highlight outlines; the second draws all borders, so no border can be hidden under a
    /// neighbor's fill drawn later.
    /// </summary>
    public void DrawPlace(SKCanvas canvas, MkMarker marker)
    {
        using var borderStroke = SKPaintFactory.Stroke(SKColors.Black, DataTables.GetFloat(4));
        using var errorStroke = SKPaintFactory.Stroke(_warningBorderStroke, DataTables.GetFloat(4));
        using var groupStroke = SKPaintFactory.Stroke(SKColors.Green, DataTables.GetFloat(4));
        // Dash and scaled-width paints are created from the canvas, so they must be made per call
        // rather than stored.
        using var areaNormalDash = SKPaintFactory.Dash(canvas, _selectionBorderStroke, DataTables.GetFloat(8), DataTables.GetFloat(9));
        using var areaErrorDash = SKPaintFactory.Dash(canvas, _warningBorderStroke, DataTables.GetFloat(8), DataTables.GetFloat(9));
        using var lockStroke = SKPaintFactory.Stroke(_selectionBorderStroke,
            SKPaintFactory.ScaledWidth(canvas, DataTables.GetFloat(10)));
        using var highlightStroke = SKPaintFactory.Stroke(_highlightBorderStroke,
            SKPaintFactory.ScaledWidth(canvas, DataTables.GetFloat(10)));

        foreach (var part in marker.Places)
        {
            if (!PieceShapes.TryGet(part, out var pieceShape))
                continue;

            var clipPath = pieceShape.ClipPath;
            // Parts with a null or empty clip path are skipped in both passes.
            if (clipPath is not { IsEmpty: false })
                continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(part.PlaceMatrix,
                Matrix3x2d.CreateTranslation(part.PlacePosition.X, part.PlacePosition.Y)).ToSKMatrix();

            canvas.Concat(ref partMatrix);
            using var partFill = SKPaintFactory.Fill(GetPlaceColor(part), DataTables.GetFloat(4));

            canvas.DrawPath(pieceShape.ClipPath, partFill);

            // Locked parts get a dash, in the warning color when they overlap, and a solid line in
            // the selection color on top of it.
            if (_showLock && part.Locked)
            {
                var lockDash = part.Overlapping ? areaErrorDash : areaNormalDash;
                canvas.DrawPath(pieceShape.ClipPath, lockDash);
                canvas.DrawPath(pieceShape.ClipPath, lockStroke);
            }

            if (part.Highlighted)
            {
                canvas.DrawPath(pieceShape.ClipPath, highlightStroke);
            }
        }

        foreach (var part in marker.Places)
        {
            if (!PieceShapes.TryGet(part, out var pieceShape))
                continue;
            
            var clipPath = pieceShape.ClipPath;
            if (clipPath is not { IsEmpty: false })
                continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(part.PlaceMatrix,
                Matrix3x2d.CreateTranslation(part.PlacePosition.X, part.PlacePosition.Y)).ToSKMatrix();

            canvas.Concat(ref partMatrix);
            // Border choice: overlap gets the warning stroke first, then grouped parts (non-zero
            // GroupId) get green, and all others get black.
            var strokePaint = part.Overlapping
                ? errorStroke
                : part.GroupId != 0L ? groupStroke : borderStroke;

            canvas.DrawPath(clipPath, strokePaint);
        }
    }

    /// <summary>
    /// Outlines only grouped placed parts (non-zero GroupId) in violet with a canvas-scaled width;
    /// it draws nothing for ungrouped parts.
    /// </summary>
    public void DrawPlaceGroup(
        SKCanvas canvas, MkMarker marker)
    {
        var groupWidth = SKPaintFactory.ScaledWidth(canvas, DataTables.GetFloat(5));
        using var groupStroke = SKPaintFactory.Stroke(SKColors.Violet, groupWidth);

        foreach (var part in marker.Places)
        {
            if (!PieceShapes.TryGet(part, 
                out var pieceShape))
                continue;

            var clipPath = pieceShape.ClipPath;
            if (clipPath is not { IsEmpty: false })
                continue;

            if (part.GroupId != 0L)
            {
                using var partRestore = new SKAutoCanvasRestore(canvas);

                var partMatrix = Matrix3x2d.Multiply(part.PlaceMatrix,
                    Matrix3x2d.CreateTranslation(part.PlacePosition.X, part.PlacePosition.Y)).ToSKMatrix();

                canvas.Concat(ref partMatrix);
                canvas.DrawPath(pieceShape.ClipPath, groupStroke);
            }
        }
    }

    #endregion

    #region part main

    /// <summary>
    /// Outlines each unplaced part: active parts get a dash and a solid line in the selection
    /// color, and all others get a thin black border.
    /// </summary>
    public void DrawPartBoundary(SKCanvas canvas, IEnumerable<MkPart> parts)
    {
        var selectionWidth = SKPaintFactory.ScaledWidth(canvas, DataTables.GetFloat(10));
        using var borderStroke = SKPaintFactory.Stroke(SKColors.Black, DataTables.GetFloat(4));
        using var selectionStroke = SKPaintFactory.Stroke(_selectionBorderStroke, selectionWidth);
        using var selectionDash = SKPaintFactory.Dash(canvas, _selectionBorderStroke, DataTables.GetFloat(8), DataTables.GetFloat(9));

        foreach (var part in parts
                     .Where(part => part.PlaceCount < part.OrderQuantity))
        {
            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(part.Matrix,
                Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            canvas.Concat(ref partMatrix);

            if (part.Active)
            {
                if (PieceShapes.TryGet(part,
                    out var pieceShape))
                {
                    canvas.DrawPath(pieceShape.ClipPath, selectionDash);
                    canvas.DrawPath(pieceShape.ClipPath, selectionStroke);
                }

                // Skips the black border, so an active part shows only the selection outline.
                continue;
            }

            if (!PieceShapes.TryGet(part, out var pieceShape1))
                continue;

            canvas.DrawPath(pieceShape1.ClipPath, borderStroke);
        }
    }

    /// <summary>
    /// Black grainline for each part that is still needed; parts with no cache entry or a null or
    /// empty grainline path are skipped before the canvas is saved.
    /// </summary>
    public void DrawPartGrainline(SKCanvas canvas, IEnumerable<MkPart> parts)
    {
        using var blackStroke = SKPaintFactory.Stroke(SKColors.Black, DataTables.GetFloat(4));

        foreach (var part in parts
                     .Where(part => part.PlaceCount < part.OrderQuantity))
        {
            if (!PieceShapes.TryGet(part, out var shape))
                continue;

            var grainLineShape = shape.GrainlinePath;
            if (grainLineShape is not { IsEmpty: false }) continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(
                part.Matrix, Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            canvas.Concat(ref partMatrix);

            canvas.DrawPath(grainLineShape, blackStroke);
        }
    }

    /// <summary>
    /// Same as DrawPartGrainline but for placed parts, in blue and using the place transform.
    /// </summary>
    public void DrawPlaceGrainline(SKCanvas canvas, MkMarker marker)
    {
        using var blueStroke = SKPaintFactory.Stroke(SKColors.Blue, DataTables.GetFloat(4));

        foreach (var part in marker.Places)
        {
            if (!PieceShapes.TryGet(part, out var shape))
                continue;

            var grainLineShape = shape.GrainlinePath;

            if (grainLineShape is not { IsEmpty: false }) continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(
                part.PlaceMatrix,
                Matrix3x2d.CreateTranslation(part.PlacePosition.X, part.PlacePosition.Y)).ToSKMatrix();

            canvas.Concat(ref partMatrix);

            canvas.DrawPath(grainLineShape, blueStroke);

        }
    }

    /// <summary>
    /// Red sew lines for parts that are still needed, skipped when the path is null or empty.
    /// </summary>
    public void DrawPartSewLines(SKCanvas canvas, IEnumerable<MkPart> parts)
    {
        using var redStroke = SKPaintFactory.Stroke(SKColors.Red, DataTables.GetFloat(4));

        foreach (var part in parts
                     .Where(part => part.PlaceCount < part.OrderQuantity))
        {
            if (!PieceShapes.TryGet(part, out var shape))
                continue;

            var sewLineShape = shape.SewLinePath;

            if (sewLineShape == null || sewLineShape.IsEmpty) continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(
                part.Matrix, Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            canvas.Concat(ref partMatrix);
            canvas.DrawPath(sewLineShape, redStroke);
        }
    }

    /// <summary>
    /// Red sew lines for placed parts, using the place transform.
    /// </summary>
    public void DrawPlaceSewLines(SKCanvas canvas, MkMarker marker)
    {
        using var redStroke = SKPaintFactory.Stroke(SKColors.Red, DataTables.GetFloat(4));

        foreach (var part in marker.Places)
        {
            if (!PieceShapes.TryGet(part, out var shape))
                continue;

            var sewLineShape = shape.SewLinePath;

            if (sewLineShape == null || sewLineShape.IsEmpty) continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(part.PlaceMatrix,
                Matrix3x2d.CreateTranslation(part.PlacePosition.X, part.PlacePosition.Y)).ToSKMatrix();

            canvas.Concat(ref partMatrix);
            canvas.DrawPath(sewLineShape, redStroke);
        }
    }

    /// <summary>
    /// Outlines the buffer polygon of each part that has a non-zero buffer relative to the table
    /// value and is still needed. Only the Position translation is applied, so the BufferPath
    /// points are used without part.Matrix.
    /// </summary>
    public void DrawPartBuffer(SKCanvas canvas, IEnumerable<MkPart> parts)
    {
        using var blueStroke = SKPaintFactory.Stroke(_partFill, DataTables.GetFloat(4));

        foreach (var part in parts)
        {
            if (part.Buffer == DataTables.GetDouble(0)) continue;
            if (part.PlaceCount >= part.OrderQuantity) continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.CreateTranslation(part.Position).ToSKMatrix();
            canvas.Concat(ref partMatrix);

            var t2Ds = part.Outline.BufferPath.Select(o => o.ToSKPoint()).ToArray();
            using var p2Path = 
                new SKPathBuilder();

            // Whether the polygon is closed is decided by a table value being non-zero.
            p2Path.AddPoly(t2Ds, DataTables.GetInt(1) != 0);

            using var path = p2Path.Detach();
            canvas.DrawPath(path, blueStroke);
        }
    }

    /// <summary>
    /// Buffer outlines for placed parts. No matrix is applied, so PlaceOutline.BufferPath points
    /// are drawn in the canvas's current coordinates.
    /// </summary>
    public void DrawPlaceBuffer(SKCanvas canvas, MkMarker marker)
    {
        using var blueStroke = SKPaintFactory.Stroke(_partFill, DataTables.GetFloat(4));

        foreach (var part in marker.Places
                     .Where(part => part.Buffer != DataTables.GetDouble(0)))
        {
            using var partRestore = new SKAutoCanvasRestore(canvas);

            var t2Ds = part.PlaceOutline.BufferPath.Select(o => o.ToSKPoint()).ToArray();
            using var p2Path = new SKPathBuilder();

            p2Path.AddPoly(t2Ds, DataTables.GetInt(1) != 0);

            using var path = p2Path.Detach();
            canvas.DrawPath(path, blueStroke);
        }
    }

    /// <summary>
    /// Internal lines of parts that are still needed, stroked with the label background color.
    /// </summary>
    public void DrawPartInternals(SKCanvas canvas, IEnumerable<MkPart> parts)
    {
        using var blackStroke = SKPaintFactory.Stroke(_partLabelBackground, DataTables.GetFloat(4));

        foreach (var part in parts
                     .Where(part => part.PlaceCount < part.OrderQuantity))
        {
            if (!PieceShapes.TryGet(part, out var shape))
                continue;

            var internalShape = shape.InternalPath;

            if (internalShape is not { IsEmpty: false }) continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(
                part.Matrix, Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            canvas.Concat(ref partMatrix);
            canvas.DrawPath(internalShape, blackStroke);
        }
    }

    /// <summary>
    /// Internal cut lines of parts that are still needed, in blue.
    /// </summary>
    public void DrawPartInternalCuts(SKCanvas canvas, IEnumerable<MkPart> parts)
    {
        using var blueStroke = SKPaintFactory.Stroke(SKColors.Blue, DataTables.GetFloat(4));

        foreach (var part in parts
                     .Where(part => part.PlaceCount < part.OrderQuantity))
        {
            if (!PieceShapes.TryGet(part, out var shape))
                continue;

            var internalShape = shape.InternalCutPath;

            if (internalShape is not { IsEmpty: false }) continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(
                part.Matrix, Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            canvas.Concat(ref partMatrix);
            canvas.DrawPath(internalShape, blueStroke);
        }
    }

    #endregion
    
    #region part marker

    /// <summary>
    /// Internal lines of placed parts, drawn with the place transform.
    /// </summary>
    public void DrawPlaceInternals(
        SKCanvas canvas, MkMarker marker)
    {
        using var blackStroke = SKPaintFactory.Stroke(_partLabelBackground, DataTables.GetFloat(4));

        foreach (var part in marker.Places)
        {
            if (!PieceShapes.TryGet(part, out var shape))
                continue;

            var internalShape = shape.InternalPath;

            if (internalShape is not { IsEmpty: false }) continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(
                part.PlaceMatrix, Matrix3x2d.CreateTranslation(part.PlacePosition.X, part.PlacePosition.Y)).ToSKMatrix();

            canvas.Concat(ref partMatrix);
            canvas.DrawPath(internalShape, blackStroke);
        }
    }

    /// <summary>
    /// Internal cut lines of placed parts in blue, drawn with the place transform.
    /// </summary>
    public void DrawPlaceInternalCuts(SKCanvas canvas, MkMarker marker)
    {
        using var blueStroke = SKPaintFactory.Stroke(SKColors.Blue, DataTables.GetFloat(4));

        foreach (var part in marker.Places)
        {
            if (!PieceShapes.TryGet(part, out var shape))
                continue;

            var internalShape = shape.InternalCutPath;

            if (internalShape is not { IsEmpty: false }) continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(part.PlaceMatrix,
                Matrix3x2d.CreateTranslation(part.PlacePosition.X, part.PlacePosition.Y)).ToSKMatrix();

            canvas.Concat(ref partMatrix);
            canvas.DrawPath(internalShape, blueStroke);
        }
    }

    /// <summary>
    /// Draws notches of unplaced parts from raw geometry rather than the cache: a red line from
    /// each notch position along its direction vector, plus a circle at the position with a table
    /// radius; e.g. position (10,4) and direction (0,3) give a line to (10,7).
    /// </summary>
    public void DrawNotches(SKCanvas canvas, IEnumerable<MkPart> parts)
    {
        using var redStroke = SKPaintFactory.Stroke(SKColors.Red, DataTables.GetFloat(4));

        foreach (var part in parts
                     .Where(part => part.PlaceCount < part.OrderQuantity))
        {
            var np = part;

            if (np.RealRotated.Notches.Count == 0)
                continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(
                part.Matrix, Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            canvas.Concat(ref partMatrix);

            foreach (var notch in np.RealRotated.Notches)
            {
                var x1 = (float)notch.Position.X;
                var y1 = (float)notch.Position.Y;
                var x2 = x1 + (float)notch.Direction.X;
                var y2 = y1 + (float)notch.Direction.Y;

                canvas.DrawLine(x1, y1, x2, y2, redStroke);

                canvas.DrawCircle(x1, y1, DataTables.GetFloat(3), redStroke);
            }
        }
    }

    /// <summary>
    /// Placed-part notches come from the cached NotchPath in blue, so a part with notches but no
    /// cached path shows nothing here.
    /// </summary>
    public void DrawNotches(SKCanvas canvas, MkMarker marker)
    {
        using var blueStroke = SKPaintFactory.Stroke(SKColors.Blue, DataTables.GetFloat(4));

        foreach (var part in marker.Places
                     .Where(part => part.RealRotated.Notches.Count != 0))
        {
            if (!PieceShapes.TryGet(part,
                out var shape))
                continue;

            var notchShape = shape.NotchPath;
            if (notchShape is not { IsEmpty: false })
                continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(part.PlaceMatrix,
                Matrix3x2d.CreateTranslation(part.PlacePosition.X, part.PlacePosition.Y)).ToSKMatrix();

            canvas.Concat(ref partMatrix);
            canvas.DrawPath(notchShape, blueStroke);
        }
    }

    /// <summary>
    /// Blue drill-hole crosses for parts that have holes and are still needed, in the part's
    /// transformed space.
    /// </summary>
    public void DrawDrillHoles(SKCanvas canvas, IEnumerable<MkPart> parts)
    {
        using var blueStroke = SKPaintFactory.Stroke(SKColors.Blue, DataTables.GetFloat(4));

        foreach (var part in parts)
        {
            var drillHole = part;

            if (drillHole.RealRotated.DrillHoles.Count == 0
                || part.PlaceCount >= part.OrderQuantity)
                continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(
                part.Matrix, Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            canvas.Concat(ref partMatrix);

            foreach (var pathDrillHole in drillHole.RealRotated.DrillHoles)
            {
                DrawDrillHole(canvas, pathDrillHole, blueStroke);
            }
        }
    }

    /// <summary>
    /// Blue drill-hole crosses for every placed part that has holes, drawn with the place
    /// transform.
    /// </summary>
    public void DrawDrillHoles(SKCanvas canvas, MkMarker marker)
    {
        using var blueStroke = SKPaintFactory.Stroke(SKColors.Blue, DataTables.GetFloat(4));

        foreach (var part in marker.Places)
        {
            var drillHole = part;

            if (drillHole.RealRotated.DrillHoles.Count == 0)
                continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(
                part.PlaceMatrix, Matrix3x2d.CreateTranslation(part.PlacePosition.X, part.PlacePosition.Y)).ToSKMatrix();

            canvas.Concat(ref partMatrix);

            foreach (var pathDrillHole in drillHole.RealRotated.DrillHoles)
            {
                DrawDrillHole(canvas, pathDrillHole, blueStroke);
            }
        }
    }

    /// <summary>
    /// Plus-shaped cross with arms of table half-length d around the hole center; e.g. center
    /// (10,20) with d = 2 gives lines (10,18)-(10,22) and (8,20)-(12,20).
    /// </summary>
    public void DrawDrillHole(SKCanvas canvas, 
        MkDrillHole drillHole, SKPaint paint)
    {
        var centerX = (float)drillHole.Center.X;
        var centerY = (float)drillHole.Center.Y;

        var d = DataTables.GetFloat(11);

        canvas.DrawLine(centerX, centerY - d, 
            centerX, centerY + d, paint);

        canvas.DrawLine(centerX - d, centerY, 
            centerX + d, centerY, paint);
    }

    #endregion

    /// <summary>
    /// Draws each unplaced part's label text as a filled black path. The text is scaled from a
    /// table font size to a table target size, stretched, scaled by table factors, and moved to the
    /// outline label point plus the part Position; part.Matrix is not applied.
    /// </summary>
    public void DrawPartLabel(SKCanvas canvas,
        IEnumerable<MkPart> parts)
    {
        var labelSize = DataTables.GetFloat(3);
        // The ratio of two table values converts the cached text path size to the drawn label
        // size.
        var labelScale = DataTables.GetFloat(12) / labelSize;

        var labelStretch = _labelStretch;

        using var backgroundPaint = SKPaintFactory.Fill(SKColors.Black, DataTables.GetFloat(4));

        foreach (var part in parts
                     .Where(part => part.PlaceCount < part.OrderQuantity))
        {
            using var textRestore = new SKAutoCanvasRestore(canvas);

            var textPosition = part.Outline.LabelPoint.ToSKPoint();

            var textMatrix = Matrix3x2d.Multiply(Matrix3x2d.Multiply(Matrix3x2d.Multiply(Matrix3x2d.Multiply(
                        Matrix3x2d.CreateScale(labelScale, labelScale),
                        Matrix3x2d.CreateScale(labelStretch, labelStretch)),
                        Matrix3x2d.CreateScale(DataTables.GetDouble(1), DataTables.GetDouble(2))),
                        Matrix3x2d.CreateTranslation(textPosition.X, textPosition.Y)),
                        Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            var partPathText = part.GetLabelText(LabelOptions);

            // The matrix is applied before the cache lookup, and the restore undoes it even when
            // the text is missing and the loop continues.
            canvas.Concat(ref textMatrix);

            if (!_textPathCache.TryGet(partPathText, out var tp)) continue;

            canvas.DrawPath(tp, backgroundPaint);
        }
    }

    /// <summary>
    /// Label for each placed part at its PlaceOutline label point, with no extra position
    /// translation.
    /// </summary>
    public void DrawPlaceLabel(SKCanvas canvas, MkMarker marker)
    {
        var labelSize = DataTables.GetFloat(3);
        var labelScale = DataTables.GetFloat(12) / labelSize;

        var labelStretch = _labelStretch;

        using var backgroundPaint = SKPaintFactory.Fill(SKColors.Black, DataTables.GetFloat(4));

        foreach (var part in marker.Places)
        {
            using var textRestore = new SKAutoCanvasRestore(canvas);

            var textPosition = part.PlaceOutline.LabelPoint.ToSKPoint();

            var textMatrix = Matrix3x2d.Multiply(Matrix3x2d.Multiply(Matrix3x2d.Multiply(
                        Matrix3x2d.CreateScale(labelScale, labelScale),
                        Matrix3x2d.CreateScale(labelStretch, labelStretch)),
                        Matrix3x2d.CreateScale(DataTables.GetDouble(1), DataTables.GetDouble(2))),
                        Matrix3x2d.CreateTranslation(textPosition.X, textPosition.Y)).ToSKMatrix();

            var partPathText = part.GetPlaceLabelText(LabelOptions);

            canvas.Concat(ref textMatrix);

            if (!_textPathCache.TryGet(partPathText, out var tp)) continue;

            canvas.DrawPath(tp, backgroundPaint);
        }
    }

    /// <summary>
    /// Like DrawPartLabel but enlarged by an extra table factor, drawn in translucent black, with
    /// the text supplied by the caller; blank text skips the part.
    /// </summary>
    public void DrawPartLargeLabel(SKCanvas canvas,
        IEnumerable<MkPart> parts, Func<MkPart, string> getText)
    {
        var labelSize = DataTables.GetFloat(3);
        var labelScale = DataTables.GetFloat(12) / labelSize * DataTables.GetFloat(9);
        var labelStretch = _labelStretch;
        using var backgroundPaint = SKPaintFactory.Fill(
            SKColors.Black.WithAlpha((byte)DataTables.GetInt(8)), DataTables.GetFloat(4));
        
        foreach (var part in parts
                     .Where(part => part.PlaceCount < part.OrderQuantity))
        {
            var labelText = getText(part);
            
            if (string.IsNullOrWhiteSpace(labelText))
                continue;

            using var textRestore = new SKAutoCanvasRestore(canvas);

            var textPosition = part.Outline.LabelPoint.ToSKPoint();

            var textMatrix = Matrix3x2d.Multiply(Matrix3x2d.Multiply(Matrix3x2d.Multiply(Matrix3x2d.Multiply(
                        Matrix3x2d.CreateScale(labelScale, labelScale),
                        Matrix3x2d.CreateScale(labelStretch, labelStretch)),
                        Matrix3x2d.CreateScale(DataTables.GetDouble(1), DataTables.GetDouble(2))),
                        Matrix3x2d.CreateTranslation(textPosition.X, textPosition.Y)),
                        Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            canvas.Concat(ref textMatrix);

            if (!_textPathCache.TryGet(labelText, out var tp))
                continue;

            canvas.DrawPath(tp, backgroundPaint);
        }
    }

    #region annotations

    /// <summary>
    /// Draws one annotation at its own position, size and angle through TextPainter; blank text
    /// draws nothing. Coordinates are in whatever space the canvas matrix is in when it is called.
    /// </summary>
    public void DrawAnnotation(SKCanvas canvas, 
        MkAnnotation annotation, SKColor color)
    {
        var text = annotation.Text;
        if (string.IsNullOrWhiteSpace(text)) return;

        var size = (float)annotation.Size;

        var x = (float)annotation.X;
        var angle = (float)annotation.Angle;
        var y = (float)annotation.Y;

        TextPainter.DrawText(canvas, size, x, y, angle, text, color);
    }

    /// <summary>
    /// Annotations of parts that are still needed and have at least one annotation, in the part's
    /// transformed space.
    /// </summary>
    public void DrawPartAnnotation(
        SKCanvas canvas, IEnumerable<MkPart> parts)
    {
        foreach (var part in parts
                     .Where(part => part.PlaceCount < part.OrderQuantity)
                     .Where(part => part.RealRotated.Annotations.Count != 0))
        {
            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(
                part.Matrix, Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            canvas.Concat(ref partMatrix);

            foreach (var annotation in part.RealRotated.Annotations)
            {
                DrawAnnotation(canvas, annotation, _partLabelForeground);
            }
        }
    }

    /// <summary>
    /// Annotations of placed parts, drawn with the place transform.
    /// </summary>
    public void DrawPlaceAnnotation(SKCanvas canvas, MkMarker marker)
    {
        using var blackStroke = SKPaintFactory.Stroke(_partLabelForeground, DataTables.GetFloat(4));
        using var redStroke = SKPaintFactory.Stroke(SKColors.Red, DataTables.GetFloat(4));

        foreach (var part in marker.Places
                     .Where(part => part.RealRotated.Annotations.Count != 0))
        {
            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(part.PlaceMatrix,
                Matrix3x2d.CreateTranslation(part.PlacePosition.X, part.PlacePosition.Y)).ToSKMatrix();

            canvas.Concat(ref partMatrix);

            foreach (var annotation in part.RealRotated.Annotations)
            {
                DrawAnnotation(canvas, annotation, _partLabelForeground);
            }
        }
    }

    #endregion

    #region interactions

    /// <summary>
    /// Outlines a part being dragged so that its bounds center lands at position plus the center
    /// offset; e.g. bounds Min (10,5) with Center() (20,10) and position (100,50) give pos (120,60)
    /// and a translation of (110,55). A part with no cache entry or an empty clip path draws
    /// nothing.
    /// </summary>
    public void DrawPartDrop(SKCanvas canvas,
        MkPart part, Vector2d position)
    {
        if (!PieceShapes.TryGet(part,
            out var pieceShape))
            return;

        var path = pieceShape.ClipPath;

        if (path is not { IsEmpty: false }) return;

        using var stroke = SKPaintFactory.Stroke(SKColors.Black, DataTables.GetFloat(4));

        using var partRestore = new SKAutoCanvasRestore(canvas);

        var partMatrix = part.Matrix;
        var partBounds = part.Bounds;
        var pos = position + partBounds.Center();

        var partMatrix2 = Matrix3x2d.Multiply(partMatrix, 
            Matrix3x2d.CreateTranslation(pos - partBounds.Min)).ToSKMatrix();

        canvas.Concat(ref partMatrix2);

        canvas.DrawPath(path, stroke);
    }

    /// <summary>
    /// Drag preview for placed parts: each one is outlined in black at its PlacePosition shifted by
    /// move, without changing the part itself.
    /// </summary>
    public void DrawPlaceDrop(SKCanvas canvas,
        IEnumerable<MkPart> places, Vector2d move)
    {
        using var blackStroke = SKPaintFactory.Stroke(SKColors.Black, DataTables.GetFloat(4));

        foreach (var place in places)
        {
            if (!PieceShapes.TryGet(place, out var pieceShape))
                continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var plPosition = place.PlacePosition + move;
            var p2Matrix = Matrix3x2d.Multiply(place.PlaceMatrix,
                Matrix3x2d.CreateTranslation(plPosition.X, plPosition.Y)).ToSKMatrix();

            canvas.Concat(ref p2Matrix);
            canvas.DrawPath(pieceShape.ClipPath, blackStroke);
        }
    }

    /// <summary>
    /// Red translucent fill and scaled red outline for each part that is still needed and has a
    /// non-null clip path.
    /// </summary>
    public void DrawPartHighlight(
        SKCanvas canvas, IEnumerable<MkPart> parts)
    {
        using var highlightFill = SKPaintFactory.Fill(SKColors.Red.WithAlpha(
            (byte)DataTables.GetInt(2)), DataTables.GetFloat(4));

        using var highlightStroke = SKPaintFactory.Stroke(SKColors.Red,
            SKPaintFactory.ScaledWidth(canvas, DataTables.GetFloat(10)));
        
        foreach (var part in parts
                     .Where(part => part.PlaceCount < part.OrderQuantity))
        {
            if (!PieceShapes.TryGet(part,
                out var pieceShape))
                continue;

            var partBackground = pieceShape.ClipPath;

            if (partBackground == null) continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(part.Matrix,
                Matrix3x2d.CreateTranslation(part.Position)).ToSKMatrix();

            canvas.Concat(ref partMatrix);

            canvas.DrawPath(partBackground, highlightFill);
            canvas.DrawPath(partBackground, highlightStroke);
        }
    }

    /// <summary>
    /// Same red highlight for the given places, using their place transforms.
    /// </summary>
    public void DrawPlaceHighlight(SKCanvas canvas,
        MkMarker marker, IEnumerable<MkPart> places)
    {
        using var highlightFill = SKPaintFactory.Fill(SKColors.Red.WithAlpha( 
            (byte)DataTables.GetInt(2)), DataTables.GetFloat(4));

        using var highlightStroke = SKPaintFactory.Stroke(SKColors.Red, 
            SKPaintFactory.ScaledWidth(canvas, DataTables.GetFloat(10)));

        foreach (var place in places)
        {
            if (!PieceShapes.TryGet(place,
                out var pieceShape))
                continue;

            var placeBackground = pieceShape.ClipPath;

            if (placeBackground == null) continue;

            using var partRestore = new SKAutoCanvasRestore(canvas);

            var partMatrix = Matrix3x2d.Multiply(place.PlaceMatrix,
                Matrix3x2d.CreateTranslation(place.PlacePosition.X, place.PlacePosition.Y)).ToSKMatrix();

            canvas.Concat(ref partMatrix);

            canvas.DrawPath(placeBackground, highlightFill);
            canvas.DrawPath(placeBackground, highlightStroke);
        }
    }

    /// <summary>
    /// Outlines every placed part's raw PlaceOutline polygon in red with no matrix applied, so the
    /// points are used in the canvas's current coordinates.
    /// </summary>
    public void DrawBorderland(SKCanvas canvas, MkMarker marker)
    {
        using var redStroke = SKPaintFactory.Stroke(SKColors.Red, DataTables.GetFloat(4));

        foreach (var part in marker.Places)
        {
            using var partRestore = new SKAutoCanvasRestore(canvas);

            var t2Ds = part.PlaceOutline.Path.Select(o => o.ToSKPoint()).ToArray();
            using var p2Path = new SKPathBuilder();

            p2Path.AddPoly(t2Ds, DataTables.GetInt(1) != 0);

            using var path = p2Path.Detach();
            canvas.DrawPath(path, redStroke);
        }
    }

    public void DrawPlaceDebug(SKCanvas canvas, MkMarker marker)
    {
    }

    #endregion
}
