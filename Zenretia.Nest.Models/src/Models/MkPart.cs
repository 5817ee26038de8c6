/*
 * Models one nestable piece in a marker, covering both its unplaced geometry and its current
 * placement. Parts that share a Master hand shape, CAD piece, default angle, add quantities and
 * place counts to that master, so the normal and reverse copies of one size stay in step. Geometry
 * is kept in integer Clipper coordinates scaled by ExactScale. It is built lazily and cached in
 * nullable fields, which the Invalidate methods clear when angle, flip, buffer or offset change.
 * Placement setters read the old exact bounds first, clear their own state, and then mark nearby
 * placed parts for overlap recomputation; every place cache is also dropped when the current
 * engine type changes.
 */
using Clipper2Lib;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Nest.Models.Nesting;
using Zenretia.Nesting;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models;

public partial class MkPart : MkObject
{
    /// <summary>
    /// Multiplier between model units and the integer Point64 grid: a model length of 1.0 becomes
    /// 10000 grid units, so positions resolve to 0.0001.
    /// </summary>
    public const long ExactScale = 10000;
    /// <summary>
    /// Largest gap, in the units of PlaceAngle, at which a placed angle still counts as one of
    /// AllowedAngles in IsWrongAngle.
    /// </summary>
    public const double AngleTolerance = 0.001;

    private readonly long id;
    private MkMarker marker;
    private MkPart master;
    private bool isReverse;
    private readonly MkSize size;
    private MkPieceShape shape;
    private Zenretia.CAD.Models.CPiece zenretiaPiece;
    private double defaultAngle;
    private int addQuantity = 1;
    private MkPartGroup group;
    private int addNormal;
    private int addReverse;
    private int placeCount;
    private int normalPlaceCount;
    private int reversePlaceCount;
    private bool isSelected;
    private bool flip;
    /// <summary>
    /// Starts at Default, so a newly built part yields only its own Angle from AllowedAngles.
    /// </summary>
    private Zenretia.CAD.Models.PieceRotation rotation = Zenretia.CAD.Models.PieceRotation.Default;
    private double angle;
    private double buffer;
    private Vector2d offset;
    /// <summary>
    /// These nullable fields are lazy caches for the unplaced shape; null means "recompute on next
    /// read", and InvalidateGeometry resets them all together.
    /// </summary>
    private BoundsD? bounds;
    private BoundsD? stackBounds;
    private double? sortingArea;
    private NestShape? shape64;
    private Matrix3x2d? matrixToPiece;
    private Point64 placeOffset64;
    private double placeAngle;
    private bool isPlaceAngleManual;
    private bool isPlaceFlipped;
    private bool isLocked;
    private int regionIndex;
    private int partIndex;
    private int placeIndex;
    private NestPlaceType placeType;
    private long placeGroupID;
    private long placeLastModified;
    /// <summary>
    /// Nullable caches for the placed shape; InvalidatePlaceGeometry and UpdatePlaceExactState
    /// clear them.
    /// </summary>
    private NestShape? placeShape64;
    private Path64? placeExactPath64;
    private Rect64? placeExactBounds64;
    /// <summary>
    /// Untranslated placed outline, reused across offset changes while placeFlipState64 still
    /// matches the current flip, buffer and angle.
    /// </summary>
    private Path64? placeFastPath64;
    private (bool Flip, double Buffer, double Angle)? placeFlipState64;
    /// <summary>
    /// Engine type that the place caches were built for; a mismatch with
    /// SettingsBank.CurrentEngineType makes UpdatePlaceExactState discard them.
    /// </summary>
    private NestingEngineTypes placeWorkingEngine = SettingsBank.CurrentEngineType;
    private BoundsD? placeBounds;
    /// <summary>
    /// Null means unknown and forces a recompute; ResetPlaceCaches sets them to false, so they then
    /// read false without any computation.
    /// </summary>
    private bool? isOutOfMarker;
    private bool? isOverlapped;
    private Matrix3x2d? matrixPieceToPlace;
    private readonly List<string> notes = [];
    private bool isPlaced;
    private bool isPlaceSelected;

    [Browsable(false)] public long ID { get { return id; } }
    [Browsable(false)] public MkMarker Marker { get => marker; set => marker = value; }
    [Browsable(false)] public MkPart Master { get => master; set => master = value; }
    [Browsable(false)] public bool IsReverse { get => isReverse; set => isReverse = value; }
    public bool IsNormal { get { return !IsReverse; } }
    [Browsable(false)] public bool IsMaster { get { return this == Master; } }
    [Browsable(false)] public MkSize Size { get { return size; } }
    [Browsable(false)]
    public MkPieceShape Shape
    {
        // Non-master parts forward both get and set to their master, so the shape is stored once
        // per master group.
        get => !IsMaster ? Master.Shape : shape;
        set
        {
            if (!IsMaster) { Master.Shape = value; return; }
            shape = value;
        }
    }
    [Browsable(false)]
    public Zenretia.CAD.Models.CPiece ZenretiaPiece
    {
        get => !IsMaster ? Master.ZenretiaPiece : zenretiaPiece;
        set
        {
            if (!IsMaster) { Master.ZenretiaPiece = value; return; }
            zenretiaPiece = value;
        }
    }
    [Browsable(false)]
    public double DefaultAngle
    {
        get => !IsMaster ? Master.DefaultAngle : defaultAngle;
        set
        {
            if (!IsMaster) { Master.DefaultAngle = value; return; }
            defaultAngle = value;
        }
    }
    [Category("Part")][Display(Order = 2)][DisplayName("Piece")] public string Name { get { return Size.Name; } }
    [Browsable(false)] public int DefaultQuantity { get { return Size.Quantity; } }
    [Browsable(false)] public double DefaultRotation { get { return (int)Size.Rotation; } }
    [Browsable(false)] public bool DefaultFlip { get { return Size.Flip; } }
    [Browsable(false)] public bool IsExcluded { get { return Size.IsExcluded; } }
    /// <summary>
    /// When no group is stored, a new MkPartGroup is built on every read from the marker parts
    /// sharing this master. Without a marker, the group holds this part alone.
    /// </summary>
    public MkPartGroup Group { get => group ?? new MkPartGroup(this.Marker?.Parts.Where(p => p.Master == this.Master).ToList() ?? [this]); private set => group = value; }
    public bool IsGroup { get { return Group != null; } }
    [Category("Count")]
    [Display(Order = 11)]
    public int Quantity
    {
        get => addQuantity;
        set => addQuantity = value;
    }

