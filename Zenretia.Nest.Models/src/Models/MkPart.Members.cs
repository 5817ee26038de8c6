using Clipper2Lib;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models;

/// <summary>
/// The names under which the marker, the painter, the files, the undo steps and the nesting glue read and
/// write a part: each is the part's own state under another name.
/// </summary>
public partial class MkPart
{
    private int normalPlaced;
    private int reversePlaced;

    public long Id => ID;
    public long PartID => ID;

    /// <summary>The pattern piece the part was made from.</summary>
    public Zenretia.CAD.Models.CPiece Piece => ZenretiaPiece;

    public MkPieceShape PieceShape { get => Shape; set => Shape = value; }
    public MkPieceShape PieceID => Shape;
    public MkPieceShape RealRotated => Shape;
    public MkSurface Outline => Shape.Surface;
    public MkSurface PlaceOutline => Shape.Surface.Transformed(MatrixPieceToPlace.Then(Matrix3x2d.CreateTranslation(PlaceOffset.X, PlaceOffset.Y)));

    /// <summary>Uid and buffer of the shape in the nesting cache (see <see cref="GetShapeKey()"/>).</summary>
    public long DocID => Shape.ID;
    public double GetDocumentPartIndex() => Buffer;

    /// <summary>Pieces of this part a garment takes.</summary>
    public int Multiplicity => Master.ZenretiaPiece.Info.Quantity;

    public int FrontQuantity => NormalQuantity;
    public int OrderQuantity => TotalQuantity;
    public int FrontPlaced { get => Master.normalPlaced; set => Master.normalPlaced = value; }
    public int ReversePlaced { get => Master.reversePlaced; set => Master.reversePlaced = value; }
    public int PlacedNormalCount => FrontPlaced;
    public int PlacedReverseCount => ReversePlaced;
    public int CountPlacedParts() => PlaceCount;
    public int PieceCount => Marker?.Parts.Count(p => p.Master == Master) ?? 1;

    public bool IsFront => IsNormal;
    public bool IsFlipped { get => Flip; set => Flip = value; }
    public bool Flipped => Flip;
    public bool Excluded => IsExcluded;
    public bool IsEnabled => !IsExcluded;
    public bool IsWhole => IsMaster;
    public bool NeedsMirror => Piece.Info.Flip && !Flip;

    /// <summary>A copy of the part: a copy of its master, or a side of its own.</summary>
    public bool IsCopy { get; set; }
    public string Label { get; set; } = string.Empty;
    public int Sequence { get; set; }
    public int Index { get => PlaceIndex; set => PlaceIndex = value; }
    public int Layer { get => RegionIndex; set => RegionIndex = value; }
    public int FolderCount { get; set; } = 1;

    public bool Locked { get => IsLocked; set => IsLocked = value; }
    public bool Selected => IsSelected;
    public bool Active => IsSelected;
    public int Places => PlaceCount;
    public int QuantityPerBin => PlaceCount;
    public string MkLabel => Label;
    public bool IsUnused() => !IsUsed;
    public bool IsActive => IsUsed;
    public int RemainingCount => Remaining;
    public bool IsOutOfMaker => IsOutOfMarker;
    public MkSize SourceEntity => Size;
    public double unitWeight => DefaultAngle;
    public bool Highlighted => IsPlaceSelected;
    public bool IsChecked { get => IsPlaceSelected; set => IsPlaceSelected = value; }
    public bool AngleManual { get => IsPlaceAngleManual; set => IsPlaceAngleManual = value; }
    public bool OffsetManual { get; set; }
    public bool PlaceMirror { get; set; }
    public long GroupId { get => PlaceGroupID; set => PlaceGroupID = value; }
    public long GroupID => PlaceGroupID;
    public long PlaceGroup => PlaceGroupID;
    public long ReqNum => PlaceGroupID;

    public bool IsPlace => IsPlaced;
    public bool IsPlacePhysical => IsPlaced && Marker != null;
    public bool Overlapping => IsPlacePhysical && IsOverlapped;
    public bool OutOfBounds => IsPlacePhysical && IsOutOfMarker;
    public bool HasOverlap() => Overlapping;
    public bool IsOutOfBounds() => OutOfBounds;

    /// <summary>The offset of the place, in the units of the exact paths.</summary>
    public Point64 Location { get => PlaceOffset64; set => PlaceOffset64 = value; }
    public Point64 Offset64 { get => PlaceOffset64; set => PlaceOffset64 = value; }
    public Point64 Shift64 { get => PlaceOffset64; set => PlaceOffset64 = value; }
    public Point64 Min => PlaceOffset64;
    public void SetXY(Point64 location) => PlaceOffset64 = location;
    public void SetState(Point64 location) => PlaceOffset64 = location;
    public bool OverlapsBoundary() => OutOfBounds;
    public bool OverlapsParts() => Overlapping;
    public void SetRotation(double angle) => PlaceAngle = angle;

    /// <summary>The allowed angle that follows the angle of the place.</summary>
    public double LargestRotationToOOB()
    {
        var angles = AllowedAngles().Distinct().OrderBy(a => a).ToList();
        return angles.FirstOrDefault(a => a > PlaceAngle + AngleTolerance, angles.FirstOrDefault(PlaceAngle));
    }
    public double X { get => PlaceOffset.X; set => PlaceOffset = new(value, PlaceOffset.Y); }
    public double Y { get => PlaceOffset.Y; set => PlaceOffset = new(PlaceOffset.X, value); }
    public double OffsetX { get => Offset.X; set => Offset = new(value, Offset.Y); }
    public Vector2d Position => Offset;
    public Vector2d PlacePosition => PlaceOffset;
    public Vector2d Anchor => PlaceOffset;
    /// <summary>The point the place is put at: its offset.</summary>
    public Vector2d Pivot => PlaceOffset;

