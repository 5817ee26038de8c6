using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// A pattern piece: the entities drawn on it (outline, sew line, grain line, notches, drill holes,
/// texts …) with its piece data. Its paths are told apart by their layer. Moving, turning,
/// reflecting or scaling the piece does the same to each of its entities.
/// </summary>
public class CPiece : CEntity
{
    private readonly CCollection<CEntity> entities = new();
    private readonly CPOMData pomData = new();
    private CPieceData pieceData = new();

    public CPiece()
    {
        entities.CollectionChanged += OnEntitiesChanged;
    }

    public CPiece(CPieceData pieceData, IEnumerable<CEntity> entities) : this()
    {
        this.pieceData = pieceData;
        this.entities.Union(entities);
    }

    #region Contents

    [Browsable(false)]
    public CCollection<CEntity> Entities => entities;

    [Browsable(false)]
    public IEnumerable<CEntity> Contents => entities;

    public override IEnumerable<CObject> Objects => entities.SelectMany(e => e.Objects);

    [Browsable(false)]
    public CCollection<CEntity> Children => entities;

    [Browsable(false)]
    public CCollection<CEntity> Paths => entities;

    /// <summary>
    /// Adds the entities the piece does not hold yet.
    /// </summary>
    public void Union(IEnumerable<CEntity> items) => entities.Union(items);

    /// <summary>
    /// Removes the entities the piece holds.
    /// </summary>
    public void Subtract(IEnumerable<CEntity> items) => entities.Subtract(items);

    public void AddChildren(IEnumerable<CEntity> items) => Union(items);

    public void RemoveChildren(IEnumerable<CEntity> items) => Subtract(items);

    /// <summary>
    /// Brings the geometry of every path of the piece up to date.
    /// </summary>
    public void EnsureGeometry()
    {
        foreach (var path in entities.OfType<CPath>())
            path.EnsureGeometry();
    }