    /// <summary>
    /// Bundle counts for this size, multiplied by the master's Multiplicity.
    /// </summary>
    public int NormalQuantity { get { return Master.Multiplicity * this.Marker.Bundle.GetItem(this.Size).NormalCount; } }
    public int ReverseQuantity { get { return Master.Multiplicity * this.Marker.Bundle.GetItem(this.Size).ReverseCount; } }

    public int NormalAddQuantity
    {
        get => !IsMaster ? Master.NormalAddQuantity : addNormal;
        // The ref targets the master's field, so writing through any part in the group updates the
        // one shared count.
        set => SetAddQuantity(ref this.Master.addNormal, value, false);
    }

    public int ReverseAddQuantity
    {
        get => !IsMaster ? Master.ReverseAddQuantity : addReverse;
        set => SetAddQuantity(ref this.Master.addReverse, value, true);
    }

    public int AddQuantity
    {
        get { return IsNormal ? NormalAddQuantity : ReverseAddQuantity; }
    }

    /// <summary>
    /// Writes the shared count only when it changes. It then raises change notifications on every
    /// part of the same master and side, and finally lets the marker recompute its add counts if a
    /// marker exists. The flag m selects the reverse side.
    /// </summary>
    private void SetAddQuantity(ref int a, int b, bool m)
    {
        if (a == b) { return; }
        a = b;
        var n = m ? nameof(ReverseAddQuantity) : nameof(NormalAddQuantity);

        foreach (var i in GetGroup(m))
        {
            i.RaisePropertyChanged(n);
            i.RaisePropertyChanged(nameof(AddQuantity));
            i.RaisePropertyChanged(nameof(TotalAddQuantity));
        }

        if (this.Marker == null) { return; }
        this.Marker.InvalidateAddCounts(this);
    }

    private IEnumerable<MkPart> GetGroup(bool a)
    {
        if (this.Marker != null)
        {
            // Only parts whose IsReverse matches the edited side are notified; parts on the other
            // side keep their values.
            return this.Marker.Parts.Where(b => b.Master == this.Master && b.IsReverse == a);
        }

        // A part not yet attached to a marker falls back to Sizes() for the set to notify.
        return this.Sizes();
    }

    public int TotalAddQuantity
    {
        get { return NormalAddQuantity + ReverseAddQuantity; }
    }

    /// <summary>
    /// Splits a total add count between normal and reverse by walking the pattern from
    /// SetTotalAddQuantityPattern in a cycle. For example, with 3 normal and 1 reverse the pattern
    /// is [T,F,T,T]; a total of 6 visits T,F,T,T,T,F, giving 4 normal and 2 reverse. Negative
    /// totals clamp to 0.
    /// </summary>
    public void SetTotalAddQuantity(int total)
    {
        total = Math.Max(0, total);
        var a = this.Marker.Bundle.GetItem(this.Size);
        var b = SetTotalAddQuantityPattern(a.NormalCount, a.ReverseCount);

        // When the bundle has no normal and no reverse items the pattern is empty, so both add
        // quantities are set to 0 rather than dividing by a zero length.
        if (b.Length == 0) { total = 0; }

        var c = 0;

        for (var i = 0; i < total; i++)
        {
            if (b[i % b.Length]) { c++; }
        }

        NormalAddQuantity = c;
        ReverseAddQuantity = total - c;
    }

    /// <summary>
    /// Builds one cycle of a normal counts and b reverse counts as booleans (true for normal),
    /// interleaving them one by one while both remain. Each normal index i is pushed right by
    /// min(i, b) reverse slots. For a=1, b=3 this gives [T,F,F,F]; for a=2, b=2 it gives [T,F,T,F].
    /// </summary>
    private static bool[] SetTotalAddQuantityPattern(int a, int b)
    {
        var c = a + b;
        if (c <= 0) { return []; }
        var d = new bool[c];

        for (var i = 0; i < a; i++)
        {
            d[i + Math.Min(i, b)] = true;
        }

        return d;
    }

    public int NormalTotalQuantity { get { return NormalQuantity + NormalAddQuantity; } }
    public int ReverseTotalQuantity { get { return ReverseQuantity + ReverseAddQuantity; } }
    /// <summary>
    /// Uses the master's Quantity plus this part's combined normal and reverse add counts, so every
    /// part of a master reports the same total.
    /// </summary>
    public int TotalQuantity { get { return Master.Quantity + TotalAddQuantity; } }

