using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using SkiaSharp;
using Zenretia.CAD.Histories;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// Base of every drawable element of a design: paths, circles, arcs, texts, symbols, bitmaps and
/// the pieces that gather them. It holds the attributes they share (layer, line type, colour,
/// owner piece and design), caches the bounds and the area, and declares the geometric
/// operations each kind carries out on itself.
/// </summary>
public abstract class CEntity : CObject, IDrawable
{
    private CLayer layer;
    private CLineType lineType;
    private CCommonType commonType;
    private SKColor? color;
    private double lineWeight;
    private CPiece? piece;
    private CDesign? design;
    private BoundsD? bounds;
    private double? area;

    #region Attributes

    [Category("Common")]
    [Display(Name = "Layer", Order = 43)]
    public override CLayer Layer { get => layer; set => SetProperty(ref layer, value); }

    [Browsable(false)]
    public int LayerID { get; set; }

    [Category("Common")]
    [Display(Name = "Line Type", Order = 44)]
    public CLineType LineType { get => lineType; set => SetProperty(ref lineType, value); }

    [Category("Common")]
    [Display(Name = "Line Weight", Order = 45)]
    public double LineWeight { get => lineWeight; set => SetProperty(ref lineWeight, value); }

    /// <summary>
    /// The entity's own colour; null draws it in the colour of its layer.
    /// </summary>
    [Category("Common")]
    [Display(Name = "Color", Order = 46)]
    public SKColor? Color { get => color; set => SetProperty(ref color, value); }

    [Category("Common")]
    [Display(Name = "Common Type", Order = 47)]
    public CCommonType CommonType { get => commonType; set => SetProperty(ref commonType, value); }

    /// <summary>How the entity is drawn; a path's path type follows the path.</summary>
    [Browsable(false)]
    public virtual CStyle Style { get; set; } = new();

    /// <summary>
    /// Whether the entity is a copy made reversed from its source.
    /// </summary>
    [Browsable(false)]
    public bool ReverseCloned { get; set; }

    [Browsable(false)]
    public bool Visible => IsVisible;

    [Browsable(false)]
    public bool Locked => IsLocked;

    public CLayer TakeLayer() => Layer;

    [Browsable(false)]
    public int LayerIndex => LayerID;

    [Browsable(false)]
    public bool IsLayerLocked => Layer?.IsLocked == true;

    /// <summary>
    /// The place of the entity in the drawing order.
    /// </summary>
    [Browsable(false)]
    public int Index { get; set; }

    #endregion

    #region Ownership

    /// <summary>
    /// The piece the entity belongs to, or null for a loose entity of the design.
    /// </summary>
    [Browsable(false)]
    public CPiece? Piece { get => piece; set => piece = value; }

    [Browsable(false)]
    public CPiece? OwnerPiece => piece;

    public CPiece? GetPiece() => piece;

    public CPiece? TakePiece() => piece;

    /// <summary>
    /// The entity that holds this one as a part: its piece, or the symbol it is drawn in.
    /// </summary>
    [Browsable(false)]
    public CEntity? Parent { get; set; }

    [Browsable(false)]
    public CDesign? OwnerDesign => design;

    public void SetDesign(CDesign? owner) => design = owner;

    /// <summary>
    /// An entity of an excluded piece is left out with it.
    /// </summary>
    [Browsable(false)]
    public bool IsExcluded => piece?.IsExcluded == true;

    /// <summary>
    /// True for an entity that belongs to a pattern piece.
    /// </summary>
    [Browsable(false)]
    public bool IsStencil => piece is not null;

    /// <summary>
    /// Set while the design's grading holds the entity as graded.
    /// </summary>
    [Browsable(false)]
    public bool IsGraded { get; set; }

    /// <summary>
    /// A graded entity that joins a design must be freed from its old grading first.
    /// </summary>
    [Browsable(false)]
    public bool NeedsFreeingForSizeChange => IsGraded;

    /// <summary>
    /// The parts of the entity that are measured and picked one by one.
    /// </summary>
    [Browsable(false)]
    public virtual IEnumerable<CObject> Objects { get { yield return this; } }