    private void OnEntitiesChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.OldItems is not null)
        {
            // An entity taken out keeps its piece, so the design can tell which piece it left and
            // put it back there when the removal is undone.
            foreach (CEntity entity in e.OldItems)
            {
                if (entity.Parent == this)
                    entity.Parent = null;
            }
        }
        if (e.NewItems is not null)
        {
            foreach (CEntity entity in e.NewItems)
            {
                entity.Piece = this;
                entity.Parent = this;
            }
        }
        InvalidateGeometry();
    }

    #endregion

    #region Piece data

    [Category("Attribute")]
    [Display(Name = "Piece Data", Order = 20)]
    public CPieceData PieceData { get => pieceData; set => SetProperty(ref pieceData, value); }

    [Browsable(false)]
    public CPieceData ManuInfo => pieceData;

    [Browsable(false)]
    public CPieceData Info => pieceData;

    [Browsable(false)]
    public CPieceData Order => pieceData;

    public CPieceData Pack() => pieceData;

    [Category("Attribute")]
    [Display(Order = 0)]
    public new string Name => pieceData.PieceName;

    /// <summary>
    /// The design size the piece was graded from before its grading was set anew.
    /// </summary>
    [Browsable(false)]
    public string? GradedSource { get; set; }

    [Browsable(false)]
    public bool IsSeamVisible { get; set; } = true;

    /// <summary>
    /// An excluded piece is left out of the marker.
    /// </summary>
    [Browsable(false)]
    public bool IsExcluded => pieceData.Exclude;

    #endregion

    #region Paths by layer

    private CPath? PathOn(CLayerType type) => entities.OfType<CPath>().FirstOrDefault(p => p.GetLayerType() == type);

    /// <summary>
    /// The boundary of the piece, the line it is cut along.
    /// </summary>
    [Browsable(false)]
    public CPath? OutlinePath => PathOn(CLayerType.Boundary);

    [Browsable(false)]
    public CPath? Pattern => OutlinePath;

    [Browsable(false)]
    public CPath? Outline => OutlinePath;

    [Browsable(false)]
    public CPath? Path => OutlinePath;

    [Browsable(false)]
    public CPath? CutPath => OutlinePath;

    [Browsable(false)]
    public CPath? CutLine => OutlinePath;

    [Browsable(false)]
    public CPath? AllowancePath => OutlinePath;

    [Browsable(false)]
    public CPath? NotchPath => OutlinePath;

    public CPath? GetOuterPath() => OutlinePath;

    public CPath? OuterPath() => OutlinePath;

    /// <summary>
    /// The outline as the shape of the piece.
    /// </summary>
    [Browsable(false)]
    public CPath? Geometry => OutlinePath;

    /// <summary>
    /// The seam line inside the seam allowance.
    /// </summary>
    [Browsable(false)]
    public CPath? SewLine => PathOn(CLayerType.Sew);

    [Browsable(false)]
    public CPath? SeamPath => SewLine;

    [Browsable(false)]
    public CPath? BasePath => SewLine;

    /// <summary>
    /// The internal cut-out, drawn as a hole in the piece.
    /// </summary>
    [Browsable(false)]
    public CPath? ClipPath => PathOn(CLayerType.InternalCut);

    [Browsable(false)]
    public CPath? Grainline => PathOn(CLayerType.Grain);

    [Browsable(false)]
    public CPath? GrainLine => Grainline;

    [Browsable(false)]
    public CPath? Grain => Grainline;

    [Browsable(false)]
    public bool HasSewLine => SewLine is not null;

    /// <summary>The piece has a mirror (fold) line, so it can be cut on the fold.</summary>
    [Browsable(false)]
    public bool CanFold => PathOn(CLayerType.Mirror) is not null;

    /// <summary>The piece is graded over more than one size of its design, so it splits into a piece a size.</summary>
    [Browsable(false)]
    public bool IsSplittable => OwnerDesign?.Grading.Sizes.Length > 1;

    /// <summary>The piece at each other size of its design's grading: a clone, graded to that size and named by it.</summary>
    public IEnumerable<CPiece> Split(bool graded, bool named)
    {
        var sizes = OwnerDesign?.Grading.Sizes ?? [];
        for (var i = 0; i < sizes.Length; i++)
        {
            if (sizes[i] == PieceData.Size) continue;
            var piece = Clone();
            if (graded) piece.UpdateGrading(i);
            if (named) piece.PieceData.Size = sizes[i];
            yield return piece;
        }
    }

    [Browsable(false)]
    public bool Closed => OutlinePath?.IsClosed == true;

    [Browsable(false)]
    public bool IsClosed => Closed;

    /// <summary>
    /// The landmarks and measurements of the outline, brought up to date first.
    /// </summary>
    public CPOMData GetLandmark()
    {
        pomData.EnsureUpdated(OutlinePath);
        return pomData;
    }

    public CPOMData GetOrInferLandmarks() => GetLandmark();

    /// <summary>
    /// The path a piece cannot be without: its outline.
    /// </summary>
    [Browsable(false)]
    public CPath? Entry => OutlinePath;

    /// <summary>
    /// The path that lays the piece on the fabric: its grain line.
    /// </summary>
    [Browsable(false)]
    public CPath? Exit => Grainline;

    /// <summary>
    /// Puts the entities back into their drawing order after some of them changed their layer.
    /// </summary>
    public void ReverseChildrenSequentials()
    {
        var ordered = entities.OrderBy(e => e.Index).ToList();
        for (int i = 0; i < ordered.Count; i++)
            entities.Move(entities.IndexOf(ordered[i]), i);
    }

    #endregion

    #region Geometry

    [Browsable(false)]
    public BoundsD EntityBounds => Bounds;

    public override BoundsD GetBounds()
    {
        var bounds = BoundsD.Empty;
        foreach (var entity in entities)
            bounds.Union(entity.Bounds);
        return bounds;
    }

    /// <summary>
    /// The area inside the outline.
    /// </summary>
    protected override double GetArea() => OutlinePath?.Area ?? 0.0;

    protected internal override void InvalidateGeometry()
    {
        base.InvalidateGeometry();
        OwnerDesign?.InvalidateGeometry();
    }

    public override CPiece Clone(bool isPicking = false)
    {
        var clone = new CPiece(pieceData.Clone(), entities.Select(e => e.Clone(isPicking)))
        {
            Layer = Layer,
            LineType = LineType,
            Color = Color,
            CommonType = CommonType,
            GradedSource = GradedSource,
            IsSeamVisible = IsSeamVisible,
        };
        clone.IsVisible = IsVisible;
        clone.IsLocked = GetLock();
        return clone;
    }

    public override bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint)
    {
        foreach (var entity in entities)
        {
            if (entity.GetNearest(position, maxDistance, out nearestPoint))
                return true;
        }
        nearestPoint = null;
        return false;
    }

    public override bool IsInside(Vector2d v) => OutlinePath?.IsInside(v) == true;

    #endregion

    #region Transformation

    private void ForEachEntity(System.Action<CEntity> action)
    {
        foreach (var entity in entities)
            action(entity);
        InvalidateGeometry();
    }

    public override void Transform(Matrix3x2d m) => ForEachEntity(e => e.Transform(m));

    public override void Translate(Vector2d v) => ForEachEntity(e => e.Translate(v));

    public override void Rotate(Vector2d v, double r) => ForEachEntity(e => e.Rotate(v, r));

    public override void Mirror(Vector2d v0, Vector2d v1) => ForEachEntity(e => e.Mirror(v0, v1));

    public override void Scale(double scale) => ForEachEntity(e => e.Scale(scale));

    public override void SelectedGlobalTranslate(Vector2d v) => ForEachEntity(e => e.SelectedGlobalTranslate(v));

    public override void SelectedLocalTranslate(Vector2d v) => ForEachEntity(e => e.SelectedLocalTranslate(v));

    public override void SelectedGradingTranslate(Vector2d v) => ForEachEntity(e => e.SelectedGradingTranslate(v));

    #endregion

    #region Grading

    public override IEnumerable<CPosition> Positions() => entities.SelectMany(e => e.Positions());

    public override IEnumerable<CPosition> GradingPositions() => entities.SelectMany(e => e.GradingPositions());

    public override CPosition? GetGradingPosition(int id) =>
        entities.Select(e => e.GetGradingPosition(id)).FirstOrDefault(p => p is not null);

    public override CEntity InitializeGradingPositions()
    {
        foreach (var entity in entities)
            entity.InitializeGradingPositions();
        return this;
    }

    public override void UpdateGrading(int sizeID) => ForEachEntity(e => e.UpdateGrading(sizeID));

    public override void ClearGRules()
    {
        foreach (var entity in entities)
            entity.ClearGrading();
    }

    #endregion
}