    [Category("Count")]
    [Display(Order = 12)]
    [DisplayName("Places")]
    public int PlaceCount
    {
        get => Master.placeCount;
        set => Master.placeCount = value;
    }
    public int NormalPlaceCount
    {
        get => Master.normalPlaceCount;
        set => Master.normalPlaceCount = value;
    }
    public int ReversePlaceCount
    {
        get => Master.reversePlaceCount;
        set => Master.reversePlaceCount = value;
    }

    [Category("Count")]
    [Display(Order = 13)]
    public int Remaining
    {
        // CountPlacedParts is compared against the shared total, so the result can go negative
        // once more parts are placed than requested.
        get => TotalQuantity - this.CountPlacedParts();
    }

    public int NormalRemaining
    {
        get => NormalTotalQuantity - this.PlacedNormalCount;
    }

    public int ReverseRemaining
    {
        get => ReverseTotalQuantity - this.PlacedReverseCount;
    }

    [Browsable(false)]
    public bool IsUsed
    {
        get
        {
            // A part counts as used when the total for its own side, base plus added, is positive.
            return (IsNormal ? NormalTotalQuantity : ReverseTotalQuantity) > 0;
        }
    }

    [Browsable(false)] public bool IsSelected { get => isSelected; set { this.RaiseAndSetIfChanged(ref isSelected, value); } }
    [Category("Geometry")][Display(Order = 33)] public bool Flip { get => flip; internal set => flip = value; }
    /// <summary>
    /// The angle is normalized by ModulusDouble before comparison, so an equal angle written in
    /// another form does not clear the geometry caches. No change notification is raised.
    /// </summary>
    [Category("Geometry")][DisplayName("Initial Angle")][Display(Order = 34)] public double Angle { get => angle; set { value = Tools.ModulusDouble(value); if (this.angle != value) { this.angle = value; this.InvalidateGeometry(); } } }
    [Category("Geometry")][DisplayName("Rotation")][Display(Order = 35)] public Zenretia.CAD.Models.PieceRotation Rotation { get => rotation; set { this.RaiseAndSetIfChanged(ref rotation, value); } }
    /// <summary>
    /// Changing the buffer clears the unplaced caches and removes the marker's cached nest shape
    /// under the key built from the new buffer. If the part is physically placed, it also drops its
    /// place geometry and its edge and overlap flags. Shape64 change is raised even when the value
    /// is unchanged.
    /// </summary>
    [Category("Geometry")]
    [Display(Order = 36)]
    public double Buffer
    {
        get => buffer;
        set
        {
            if (this.buffer != value)
            {
                this.buffer = value;
                this.InvalidateGeometry();
                if (this.Marker != null)
                {
                    this.Marker.GetNestShape().Remove(this.GetShapeKey());
                    if (this.IsPlacePhysical)
                    {
                        this.InvalidatePlaceGeometry();
                        this.InvalidateOutOfMarker();
                        this.InvalidateOverlap();
                    }
                }
            }
            this.RaisePropertyChanged(nameof(Shape64));
        }
    }
    /// <summary>
    /// Offset only shifts Bounds and StackBounds; the integer shapes are not moved by it.
    /// </summary>
    [Browsable(false)] public Vector2d Offset { get => offset; set { if (!(this.offset == value)) { this.offset = value; this.InvalidateGeometry(); } } }
    [Category("Geometry")][Display(Order = 37)] public double Area { get { return (Shape.Polygon.Area); } }
    [Browsable(false)] public BoundsD Bounds { get { return (this.bounds ?? (this.bounds = GetBounds())).Value; } }
    [Browsable(false)] public BoundsD StackBounds { get { return (this.stackBounds ?? (this.stackBounds = GetStackBounds())).Value; } }
    /// <summary>
    /// Always answered by the master, so the cache is filled only on the master part.
    /// </summary>
    [Browsable(false)] public double SortingArea { get { return (!this.IsMaster ? this.Master.SortingArea : (this.sortingArea ?? (this.sortingArea = GetSortingArea()).Value)); } }
    [Browsable(false)] public NestShape Shape64 { get { var a = this.shape64; if (a == null) { a = this.shape64 = GetShape64(); } return a; } }
    [Browsable(false)] public Matrix3x2d MatrixToPiece { get { return (this.matrixToPiece ?? (this.matrixToPiece = GetPieceTransform(this.Flip, this.Buffer, this.Angle))).Value; } }
    [Browsable(false)] public List<string> Notes { get { return this.notes; } }
    [Browsable(false)] public bool IsPlaced { get => isPlaced; internal set { this.RaiseAndSetIfChanged(ref isPlaced, value); } }
    /// <summary>
    /// The order here matters. The previous exact bounds are read before any state changes, because
    /// afterwards they would be rebuilt at the new offset. That old box lets
    /// InvalidateOverlappingParts reach parts that overlapped the part before the move but no
    /// longer do.
    /// </summary>
    [Browsable(false)]
    public Point64 PlaceOffset64
    {
        get => this.placeOffset64;
        set
        {
            if (this.placeOffset64 != value)
            {
                Rect64? a = this.IsPlacePhysical && this.Marker != null ? this.PlaceExactBounds64 : null;

                InvalidateOutOfMarker();

                InvalidateOverlap();

                this.placeOffset64 = value;

                InvalidatePlaceGeometry();

                InvalidateOverlappingParts(a);
            }
        }
    }
    [Category("Geometry")]
    [DisplayName("Position")]
    [Display(Order = 41)]
    public Vector2d PlaceOffset
    {
        // Converts grid units back to model units; a grid offset of (12346, -5000) reads as
        // (1.2346, -0.5).
        get => new(this.PlaceOffset64.X / (double)ExactScale, this.PlaceOffset64.Y / (double)ExactScale);
        // Convert.ToInt64 rounds to the nearest integer, so 1.23456 becomes 12346; the assignment
        // goes through PlaceOffset64 and triggers its invalidation.
        set => PlaceOffset64 = new(Convert.ToInt64(value.X * ExactScale), Convert.ToInt64(value.Y * ExactScale));
    }

