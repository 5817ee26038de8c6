using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using SkiaSharp;
using Topten.RichTextKit;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// A line of annotation text. It stands on its insertion point, turned by <see cref="Rotation"/>
/// degrees, its letters <see cref="Height"/> high; the text block is laid out with y down and the
/// drawing has y up, so <see cref="Matrix"/> flips it.
/// </summary>
public class CText : CEntity
{
    private string value;
    private Vector2d insertAt;
    private double rotation;
    private double height;

    public CText() : this(string.Empty, default, 0.0, 1.0) { }

    public CText(string value, Vector2d insertAt, double rotation, double height)
    {
        this.value = value ?? string.Empty;
        this.insertAt = insertAt;
        this.rotation = rotation;
        this.height = height;
    }

    #region Text

    [Category("Attribute")]
    [Display(Order = 11)]
    public string Value { get => value; set { if (SetProperty(ref this.value, value ?? string.Empty)) InvalidateGeometry(); } }

    [Browsable(false)]
    public string String => value;

    [Browsable(false)]
    public string Text => value;

    public string GetValue() => value;

    /// <summary>
    /// The height of the letters, in drawing units.
    /// </summary>
    [Category("Attribute")]
    [Display(Order = 12)]
    public double Height { get => height; set { if (SetProperty(ref height, value)) InvalidateGeometry(); } }

    [Browsable(false)]
    public double TextHeight => height;

    public double GetScale() => height;

    /// <summary>
    /// The scale of the view the text was last drawn at.
    /// </summary>
    [Browsable(false)]
    public double DisplayScale { get; private set; } = 1.0;

    public void UpdateScale(double scale) => DisplayScale = scale;

    #endregion

    #region Placement

    [Category("Geometry")]
    [Display(Order = 11)]
    public Vector2d InsertAt { get => insertAt; set { if (SetProperty(ref insertAt, value)) InvalidateGeometry(); } }

    [Browsable(false)]
    public Vector2d Position => insertAt;

    [Browsable(false)]
    public Vector2d Origin => insertAt;

    [Browsable(false)]
    public Vector2d Anchor => insertAt;

    public Vector2d GetPosition() => insertAt;

    public Vector2d? GetInsertionNode() => insertAt;

    /// <summary>
    /// The turn of the text in degrees, counter-clockwise.
    /// </summary>
    [Category("Geometry")]
    [Display(Order = 12)]
    public double Rotation { get => rotation; set { if (SetProperty(ref rotation, value)) InvalidateGeometry(); } }

    [Browsable(false)]
    public double Angle => rotation;

    public double GetRotation() => rotation;

    /// <summary>
    /// Sets the insertion point without reporting a change, for undo and redo.
    /// </summary>
    public void SetInsertAtLocal(Vector2d v)
    {
        insertAt = v;
        InvalidateGeometry();
    }

    public void SetRotationLocal(double degrees)
    {
        rotation = degrees;
        InvalidateGeometry();
    }

    /// <summary>
    /// Maps the laid-out text block (y down, letters <see cref="Height"/> high) onto the drawing.
    /// </summary>
    [Browsable(false)]
    public Matrix3x2d Matrix =>
        Matrix3x2d.CreateScale(1.0, -1.0)
        * Matrix3x2d.CreateRotation(rotation * System.Math.PI / 180.0)
        * Matrix3x2d.CreateTranslation(insertAt.X, insertAt.Y);

    [Browsable(false)]
    public Matrix3x2d TextMatrix => Matrix;

    #endregion

    #region Layout

    public TextBlock ToTextBlock(SKColor color)
    {
        var block = new TextBlock();
        block.AddText(value, new Style { FontSize = (float)height, TextColor = color });
        return block;
    }

    public TextBlock GetTextBlock(SKColor color) => ToTextBlock(color);

    /// <summary>
    /// The corners of the text box in the drawing: bottom left (the insertion point), bottom
    /// right, top right, top left.
    /// </summary>
    public IEnumerable<Vector2d> GetVertices()
    {
        var block = ToTextBlock(SKColors.Black);
        double width = block.MeasuredWidth;
        double blockHeight = block.MeasuredHeight;
        var m = Matrix;
        // The block is drawn with its bottom edge on the insertion point.
        yield return Vector2d.Transform(new Vector2d(0.0, 0.0), m);
        yield return Vector2d.Transform(new Vector2d(width, 0.0), m);
        yield return Vector2d.Transform(new Vector2d(width, -blockHeight), m);
        yield return Vector2d.Transform(new Vector2d(0.0, -blockHeight), m);
    }