    public IEnumerable<CObject> GetObjects() => Objects;

    public IEnumerable<CSection> TakeSection() => this is CPath path ? path.Sections : [];

    #endregion

    #region Geometry

    /// <summary>
    /// The bounding box, computed once and kept until the geometry changes.
    /// </summary>
    [Category("Geometry")]
    [Display(Order = 0)]
    public BoundsD Bounds => bounds ??= GetBounds();

    [Browsable(false)]
    public BoundsD Geom => Bounds;

    public BoundsD ToBounds() => Bounds;

    [Category("Geometry")]
    [Display(Order = 1)]
    public double Area => area ??= GetArea();

    public abstract BoundsD GetBounds();

    protected virtual double GetArea() => 0.0;

    /// <summary>
    /// Drops the cached bounds and area after a change of the geometry.
    /// </summary>
    protected internal virtual void InvalidateGeometry()
    {
        bounds = null;
        area = null;
    }

    public abstract CEntity Clone(bool isPicking = false);

    public virtual bool IsDuplicate(CEntity entity, double tolerance = 0.0001) => false;

    public virtual bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint)
    {
        nearestPoint = null;
        return false;
    }

    public virtual bool IsInside(Vector2d v) => false;

    /// <summary>
    /// Set on a copy that stands in for an entity of the file.
    /// </summary>
    [Browsable(false)]
    public bool Modified { get; set; }

    /// <summary>
    /// Gives the entity a handle of its own, as a copy needs.
    /// </summary>
    public void AssignNewHandle() => Handle = ID.ToString("X");

    /// <summary>
    /// Builds the parts of the entity anew from its geometry.
    /// </summary>
    public virtual void ResetSegments() => InvalidateGeometry();

    /// <summary>
    /// Drops the grading rules of the entity's positions.
    /// </summary>
    public void ClearPositions()
    {
        foreach (var position in Positions())
            position.ClearGRules();
    }

    public virtual bool IsOverlapLine(CObject obj, double tolerance = 0.01) => false;

    #endregion

    #region Transformation

    public abstract void Transform(Matrix3x2d m);

    public abstract void Translate(Vector2d v);

    /// <summary>
    /// Turns the entity by <paramref name="r"/> radians about <paramref name="v"/>.
    /// </summary>
    public abstract void Rotate(Vector2d v, double r);

    /// <summary>
    /// Reflects the entity in the line through <paramref name="v0"/> and <paramref name="v1"/>.
    /// </summary>
    public abstract void Mirror(Vector2d v0, Vector2d v1);

    public abstract void Scale(double scale);

    public void Move(Vector2d v) => Translate(v);

    public void Offset(Vector2d v) => Translate(v);

    public virtual void SelectedGlobalTranslate(Vector2d v) => Translate(v);

    public virtual void SelectedLocalTranslate(Vector2d v) => Translate(v);

    public void UpdateContents(Vector2d v) => SelectedGlobalTranslate(v);

    public void TranslateVertices(Vector2d v) => SelectedLocalTranslate(v);

    public virtual void SelectedGradingTranslate(Vector2d v) => Translate(v);

    /// <summary>
    /// Puts the entity back to a pose taken with <see cref="PositionState.TryCapture"/>.
    /// </summary>
    public void RestorePose(EntityPose pose)
    {
        PositionState.Apply(this, pose);
        InvalidateGeometry();
    }

    #endregion

    #region Grading

    public virtual CEntity InitializeGradingPositions() => this;

    public virtual void UpdateGrading(int sizeID) { }

    public virtual void UpdateGRules(CPosition position, int sampleIndex = -1) { }

    public virtual void ClearGRules() { }

    /// <summary>
    /// Drops the grading rules and the graded state.
    /// </summary>
    public void ClearGrading()
    {
        ClearGRules();
        IsGraded = false;
    }

    #endregion

    #region Attributes carried by copies

    [Browsable(false)]
    public int MaterialID { get; set; }

    [Browsable(false)]
    public object? Tag { get; set; }

    #endregion
}