    [Category("Geometry")]
    [DisplayName("Place Angle")]
    [Display(Order = 42)]
    public double PlaceAngle
    {
        get => this.placeAngle;
        set
        {
            // Normalized before the change test, in the same way as Angle.
            value = Tools.ModulusDouble(value);

            if (this.placeAngle != value)
            {
                Rect64? a = this.IsPlacePhysical && this.Marker != null ? this.PlaceExactBounds64 : null;

                InvalidateOutOfMarker();

                InvalidateOverlap();

                this.placeAngle = value;

                InvalidatePlaceGeometry();

                InvalidateOverlappingParts(a);
            }
        }
    }

    /// <summary>
    /// Writes angle and offset directly, bypassing the property setters, so neighbouring parts are
    /// not marked for overlap. ResetPlaceCaches then stamps the current engine and sets both flags
    /// to false, so this part reports no overlap and no edge violation until something clears those
    /// flags.
    /// </summary>
    public void ApplyNonComputePlacement(double angle, Vector2d offset)
    {
        var a = Tools.ModulusDouble(angle);
        var b = new Point64(Convert.ToInt64(offset.X * ExactScale), Convert.ToInt64(offset.Y * ExactScale));
        if (this.placeOffset64 != b || this.placeAngle != a)
        {
            this.placeAngle = a;
            this.placeOffset64 = b;
            InvalidatePlaceGeometry();
        }

        ResetPlaceCaches();
    }

    internal void ResetPlaceCaches()
    {
        this.placeWorkingEngine = SettingsBank.CurrentEngineType;
        this.isOverlapped = false;
        this.isOutOfMarker = false;
    }

    /// <summary>
    /// Marks for overlap recomputation each other placed part whose exact bounds overlap either
    /// this part's new bounds or, when given, its previous bounds. Parts overlapping neither keep
    /// their cached flag.
    /// </summary>
    private void InvalidateOverlappingParts(Rect64? previousBounds)
    {
        if (this.Marker == null || !this.IsPlacePhysical) { return; }

        var a = this.PlaceExactBounds64;
        foreach (var b in this.Marker.GetPlacedParts())
        {
            if (b == this) { continue; }
            var c = b.PlaceExactBounds64;
            // RectsOverlap is strict, so boxes that only touch along an edge are not treated as
            // overlapping.
            if (!RectsOverlap(c, a))
            {
                if (!previousBounds.HasValue) { continue; }
                if (!RectsOverlap(c, previousBounds.Value)) { continue; }
            }

            b.InvalidateOverlap();
        }
    }

    [Browsable(false)]
    public bool IsPlaceAngleManual
    {
        get => isPlaceAngleManual;
        set => isPlaceAngleManual = value;
    }

    [Browsable(false)]
    public bool IsPlaceFlipped
    {
        get => this.isPlaceFlipped;
        set
        {
            if (this.isPlaceFlipped != value)
            {
                Rect64? a = this.IsPlacePhysical && this.Marker != null ? this.PlaceExactBounds64 : null;

                InvalidateOutOfMarker();

                InvalidateOverlap();

                this.isPlaceFlipped = value;

                InvalidatePlaceGeometry();

                InvalidateOverlappingParts(a);
            }
        }
    }

    [Browsable(false)]
    public bool PlaceFlip
    {
        // The placement flip is applied on top of the part's own Flip by XOR: a flipped part that
        // is flipped again on placement reads as unflipped.
        get => Flip ^ IsPlaceFlipped;
    }

    [Category("State")]
    public bool IsLocked
    {
        get => isLocked;
        set => isLocked = value;
    }

    public bool CanMove()
    {
        return !IsLocked;
    }

    [Browsable(false)]
    public int RegionIndex
    {
        get => regionIndex;
        set => regionIndex = value;
    }

    [Browsable(false)]
    public int PartIndex
    {
        get => partIndex;
        set => partIndex = value;
    }

    [Browsable(false)]
    public int PlaceIndex
    {
        get => placeIndex;
        set => placeIndex = value;
    }

    [Browsable(false)]
    public Zenretia.Nesting.NestPlaceType PlaceType
    {
        get => placeType;
        set => placeType = value;
    }

    [Browsable(false)]
    public long PlaceGroupID
    {
        get => placeGroupID;
        set => placeGroupID = value;
    }

    [Browsable(false)] public bool IsPlaceSelected { get => isPlaceSelected; set { this.RaiseAndSetIfChanged(ref isPlaceSelected, value); } }

    [Browsable(false)]
    public long PlaceLastModified
    {
        get => placeLastModified;
        private set => placeLastModified = value;
    }

    public void TouchPlaceLastModified()
    {
        // Stores DateTime.UtcNow.Ticks, so later touches always compare as newer on the same
        // clock.
        this.PlaceLastModified = DateTime.UtcNow.Ticks;
    }

