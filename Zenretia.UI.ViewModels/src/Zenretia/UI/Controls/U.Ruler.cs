/*
 * Draws a horizontal or vertical measuring ruler whose ticks follow a view transform, so they line
 * up with zoomed and panned content. On each render, GetViewTransform reduces ViewTransform to a
 * uniform scale plus a translation and adds the control's offset from its visual parent on the
 * cross axis. OnRender inverts that result to find which content coordinates are visible,
 * RoundToNiceNumber picks a round major spacing in the chosen unit, and ticks and labels are
 * mapped back to the screen through the forward transform. Every property registered here uses
 * AffectsRender, so changing any of them redraws the ruler.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zenretia.Common;

namespace Zenretia.UI.Controls;

public class Ruler : Control
{
    public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(nameof(Orientation), typeof(Orientation),
                                                                                                typeof(Ruler), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsRender));

    public Orientation Orientation
    {
        get => (Orientation)GetValue(OrientationProperty);
        set => SetValue(OrientationProperty, value);
    }

    public static readonly DependencyProperty IgnorePixelScalingProperty = DependencyProperty.Register(nameof(IgnorePixelScaling), typeof(bool), typeof(Ruler),
                                                                                                        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

    public bool IgnorePixelScaling
    {
        get => (bool)GetValue(IgnorePixelScalingProperty);
        set => SetValue(IgnorePixelScalingProperty, value);
    }

    private static readonly DependencyProperty ScaleUnitProperty = DependencyProperty.Register(nameof(ScaleUnit), typeof(LengthUnit), typeof(Ruler),
                                                                                new FrameworkPropertyMetadata(LengthUnit.Px, FrameworkPropertyMetadataOptions.AffectsRender));

    [System.ComponentModel.Category("Scale")]
    public LengthUnit ScaleUnit
    {
        get => (LengthUnit)GetValue(ScaleUnitProperty);
        set => this.SetValue(ScaleUnitProperty, value);
    }

    public static readonly DependencyProperty ScaleBottomRightProperty = DependencyProperty.Register(nameof(ScaleBottomRight), typeof(bool), typeof(Ruler),
                                                                                                      new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

    [System.ComponentModel.Category("Scale")]
    public bool ScaleBottomRight
    {
        get => (bool)GetValue(ScaleBottomRightProperty);
        set => SetValue(ScaleBottomRightProperty, value);
    }

    public static readonly DependencyProperty SclaeAlignElementProperty = DependencyProperty.Register(nameof(ScaleAlignElement), typeof(UIElement), typeof(Ruler),
                                                                                                      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

    [System.ComponentModel.Category("Scale")]
    public UIElement? ScaleAlignElement
    {
        get => (UIElement)GetValue(SclaeAlignElementProperty);
        set => SetValue(SclaeAlignElementProperty, value);
    }

    public static readonly DependencyProperty ViewTransformProperty = DependencyProperty.Register(nameof(ViewTransform), typeof(Transform), typeof(Ruler),
                                                                                                  new FrameworkPropertyMetadata(Transform.Identity, FrameworkPropertyMetadataOptions.AffectsRender));

    [System.ComponentModel.Category("Scale")]
    public Transform ViewTransform
    {
        get => (Transform)GetValue(ViewTransformProperty);
        set => SetValue(ViewTransformProperty, value);
    }

    /// <summary>
    /// The ruler never takes keyboard focus, and clipping keeps the first tick, which starts one
    /// step before the visible edge, and any overhanging label inside the strip.
    /// </summary>
    static Ruler()
    {
        FocusableProperty.OverrideMetadata(typeof(Ruler), new FrameworkPropertyMetadata(false));
        ClipToBoundsProperty.OverrideMetadata(typeof(Ruler), new FrameworkPropertyMetadata(true));
    }

    private const double DefaultGap = 2d;

    private Pen? tickPen;

    /// <summary>
    /// The pen is created once with thickness 1, but its brush is set from Foreground on every
    /// call, so a Foreground change shows on the next render.
    /// </summary>
    private Pen GetTickPen()
    {
        this.tickPen ??= new Pen { Thickness = 1 };
        this.tickPen.Brush = this.Foreground;

        return this.tickPen;
    }

    private Typeface? labelTypeface;

    /// <summary>
    /// The typeface is built from the font properties on the first call and the same instance is
    /// returned afterwards.
    /// </summary>
    private Typeface GetTypeface()
    {
        this.labelTypeface ??= new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);
        return this.labelTypeface;
    }

    /// <summary>
    /// Example: a ViewTransform that scales by 2 and translates by (50, 10) gives origin (50, 10)
    /// and unit (2, 2), so the result scales both axes by 2, moves by (50, 10) and then adds the
    /// parent offset on the cross axis only.
    /// </summary>
    public Transform GetViewTransform()
    {
        double offsetX = 0.0, offsetY = 0.0;
        if (this.VisualParent is Visual parent)
        {
            // Only the translation part of the parent-to-ruler mapping is kept, which lets the
            // ruler sit anywhere inside its parent.
            var parentTransform = (MatrixTransform)parent.TransformToDescendant(this);
            offsetX = parentTransform.Value.OffsetX;
            offsetY = parentTransform.Value.OffsetY;
        }

        var transform = this.ViewTransform;
        var origin = transform.Transform(new Point(0, 0));
        var unit = transform.Transform(new Point(1, 1)) - origin;
        // Only the component along the ruler sets the scale, and the same factor is applied to
        // both axes.
        var steScale = this.Orientation == Orientation.Horizontal ? unit.X : unit.Y;
        const double gap = 1;
        var scaleFactor = steScale * gap;

        TransformGroup result = new();
        result.Children.Add(new ScaleTransform(scaleFactor, scaleFactor));
        result.Children.Add(new TranslateTransform(origin.X, origin.Y));
        // A horizontal ruler takes only the vertical parent offset, so tick x positions depend on
        // the view alone, and the vertical case mirrors this.
        if (this.Orientation == Orientation.Horizontal)
        {
            result.Children.Add(new TranslateTransform(0, offsetY));
        }
        else
        {
            result.Children.Add(new TranslateTransform(offsetX, 0));
        }

        return result;
    }

    protected override void OnRender(DrawingContext dc)
    {
        base.OnRender(dc);

        // A collapsed or unmeasured control draws nothing.
        if (this.ActualWidth <= 0 || this.ActualHeight <= 0)
        {
            return;
        }

        // This is a reference comparison with the shared Transparent brush, so only that exact
        // instance skips the fill.
        if (this.Background != System.Windows.Media.Brushes.Transparent)
        {
            dc.DrawRectangle(this.Background, null, new Rect(0, 0, this.RenderSize.Width, this.RenderSize.Height));
        }

        if (this.BorderBrush != System.Windows.Media.Brushes.Transparent)
        {
            var p1 = new Point(0, 0);
            var p2 = new Point(0, this.RenderSize.Height);
            var p3 = new Point(this.RenderSize.Width, 0);
            var p4 = new Point(this.RenderSize.Width, this.RenderSize.Height);
            // Each side is a separate line centred on the edge with its own thickness, so about
            // half of each line falls outside the bounds and is clipped.
            if (this.BorderThickness.Left > 0)
            {
                dc.DrawLine(new Pen(this.BorderBrush, this.BorderThickness.Left), p1, p2);
            }

            if (this.BorderThickness.Top > 0)
            {
                dc.DrawLine(new Pen(this.BorderBrush, this.BorderThickness.Top), p1, p3);
            }

            if (this.BorderThickness.Right > 0)
            {
                dc.DrawLine(new Pen(this.BorderBrush, this.BorderThickness.Right), p3, p4);
            }

            if (this.BorderThickness.Bottom > 0)
            {
                dc.DrawLine(new Pen(this.BorderBrush, this.BorderThickness.Bottom), p2, p4);
            }
        }

        var viewTransform = this.GetViewTransform();

        // The inverse maps the visible screen span back to content coordinates, so without one
        // nothing further can be placed.
        if (viewTransform == null)
        {
            return;
        }
        else if (!viewTransform.Value.HasInverse)
        {
            return;
        }

        var inverseTransform = viewTransform.Inverse as Transform;
        var tickPen = this.GetTickPen();
        var typeface = this.GetTypeface();
        var scale = 0.0;
        if (this.Orientation == Orientation.Horizontal)
        {
            // The inverse's diagonal entry is the number of content pixels per screen pixel along
            // the ruler's axis.
            scale = inverseTransform!.Value.M11;
        }
        else
        {
            scale = inverseTransform!.Value.M22;
        }

        double unitFactor;
        // unitFactor is device-independent pixels per unit at 96 per inch: 96 for an inch, about
        // 3.78 for a millimetre and 37.8 for a centimetre, and 1 for pixels and any other unit.
        switch (this.ScaleUnit)
        {
            case LengthUnit.Inch:
                unitFactor = 96.0;
                break;
            case LengthUnit.Millimeter:
                unitFactor = 96.0 / 25.4;
                break;
            case LengthUnit.Centimeter:
                unitFactor = 96.0 / 2.54;
                break;
            default:
                unitFactor = 1.0;
                break;
        }

        // major ticks about 100 screen pixels apart, on a round number of the scale unit
        var data = Ruler.RoundToNiceNumber(Math.Abs(scale) * 100 / unitFactor, true);
        // ss is the major spacing in content pixels. For millimetres at scale 1, e is about 26.46,
        // which rounds to 50 mm, so ss is about 189 px.
        var ss = data.first * unitFactor;
        if (this.Orientation == Orientation.Horizontal)
        {
            // yy is the edge the ticks grow from and tyy the opposite edge, so the default puts
            // the tick bases on the bottom edge, away from the labels at the top.
            var yy = this.ScaleBottomRight ? 0 : ActualHeight;
            var tyy = this.ScaleBottomRight ? ActualHeight : 0;
            var startX = inverseTransform.Transform(new Point(0, 0)).X;
            var endX = inverseTransform.Transform(new Point(this.ActualWidth, 0)).X;
            var minX = Math.Min(startX, endX);
            var maxX = Math.Max(startX, endX);
            // Truncation toward zero and one extra step back put the first tick at or before the
            // visible start. With ss 100, minX 130 starts at 0 and minX -130 starts at -200.
            var tick = (int)(minX / ss) * ss - ss;
            // Minor ticks reach 60% of the way across the strip from the base edge.
            var minorY = yy + (tyy - yy) * 0.6;
            while (tick < maxX)
            {
                var point = viewTransform.Transform(new Point(tick, 0));
                var x = point.X;
                dc.DrawLine(tickPen, new Point(x, yy), new Point(x, tyy));
                // The label shows the content position converted from pixels to ScaleUnit, not the
                // screen position.
                this.DrawHorizontalLabel(dc, typeface, x, LengthUnits.Convert(tick, LengthUnit.Px, this.ScaleUnit));
                // A 1×10ⁿ step is split into quarters, and a 5×10ⁿ step is split into fifths so
                // that minor marks fall on whole 1×10ⁿ values.
                var insertDivisionLineCount = 4;
                if (data.second == 5)
                {
                    insertDivisionLineCount = 5;
                }

                for (var i = 1; i < insertDivisionLineCount; i++)
                {
                    var insertTick = tick + ss / insertDivisionLineCount * i;
                    point = viewTransform.Transform(new Point(insertTick, 0));
                    var iInsertX = point.X;
                    dc.DrawLine(tickPen, new Point(iInsertX, yy), new Point(iInsertX, minorY));
                }

                tick += ss;
            }
        }
        else
        {
            // The vertical ruler mirrors the horizontal one: xx is the base edge, the range comes
            // from the inverse-mapped top and bottom, and minor ticks also reach 60% across.
            var xx = this.ScaleBottomRight ? 0 : ActualWidth;
            var txx = this.ScaleBottomRight ? ActualWidth : 0;
            var startY = inverseTransform.Transform(new Point(0, 0)).Y;
            var endY = inverseTransform.Transform(new Point(0, this.ActualHeight)).Y;
            var minY = Math.Min(startY, endY);
            var maxY = Math.Max(startY, endY);
            var tick = (int)(minY / ss) * ss - ss;
            var minorX = xx + (txx - xx) * 0.6;
            while (tick < maxY)
            {
                var point = viewTransform.Transform(new Point(0, tick));
                var y = point.Y;
                dc.DrawLine(tickPen, new Point(xx, y), new Point(txx, y));
                this.DrawVerticalLabel(dc, typeface, y, LengthUnits.Convert(tick, LengthUnit.Px, this.ScaleUnit));
                var insertDivisionLineCount = 4;
                if (data.second == 5)
                {
                    insertDivisionLineCount = 5;
                }

                for (var i = 1; i < insertDivisionLineCount; i++)
                {
                    var insertTick = tick + ss / insertDivisionLineCount * i;
                    point = viewTransform.Transform(new Point(0, insertTick));
                    var iInsertY = point.Y;

                    dc.DrawLine(tickPen, new Point(xx, iInsertY), new Point(minorX, iInsertY));
                }

                tick += ss;
            }
        }
    }

    /// <summary>
    /// The label starts 7 px right of the tick, at the top, or 6 px down when ScaleBottomRight is
    /// set. Text is measured at the control's current DPI.
    /// </summary>
    private void DrawHorizontalLabel(DrawingContext dc, Typeface typeface, double x, double tick)
    {
        var dpi = VisualTreeHelper.GetDpi(this);
        var ppd = dpi.PixelsPerDip;
        // Comparing with zero also catches negative zero, so it is shown as plain 0. Other values
        // are rounded to whole numbers in the current thread's culture.
        var formatt = new FormattedText(tick == 0 ? "0" : tick.ToString("0"), Thread.CurrentThread.CurrentCulture, FlowDirection.LeftToRight,
                                        typeface, this.FontSize, this.Foreground, ppd);
        var left = new Point(x + 7, this.ScaleBottomRight ? 6 : 0);
        dc.DrawText(formatt, left);
    }

    private void DrawVerticalLabel(DrawingContext dc, Typeface typeface, double y, double tick)
    {
        var dpi = VisualTreeHelper.GetDpi(this);
        var ppd = dpi.PixelsPerDip;
        var formatt = new FormattedText(tick == 0 ? "0" : tick.ToString("0"), Thread.CurrentThread.CurrentCulture, FlowDirection.LeftToRight,
                                        typeface, this.FontSize, this.Foreground, ppd);
        // The text is rotated -90° about a point 7 px above the tick, so it reads bottom to top
        // and extends upward, with its glyphs lying to the right of the left edge.
        var left = new Point(0, y - 7);
        dc.PushTransform(new RotateTransform(-90d, left.X, left.Y));
        dc.DrawText(formatt, left);
        dc.Pop();
    }

    /// <summary>
    /// Normalises e to a mantissa and a power of ten and returns a round step with its leading
    /// digit. Because the mantissa lies in [1, 10), the coarse path picks 1 below 2 and 5
    /// otherwise. For example, e = 26.46 gives exponent 1, mantissa 2.646, and result (50, 5).
    /// </summary>
    private static (double first, int second) RoundToNiceNumber(double e, bool coarse)
    {
        int second;
        var exponent = Math.Floor(Math.Log10(e));
        var value = e / Math.Pow(10.0, exponent);
        if (!coarse)
        {
            if (value <= 1.0)
            {
                second = 1;
            }
            else if (value < 5.0)
            {
                second = 5;
            }
            else
            {
                second = 4;
            }
        }
        else
        {
            if (value < 2.0)
            {
                second = 1;
            }
            else if (value < 10.0)
            {
                second = 5;
            }
            else
            {
                second = 4;
            }
        }

        // The leading digit is returned as well, so callers can choose how many minor subdivisions
        // to draw.
        return (second * Math.Pow(10.0, exponent), second);
    }
}