    public double Rot => PlaceAngle;
    public double Rotate { get => PlaceAngle; set => PlaceAngle = value; }
    public double Tilt { get => PlaceAngle; set => PlaceAngle = value; }
    public IEnumerable<double> Angles => AllowedAngles();
    public IEnumerable<double> RotateRange => AllowedAngles();
    public IEnumerable<double> GetRotations() => AllowedAngles();

    /// <summary>Piece to stack (unplaced) and piece to place transforms, before the offsets.</summary>
    public Matrix3x2d Matrix => MatrixToPiece;
    public Matrix3x2d PlaceMatrix => MatrixPieceToPlace;
    public Matrix3x2d Transform => MatrixPieceToPlace;
    public Matrix3x2d GetMatrixPieceToPlace(bool flip, double buffer, double angle) => GetPieceTransform(flip, buffer, angle);

    public Path64 ToPath64() => PlaceExactPath64;
    public Rect64 PaddedBoundsTo() => PlaceExactBounds64;
    public Rect64 PolyBounds64 => PlaceExactBounds64;
    public BoundsD PolyBounds => PlaceBounds;
    public Path64 Poly => PlaceExactPath64;
    public Path64 LocalPoly => Clipper.TranslatePath(PlaceExactPath64, -PlaceOffset64.X, -PlaceOffset64.Y);
    public int PartCount { get => PlaceCount; set => PlaceCount = value; }
    public int NormalPartCount { get => NormalPlaceCount; set => NormalPlaceCount = value; }
    public int OddPartCount { get => ReversePlaceCount; set => ReversePlaceCount = value; }
    public MkMarker ShapeSource => Marker;
    public MkMarker ParentMarker() => Marker;
    public bool UnitIsSuccess() => IsPlacePhysical;
    public void UpdateIsOverlapped() => InvalidateOverlap();

    /// <summary>Diagnostic notes of the part.</summary>
    public List<string> Details => Notes;

    public string CreateLabelString(MkLabelOptions options) => GetLabelText(options);

    public void ClearPosition()
    {
        placeOffset64 = default;
        placeAngle = Angle;
        isPlaceFlipped = false;
        InvalidatePlacement();
    }

    public void InvalidatePlacement()
    {
        InvalidatePlaceGeometry();
        InvalidateOutOfMarker();
        InvalidateOverlap();
    }

    public void InvalidateShape() => InvalidateGeometry();

    public void InvalidatePreview() => InvalidatePlacement();
    public void InvalidateParts()
    {
        InvalidateOverlap();
        InvalidateOverlappingParts(null);
    }
    public void InvalidateShifts() => InvalidateOutOfMarker();

    public void InvalidateNfp() => InvalidatePlacement();

    /// <summary>Takes a placement the solver found as it stands: no overlap and no overhang to compute.</summary>
    public void AcceptPlacement() => ResetPlaceCaches();

    public MkPart CreateMirror() => new(this, !Flip, Angle);

    public MkPart CreateReversePart() => new(this, Flip, Angle, Master) { IsReverse = true };

    public MkPart CreateCopy() => new(this, Flip, Angle, Master) { IsReverse = IsReverse, IsCopy = true };

    public MkPart CopyUnit(bool flip, double angle, MkPart master) => new(this, flip, angle, master);

    public (bool Flip, double Angle, Point64 Offset) GetNormalizedPlaceEntity() => (IsPlaceFlipped, PlaceAngle, PlaceOffset64);

    public void SetNormalizedPlace((bool Flip, double Angle, Point64 Offset) place)
    {
        IsPlaceFlipped = place.Flip;
        PlaceAngle = place.Angle;
        PlaceOffset64 = place.Offset;
    }

    public IEnumerable<MkPart> Sizes() => [this];

    /// <summary>A part read back from a file as a piece of its own.</summary>
    public bool IsSubPart { get; set; }

    public static MkPart Create(MkSize size, MkPieceShape shape, Zenretia.CAD.Models.CPiece piece, double defaultAngle, int quantity) =>
        new(size, shape, piece, defaultAngle, quantity);

    /// <summary>The master and the side of the part's group of units.</summary>
    public MkPart Source => Master;
    public bool IsNoFill => IsReverse;
    public int NoFill => ReverseQuantity;

    /// <summary>Rows and columns of the unit copies in the part stack.</summary>
    public (int Rows, int Columns) Layout { get; set; } = (1, 1);
    public int LayoutRows => Layout.Rows;
    public int LayoutColumns => Layout.Columns;

    public (int Rows, int Columns) BuildLayout()
    {
        var count = Math.Max(1, FrontQuantity + ReverseQuantity);
        var columns = (int)Math.Ceiling(Math.Sqrt(count));
        return ((count + columns - 1) / columns, columns);
    }

    private bool Overlap()
    {
        if (!IsPlacePhysical) return false;

        var bounds = PlaceExactBounds64;
        foreach (var other in Marker.GetPlacedParts())
        {
            if (ReferenceEquals(other, this) || !RectsOverlap(bounds, other.PlaceExactBounds64)) continue;

            var common = Clipper.Intersect([PlaceExactPath64], [other.PlaceExactPath64], FillRule.NonZero);
            if (common.Any(p => Math.Abs(Clipper.Area(p)) > 0)) return true;
        }

        return false;
    }
}