    [Browsable(false)]
    public NestShape PlaceShape64
    {
        get
        {
            // The engine check runs first, so a cached shape from another engine is never
            // returned.
            UpdatePlaceExactState();
            var a = this.placeShape64;
            if (a == null)
            {
                // Fetches the marker's shared shape for this flip, buffer and angle, then offsets
                // it to PlaceOffset64; this needs a non-null Marker.
                a = this.placeShape64 = this.Marker.GetNestShape().GetNestShapeDictionary(this.GetPlaceShapeKey()).Offset(this.PlaceOffset64);
            }

            return a;
        }
    }

    /// <summary>
    /// Does nothing while the engine type is unchanged. On a switch, it clears every place cache,
    /// including the untranslated path and its state. The flags become null rather than false, so
    /// they are recomputed. matrixPieceToPlace is not touched here.
    /// </summary>
    private void UpdatePlaceExactState()
    {
        if (this.placeWorkingEngine == SettingsBank.CurrentEngineType) { return; }
        this.placeWorkingEngine = SettingsBank.CurrentEngineType;
        this.placeExactPath64 = null;
        this.placeShape64 = null;
        this.placeFastPath64 = null;
        this.placeBounds = null;
        this.placeExactBounds64 = null;
        this.placeFlipState64 = null;
        this.isOverlapped = null;
        this.isOutOfMarker = null;
    }

    [Browsable(false)]
    public Path64 PlaceExactPath64
    {
        get
        {
            UpdatePlaceExactState();
            var a = this.placeExactPath64;
            if (a == null)
            {
                // The exact path is the fast path translated to the current offset.
                a = this.placeExactPath64 = GetPlaceFastPath64();
            }

            return a;
        }
    }
    [Browsable(false)]
    public Rect64 PlaceExactBounds64
    {
        get
        {
            UpdatePlaceExactState();
            // Bounds are taken from the translated exact path, so they move with PlaceOffset64.
            return (this.placeExactBounds64 ?? (this.placeExactBounds64 = Clipper.GetBounds(this.PlaceExactPath64))).Value;
        }
    }

    /// <summary>
    /// Rebuilds the untranslated outline only when none is cached or the recorded flip, buffer or
    /// angle differs. It then translates it to the offset, so moving a part costs only a
    /// translation.
    /// </summary>
    private Path64 GetPlaceFastPath64()
    {
        var a = (Flip: this.PlaceFlip, Buffer: this.Buffer, Angle: this.PlaceAngle);
        if (this.placeFastPath64 is null
            || this.placeFlipState64 is not { } b
            || b.Flip != a.Flip
            || b.Buffer != a.Buffer
            || b.Angle != a.Angle)
        {
            this.placeFastPath64 = GetResolvedPlaceProjectedPath64();
            this.placeFlipState64 = a;
        }

        var c = this.PlaceOffset64;
        return this.placeFastPath64.Translate(c);
    }

    /// <summary>
    /// Builds the placed outline in grid units. For the Swarm engine, the polygon is first repaired
    /// by GeometryFixer and buffered by NetTopologySuite, keeping the largest polygon, and any
    /// holes are dropped. The shell is then transformed, scaled and cleaned with Clipper. Other
    /// engines apply only a positive buffer, through Clipper inflation at the end.
    /// </summary>
    private Path64 GetResolvedPlaceProjectedPath64()
    {
        var a = this.Shape.Polygon.Geometry;
        var isNts = SettingsBank.CurrentEngineType == NestingEngineTypes.Swarm;
        if (isNts)
        {
            var f = GeometryFixer.Fix(a, true);
            if (f is Polygon g)
            {
                a = g;
            }
            else if (f is MultiPolygon h)
            {
                // A repair that splits the outline keeps only the largest piece by area.
                a = h.Geometries.Cast<Polygon>().MaxBy(p => p.Area);
            }
            else
            {
                throw new InvalidOperationException(string.Format("Unexpected geometry {0}.", f?.GetType().Name));
            }

            if (this.Buffer != 0)
            {
                if (a.Buffer(this.Buffer) is Polygon j)
                {
                    a = j;
                }
                else if (a.Buffer(this.Buffer) is MultiPolygon k)
                {
                    a = k.Geometries.Cast<Polygon>().MaxBy(p => p.Area);
                }
            }

            if (a.Holes.Length != 0)
            {
                a = new Polygon(a.Shell);
            }
        }

        var matrix = GetPieceTransform(this.PlaceFlip, this.Buffer, this.PlaceAngle);
        // Coordinates are rounded away from zero on the grid, so 0.00005 becomes 1 unit and
        // -0.00005 becomes -1.
        var b = new Path64(a.Shell.Coordinates
            .Select(c => new Vector2d(c.X, c.Y).Transform(matrix))
            .Select(c =>
                new Point64(Convert.ToInt64(Math.Round(c.X * ExactScale, MidpointRounding.AwayFromZero)),
                Convert.ToInt64(Math.Round(c.Y * ExactScale, MidpointRounding.AwayFromZero)))));
        // Duplicate points are removed before the union, with the path treated as closed.
        b = Clipper.StripDuplicates(b, true);

        var c0 = new Paths64();
        c0.Add(b);
        // A NonZero union resolves self-intersections; the largest resulting path by absolute area
        // is kept, with the unioned path as fallback if the union returns nothing.
        var c1 = Clipper.Union(c0, FillRule.NonZero);
        var c = c1.MaxBy(c => Math.Abs(Clipper.Area(c))) ?? b;
        b = c;

        // The outline is pulled in by one grid unit, and the result is kept only if its area still
        // exceeds 2, so degenerate slivers fall back to the unshrunk path.
        var c2 = Tools.Offset(b, -1, true);
        if (Clipper.Area(c2) > 2)
        {
            b = c2;
        }

        if (!isNts && Buffer > 0)
        {
            // Buffer is converted to grid units; a buffer of 0.5 inflates by 5000 units.
            var e = Buffer * ExactScale;

            var c3 = new Paths64();
            c3.Add(b);
            // Bevel joins with a miter limit of 15 and an arc tolerance of 0; the largest output
            // path is kept.
            var cb = Clipper.InflatePaths(
                c3,
                e,
                JoinType.Bevel,
                EndType.Polygon,
                15,
                0);
            var c4 = cb.MaxBy(c => Math.Abs(Clipper.Area(c))) ?? b;
            b = c4;
        }

        return b;
    }