    /// <summary>
    /// The end of the base line.
    /// </summary>
    [Browsable(false)]
    public Vector2d EndPosition => GetVertices().ElementAt(1);

    public override BoundsD GetBounds()
    {
        var bounds = BoundsD.Empty;
        foreach (var v in GetVertices())
            bounds.Union(v);
        return bounds;
    }

    [Browsable(false)]
    public BoundsD Bound => Bounds;

    public BoundsD TakeBounds() => Bounds;

    protected override double GetArea()
    {
        var block = ToTextBlock(SKColors.Black);
        return block.MeasuredWidth * (double)block.MeasuredHeight;
    }

    #endregion

    #region Entity

    public override CText Clone(bool isPicking = false) => new(value, insertAt, rotation, height)
    {
        Layer = Layer,
        LayerID = LayerID,
        LineType = LineType,
        LineWeight = LineWeight,
        Color = Color,
        CommonType = CommonType,
        IsVisible = IsVisible,
        IsLocked = GetLock(),
    };

    public override bool IsDuplicate(CEntity entity, double tolerance = 0.0001) =>
        entity is CText text
        && text.value == value
        && Vector2d.Distance(text.insertAt, insertAt) <= tolerance
        && System.Math.Abs(text.rotation - rotation) <= tolerance
        && System.Math.Abs(text.height - height) <= tolerance;

    public override bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint)
    {
        nearestPoint = null;
        double best = maxDistance;
        foreach (var v in new[] { insertAt, EndPosition })
        {
            double d = Vector2d.Distance(v, position);
            if (d <= best)
            {
                best = d;
                nearestPoint = v;
            }
        }
        return nearestPoint is not null;
    }

    public override bool IsInside(Vector2d v)
    {
        // The box is tested in the text's own frame, where it is axis-aligned.
        var corners = GetVertices().ToArray();
        var u = corners[1] - corners[0];
        var w = corners[3] - corners[0];
        var d = v - corners[0];
        double s = Vector2d.Dot(d, u) / Vector2d.Dot(u, u);
        double t = Vector2d.Dot(d, w) / Vector2d.Dot(w, w);
        return s >= 0.0 && s <= 1.0 && t >= 0.0 && t <= 1.0;
    }

    public override void Transform(Matrix3x2d m)
    {
        var direction = Vector2d.Transform(insertAt + new Vector2d(System.Math.Cos(rotation * System.Math.PI / 180.0), System.Math.Sin(rotation * System.Math.PI / 180.0)), m);
        insertAt = Vector2d.Transform(insertAt, m);
        var d = direction - insertAt;
        rotation = System.Math.Atan2(d.Y, d.X) * 180.0 / System.Math.PI;
        InvalidateGeometry();
        OnPropertyChanged(nameof(InsertAt));
    }

    public override void Translate(Vector2d v) => InsertAt = insertAt + v;

    public override void Rotate(Vector2d v, double r)
    {
        Transform(Matrix3x2d.CreateRotation(r, v));
        OnPropertyChanged(nameof(Rotation));
    }

    /// <summary>
    /// The insertion point is reflected; the text keeps reading left to right, turned to the
    /// reflected direction of its base line.
    /// </summary>
    public override void Mirror(Vector2d v0, Vector2d v1)
    {
        var axis = v1 - v0;
        double axisAngle = System.Math.Atan2(axis.Y, axis.X) * 180.0 / System.Math.PI;
        var along = axis / axis.Length;
        var p = insertAt - v0;
        var foot = v0 + along * Vector2d.Dot(p, along);
        insertAt = foot * 2.0 - insertAt;
        rotation = 2.0 * axisAngle - rotation;
        InvalidateGeometry();
        OnPropertyChanged(nameof(InsertAt));
        OnPropertyChanged(nameof(Rotation));
    }

    public override void Scale(double scale)
    {
        insertAt = insertAt * scale;
        height *= scale;
        InvalidateGeometry();
        OnPropertyChanged(nameof(InsertAt));
        OnPropertyChanged(nameof(Height));
    }

    public override IEnumerable<CPosition> Positions() { yield break; }

    #endregion
}