    [Browsable(false)]
    public BoundsD PlaceBounds
    {
        get { return (this.placeBounds ?? (this.placeBounds = GetPlaceBounds())).Value; }
    }

    private BoundsD GetPlaceBounds()
    {
        var a = this.PlaceShape64.Bounds;
        return new BoundsD(a.left / (double)ExactScale, a.top / (double)ExactScale, a.right / (double)ExactScale, a.bottom / (double)ExactScale);
    }

    /// <summary>
    /// The key combines shape ID, the effective placement flip, buffer and place angle, which
    /// selects the shared cached nest shape.
    /// </summary>
    public ShapeKey GetPlaceShapeKey()
    {
        return new ShapeKey(this.Shape.ID, this.PlaceFlip, this.Buffer, this.PlaceAngle);
    }

    public ShapeKey GetPlaceShapeKey(double angle)
    {
        return new ShapeKey(this.Shape.ID, this.PlaceFlip, this.Buffer, angle);
    }

    public PlaceKey GetPlaceKey()
    {
        return new PlaceKey(this.GetPlaceShapeKey(), this.PlaceOffset64);
    }

    [Browsable(false)]
    public Matrix3x2d MatrixPieceToPlace
    {
        get
        {
            return (this.matrixPieceToPlace ?? (this.matrixPieceToPlace = GetPieceTransform(this.PlaceFlip, this.Buffer, this.PlaceAngle))).Value;
        }
    }

    /// <summary>
    /// Shortest angular gap between two angles. Assuming ModulusDouble wraps into [0, 360), a=350
    /// and b=10 give 350-10+180 = 520, which wraps to 160; minus 180 is -20, so the result is 20.
    /// </summary>
    public static double AngleDifference(double a, double b)
    {
        return Math.Abs(Tools.ModulusDouble(a - b + 180d) - 180d);
    }

    public bool IsWrongAngle()
    {
        // True when the place angle is farther than AngleTolerance from every allowed angle.
        var a = this.AllowedAngles().Any(c => AngleDifference(c, this.PlaceAngle) <= AngleTolerance) == false;
        // A placement flip is also wrong when the size does not allow flipping. The
        // non-short-circuit | evaluates both tests.
        var b = this.IsPlaceFlipped && !this.DefaultFlip;
        return a | b;
    }

    /// <summary>
    /// Clears the offset-dependent caches but keeps placeFastPath64, which is guarded separately by
    /// placeFlipState64.
    /// </summary>
    public void InvalidatePlaceGeometry()
    {
        this.matrixPieceToPlace = null;
        this.placeExactBounds64 = null;
        this.placeShape64 = null;
        this.placeBounds = null;
        this.placeExactPath64 = null;
    }

    [Browsable(false)]
    public bool IsOutOfMarker
    {
        get
        {
            UpdatePlaceExactState();
            var a = this.isOutOfMarker ?? (this.isOutOfMarker = this.OutOfMarker()).Value;
            return a;
        }
    }

    /// <summary>
    /// Non-Swarm engines compare integer bounds against the marker's Bounds64; Swarm measures
    /// against the marker's length, height and margin.
    /// </summary>
    private bool OutOfMarker()
    {
        if (SettingsBank.CurrentEngineType != NestingEngineTypes.Swarm)
        {
            return IsOutOfMarker64();
        }

        return IsOutOfMarkerGeometry();
    }

    private bool IsOutOfMarker64()
    {
        var a = this.Marker.Bounds64;
        var b = this.PlaceExactBounds64;
        // Any edge of the part's box outside the marker box counts; an edge lying exactly on the
        // border is inside.
        if (a.left - b.left > 0) { return true; }
        if (b.right - a.right > 0) { return true; }
        if (a.top - b.top > 0) { return true; }
        if (b.bottom - a.bottom > 0) { return true; }
        return false;
    }

    /// <summary>
    /// A part that is not physically placed counts as out. The left, top and bottom edges are held
    /// within Margin of the marker, while the right edge is checked only against Length.
    /// </summary>
    private bool IsOutOfMarkerGeometry()
    {
        if (!IsPlacePhysical) { return true; }
        var e = this.PlaceExactBounds64;
        var a = e.left / (double)ExactScale;
        var b = e.right / (double)ExactScale;
        var c = e.top / (double)ExactScale;
        var d = e.bottom / (double)ExactScale;
        var margin = this.Marker.Margin;
        if (b - this.Marker.Length > 0) { return true; }
        if (margin - a > 0) { return true; }
        if (margin - c > 0) { return true; }
        return d - (this.Marker.Height - margin) > 0;
    }

    public void InvalidateOutOfMarker()
    {
        this.isOutOfMarker = null;
    }

    [Category("State")]
    public bool IsOverlapped
    {
        get
        {
            UpdatePlaceExactState();
            var a = this.isOverlapped ?? (this.isOverlapped = this.Overlap()).Value;
            return a;
        }
    }

    public void InvalidateOverlap()
    {
        this.isOverlapped = null;
    }

    /// <summary>
    /// Converts the point to grid units and tests it against the placed path; a point on the
    /// boundary counts as a hit.
    /// </summary>
    public bool HitTest(Vector2d hit)
    {
        if (!IsPlacePhysical) { return false; }

        var a = new Point64(Convert.ToInt64(hit.X * ExactScale), Convert.ToInt64(hit.Y * ExactScale));
        return Clipper.PointInPolygon(a, this.PlaceShape64.Path) != PointInPolygonResult.IsOutside;
    }

    /// <summary>
    /// Checks only bounding-box intersection with PlaceBounds, not the outline itself.
    /// </summary>
    public bool HitTestBounds(BoundsD bounds)
    {
        if (!IsPlacePhysical) { return false; }
        if (!bounds.IntersectsWith(this.PlaceBounds)) { return false; }

        return true;
    }

    public string GetPlaceLabelText(MkLabelOptions options)
    {
        var a = new StringBuilder();
        a.Append(GetLabelText(options));

        if (options.ShowPlace)
        {
            // Appends a 1-based place number over the total with no separator; PlaceIndex 2 of 5
            // gives "3/5".
            a.Append($"{this.PlaceIndex + 1}/{this.TotalQuantity}");
        }

        return a.ToString();
    }

    /// <summary>
    /// Creates a master part with no marker, buffer 0 and the CAD piece's rotation. Shape, piece
    /// and default angle are assigned to the fields directly because this part is its own master.
    /// </summary>
    public MkPart(MkSize size, MkPieceShape shape, Zenretia.CAD.Models.CPiece zenretiaPiece, double defaultAngle, int quantity) :
        this(Tools.NewID(), null, size, defaultAngle, false, zenretiaPiece.Info.Rotation, 0, quantity, false, null, false)
    {
        this.shape = shape;
        this.zenretiaPiece = zenretiaPiece;
        this.defaultAngle = defaultAngle;
    }

    /// <summary>
    /// When master is null, the new part becomes its own master and copies shape, piece and default
    /// angle from the source part. Otherwise it reads them through the given master.
    /// </summary>
    public MkPart(MkPart part, bool flip, double angle = 0, MkPart master = null) :
        this(Tools.NewID(), part.Marker, part.Size, angle, flip, part.Rotation, part.Buffer, part.Quantity, false, master, false)
    {
        this.Label = part.Label;
        if (this.IsMaster)
        {
            this.shape = part.Shape;
            this.zenretiaPiece = part.ZenretiaPiece;
            this.defaultAngle = part.DefaultAngle;
        }
    }

    public MkPart(long id, MkMarker marker, MkSize size, double angle, bool flip, Zenretia.CAD.Models.PieceRotation rotation, double buffer, int quantity, bool isSelected, MkPart master = null, bool isReverse = false)
    {
        this.id = id;
        this.Marker = marker;
        this.size = size;
        // A null master makes the part its own master, so IsMaster holds and the delegating
        // properties read this part's fields.
        this.Master = master ?? this;
        this.Rotation = rotation;
        this.IsSelected = isSelected;
        this.Quantity = quantity;
        this.Flip = flip;
        // Going through the Angle setter normalizes the value and clears any geometry caches.
        this.Angle = angle;
        this.IsReverse = isReverse;
        this.buffer = buffer;
    }

    /// <summary>
    /// This constructor goes through the property setters. With another part as master, the add
    /// quantities, CAD piece, shape and default angle given here are written onto that master.
    /// Because no marker is set, the add-quantity notifications use the Sizes() fallback.
    /// </summary>
    public MkPart(int addQuantity, int reverseAddQuantity, double angle, bool flip, Zenretia.CAD.Models.PieceRotation rotation, double buffer, int quantity, MkSize size, MkPieceShape shape, Zenretia.CAD.Models.CPiece zenretiaPiece, double defaultAngle, MkPart master, bool isReverse = false)
    {
        this.id = Tools.NewID();
        this.size = size;
        this.Master = master ?? this;

        this.Angle = angle;
        this.Rotation = rotation;
        this.ReverseAddQuantity = reverseAddQuantity;
        this.NormalAddQuantity = addQuantity;
        this.IsSelected = false;
        this.Flip = flip;
        this.IsReverse = isReverse;
        this.buffer = buffer;
        this.Quantity = quantity;
        this.ZenretiaPiece = zenretiaPiece;
        this.Shape = shape;
        this.DefaultAngle = defaultAngle;
    }

    /// <summary>
    /// Copies sharing the same master, side and settings, with a new ID, unselected and with no
    /// placement state carried over.
    /// </summary>
    public MkPart CopyUnit()
    {
        return new MkPart(Tools.NewID(), this.Marker, this.Size, this.Angle, this.Flip, this.Rotation, this.Buffer, this.Quantity, false, this.Master, this.IsReverse);
    }

    /// <summary>
    /// A part can be placed only if the bundle still holds items of its size and fewer than
    /// TotalQuantity of them are placed.
    /// </summary>
    public bool CanPlace()
    {
        if (this.Marker.Bundle.GetItem(this.Size).Count > 0)
        {
            return this.CountPlacedParts() < this.TotalQuantity;
        }
        return false;
    }

    /// <summary>
    /// Clears the caches that depend on Angle, Flip, Buffer or Offset. Placement caches are not
    /// affected.
    /// </summary>
    public void InvalidateGeometry()
    {
        this.matrixToPiece = null;
        this.shape64 = null;
        this.sortingArea = null;
        this.bounds = null;
        this.stackBounds = null;
    }

    public MkPart CopyFlip()
    {
        // Builds a flipped copy through CopyUnit with no master, so it becomes its own master, and
        // gives it this part's normalized placement.
        var a = this.CopyUnit(true, this.Angle, null);
        a.SetNormalizedPlace(this.GetNormalizedPlaceEntity());
        return a;
    }

    public bool IsFlipPart(MkPart other)
    {
        // Shape is compared by reference, so only parts backed by the same shape object with
        // opposite Flip match.
        return other.Shape == this.Shape && other.Flip == !this.Flip;
    }

    /// <summary>
    /// Yields 1, 2 or 4 angles for Default, Flip and Double rotation: none, a half turn, or all
    /// quarter turns from Angle. Any other value throws, but only when the sequence is enumerated.
    /// </summary>
    public IEnumerable<double> AllowedAngles()
    {
        if (this.Rotation == Zenretia.CAD.Models.PieceRotation.Default)
        {
            yield return this.Angle;
        }
        else if (this.Rotation == Zenretia.CAD.Models.PieceRotation.Flip)
        {
            yield return this.Angle;
            yield return Tools.ModulusDouble(this.Angle + 180);
        }
        else if (this.Rotation == Zenretia.CAD.Models.PieceRotation.Double)
        {
            yield return this.Angle;
            yield return Tools.ModulusDouble(this.Angle + 90);
            yield return Tools.ModulusDouble(this.Angle + 180);
            yield return Tools.ModulusDouble(this.Angle + 270);
        }
        else
        {
            throw new InvalidOperationException($"{this.Rotation}");
        }
    }

    public ShapeKey GetShapeKey()
    {
        return new ShapeKey(this.Shape.ID, this.Flip, this.Buffer, this.Angle);
    }

    public ShapeKey GetShapeKey(double angle)
    {
        return new ShapeKey(this.Shape.ID, this.Flip, this.Buffer, angle);
    }

    public string GetLabelText(MkLabelOptions options)
    {
        var a = new StringBuilder();
        if (options.ShowIndex)
        {
            if (!options.ShowIndexOrName || !int.TryParse(this.Name, out _))
            {
                a.Append(this.Name);
            }
        }

        if (options.ShowQuantity)
        {
            if (!options.ShowIndexOrName || !int.TryParse(this.Size.ToString(), out _))
            {
                a.Append(this.Size.ToString());
            }
        }

        return a.ToString();
    }

    /// <summary>
    /// Mirrors in X when flip is set and applies the rotation. It then transforms the unbuffered
    /// shell and appends a translation by the negative origin of those bounds, so the transformed
    /// outline's bounds start at that origin rather than wherever the rotation left them. The
    /// buffer parameter takes no part in the result.
    /// </summary>
    public Matrix3x2d GetPieceTransform(bool flip, double buffer, double angle)
    {
        var a = flip ? Matrix3x2d.CreateScale(-1, 1) : Matrix3x2d.Identity;
        var b = Matrix3x2d.RotateDeg(angle).Multiply(a);
        var c = this.Shape.Polygon.Geometry.Shell.Coordinates.Select(d => d.ToVector2d()).ToList();
        for (var i = 0; i < c.Count; i++)
        {
            c[i] = c[i].Transform(b);
        }

        var d = c.GetBounds();
        var e = d.Origin();
        var f = Matrix3x2d.CreateTranslation(-e.X, -e.Y);
        return b.Multiply(f);
    }

    /// <summary>
    /// Places the size of the Shape64 bounds at Offset, converting grid units by ExactScale.
    /// </summary>
    private BoundsD GetBounds()
    {
        var a = this.Shape64.Bounds;
        return new BoundsD(
            this.Offset.X,
            this.Offset.Y,
            this.Offset.X + a.Width / ExactScale,
            this.Offset.Y + a.Height / ExactScale);
    }

    /// <summary>
    /// Each side is pulled inward by the buffer and pushed outward by 10; with a buffer of 2, every
    /// side ends up 8 outside Bounds.
    /// </summary>
    private BoundsD GetStackBounds()
    {
        var a = this.Bounds;
        var b = new BoundsD(
            a.Left + this.Buffer - 10,
            a.Top + this.Buffer - 10,
            a.Right - this.Buffer + 10,
            a.Bottom - this.Buffer + 10);
        return b;
    }

    /// <summary>
    /// Area plus a tiny tie-break term from the longer bounding side. With a longest side of 20000
    /// grid units, 20000² × 0.00000001 adds 4, so of two equal areas the more elongated shape sorts
    /// higher.
    /// </summary>
    private double GetSortingArea()
    {
        var a = this.Shape64.Bounds;
        var b = Math.Max(a.Width, a.Height);
        return this.Shape64.Area + b * b * 0.00000001;
    }

    /// <summary>
    /// Looks up the shared nest shape under the unplaced key; a Marker must be set.
    /// </summary>
    private NestShape GetShape64()
    {
        var a = GetShapeKey();
        return this.Marker.GetNestShape().GetNestShapeDictionary(a);
    }

    /// <summary>
    /// Strict inequalities: rectangles that only share an edge or corner do not overlap.
    /// </summary>
    internal static bool RectsOverlap(Rect64 a, Rect64 b)
    {
        return a.left < b.right && b.left < a.right && a.top < b.bottom && b.top < a.bottom;
    }
}
