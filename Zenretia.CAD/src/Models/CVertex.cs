/*
 * A point on a path outline that holds at most one incoming and one outgoing edge and carries
 * seam, landmark, grading-rule and notch data. Geometry changes flow outward: setting the position
 * or swapping an edge calls InvalidateGeometry on the edges involved, while a landmark change
 * marks the owning path pending. Path and segments are not stored but read through the edges, so a
 * vertex with no edges has no path. Tangents from the neighbouring edges, fetched through
 * TangentAt, feed both GetNormal and the corner test, and Clone, the copy constructor and ToNotch
 * build new vertices from this one's data. The later members are aliases and flags that only hold
 * values for the path code.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public class CVertex
    : CPosition, ITransform
{
    [Display(Order = 11)]
    [CategoryAttribute("Attribute")]
    [Editable(false)]
    public override Vector2d Position
    {
        get => this.position;
        // The comparison keeps an equal assignment from invalidating anything; a real change goes
        // through InvalidateGeometry, which reaches both neighbouring edges.
        set { if (this.position != value) { this.position = value; this.InvalidateGeometry(); } }
    }

    [Display(Order = 12)]
    [CategoryAttribute("Attribute")]
    public CPath? Path
        => this.PrevSegment?.Path ?? this.NextSegment?.Path ?? null;

    [Display(Name = "Prev Segment", Order = 13)]
    [CategoryAttribute("Attribute")]
    public CSegment? PrevSegment
        => this.PrevEdge?.Segment;

    [Display(Name = "Next Segment", Order = 14)]
    [CategoryAttribute("Attribute")]
    public CSegment? NextSegment
        => this.NextEdge?.Segment;

    private CEdge? prevEdge;
    [Display(Name = "Prev Edge", Order = 15)]
    [CategoryAttribute("Attribute")]
    public CEdge? PrevEdge
    {
        get => this.prevEdge;
        internal set
        {
            // Reference comparison makes re-assigning the same edge a no-op. On a real change the
            // old edge is invalidated before it is dropped and the new one after it is attached,
            // so both edges whose shape depends on this vertex get rebuilt.
            if (!ReferenceEquals(this.prevEdge, value))
            {
                this.prevEdge?.InvalidateGeometry();
                this.prevEdge = value;
                this.prevEdge?.InvalidateGeometry();
            }
        }
    }

    private CEdge? nextEdge;
    [Display(Name = "Next Edge", Order = 16)]
    [CategoryAttribute("Attribute")]
    public CEdge? NextEdge
    {
        get => this.nextEdge;
        internal set
        {
            // Same pattern as PrevEdge: the outgoing edge being replaced and the one replacing it
            // are both invalidated.
            if (!ReferenceEquals(this.nextEdge, value))
            {
                this.nextEdge?.InvalidateGeometry();
                this.nextEdge = value;
                this.nextEdge?.InvalidateGeometry();
            }
        }
    }

    [Display(Name = "Turn", Order = 17)]
    [CategoryAttribute("Attribute")]
    public bool IsTurn
        => this.IsCornerTurn(out _);

    [Browsable(false)]
    public bool IsControl
        => this.PrevSegment is not null && this.NextSegment is not null && ReferenceEquals(this.PrevSegment, this.NextSegment);

    private CLandmark? landmark;
    [Display(Order = 18)]
    [CategoryAttribute("Attribute")]
    [Editable(false)]
    public CLandmark? Landmark
    {
        get => this.landmark;
        // Only when SetProperty reports a change is the path marked pending; a vertex without
        // edges has no path, so nothing is marked.
        set { if (this.SetProperty(ref this.landmark, value)) this.Path?.MarkGeometryPending(); }
    }


    [Display(Name = "Seam", Order = 0)]
    [CategoryAttribute("Seam")]
    public bool IsSeam
        => this.CornerType != CCornerType.Split;

    private double prevDistance;
    [Display(Name = "Prev Distance", Order = 1)]
    [CategoryAttribute("Seam")]
    [Editable(false)]
    public double PrevDistance
    {
        get => this.prevDistance;
        set => this.prevDistance = value;
    }

    private double nextDistance;
    [Display(Name = "Next Distance", Order = 2)]
    [CategoryAttribute("Seam")]
    [Editable(false)]
    public double NextDistance
    {
        get => this.nextDistance;
        set => this.nextDistance = value;
    }

    private CCornerType cornerType;
    [Display(Name = "Corner Type", Order = 3)]
    [CategoryAttribute("Seam")]
    [Editable(false)]
    public CCornerType CornerType
    {
        get => this.cornerType;
        set => this.cornerType = value;
    }

    /// <summary>
    /// Starts true, and both AddSeam and DeleteSeam set it back to true.
    /// </summary>
    private bool cornerReference = true;
    [Display(Name = "Corner Reference", Order = 4)]
    [CategoryAttribute("Seam")]
    [Editable(false)]
    public bool CornerReference
    {
        get => this.cornerReference;
        set => this.cornerReference = value;
    }


    /// <summary>
    /// Goes through the Position setter; with no edges attached yet the invalidation reaches
    /// nothing.
    /// </summary>
    public CVertex(Vector2d p)
        => this.Position = p;

    /// <summary>
    /// Copies the pattern and seam data of v but no edges, so the new vertex stands alone. Grading
    /// rules are rebuilt as new CGRule objects, keeping later rule edits on either vertex apart,
    /// while the menu and deleter objects are assigned as they stand, so both vertices refer to the
    /// same ones. Unlike Clone it sets no OriginIndex, OriginCornerType or ArcOffset.
    /// </summary>
    public CVertex(CVertex v)
    {
        this.IsVisible = v._isVisible;
        this.IsLocked = v._isLocked;
        this.VertexType = v.VertexType;
        this.CornerType = v.CornerType;
        this.SeamDistance = v.SeamDistance;
        this.SeamCornerType = v.SeamCornerType;
        this.GRules = v.GRules.Select(r => new CGRule { Type = r.Type, X = r.X, Y = r.Y }).ToList();
        this.DataDistancePattern = v.DataDistancePattern;
        this.VertexMenu = v.VertexMenu;
        this.NotchMenu = v.NotchMenu;
        this.VertexMenuAdders = v.VertexMenuAdders;
        this.NotchMenuAdders = v.NotchMenuAdders;
        this.VertexDeleters = v.VertexDeleters;
        this.NotchDeleters = v.NotchDeleters;
        this.CornerReference = v.CornerReference;
        this.PrevDistance = v.PrevDistance;
        this.NextDistance = v.NextDistance;
        // The vertex has no edges at this point, so the Landmark setter finds no path to mark
        // pending.
        this.Landmark = v.Landmark;
        this.Position = v.Position;
    }

    public override string ToString()
        => $"({this.Position.X}, {this.Position.Y}) at {this.OriginIndex}";

    public virtual void InvalidateGeometry()
    {
        this.prevEdge?.InvalidateGeometry();
        this.nextEdge?.InvalidateGeometry();
    }

    /// <summary>
    /// The initializer writes the backing fields for the distances, corner type and corner
    /// reference directly, and the copy gets no edges. Grading rules are rebuilt as new objects;
    /// the menu objects are shared. With isPicking true, OriginIndex and OriginCornerType are not
    /// carried over and keep their default values.
    /// </summary>
    public virtual CVertex Clone(bool isPicking = false)
    {
        var c = new CVertex(this.Position)
        {
            IsVisible = this._isVisible,
            IsLocked = this._isLocked,
            prevDistance = this.prevDistance,
            nextDistance = this.nextDistance,
            VertexType = this.VertexType,
            cornerType = this.cornerType,
            SeamDistance = this.SeamDistance,
            SeamCornerType = this.SeamCornerType,
            DataDistancePattern = this.DataDistancePattern,
            cornerReference = this.cornerReference,
            GRules = this.GRules.Select(r => new CGRule { Type = r.Type, X = r.X, Y = r.Y }).ToList(),
            VertexMenu = this.VertexMenu,
            NotchMenu = this.NotchMenu,
            VertexMenuAdders = this.VertexMenuAdders,
            NotchMenuAdders = this.NotchMenuAdders,
            VertexDeleters = this.VertexDeleters,
            NotchDeleters = this.NotchDeleters,
            ArcOffset = this.ArcOffset
        };
        if (!isPicking)
        {
            c.OriginIndex = this.OriginIndex;
            c.OriginCornerType = this.OriginCornerType;
        }
        return c;
    }

    /// <summary>
    /// The notch is built from this vertex, then handed to the previous edge through ReplaceEnd and
    /// to the next edge through ReplaceStart, so the notch takes this vertex's place between them.
    /// A missing edge is simply skipped. The notch gets the given type and always points In.
    /// </summary>
    public CNotch ToNotch(CNotchType type)
    {
        var notch = new CNotch(this);
        this.prevEdge?.ReplaceEnd(notch);
        this.nextEdge?.ReplaceStart(notch);
        notch.Type = type;
        notch.Direction = CNotchDirection.In;
        return notch;
    }

    /// <summary>
    /// Only a notch origin yields a result; any other vertex, or null, gives null and leaves the
    /// edges as they are.
    /// </summary>
    public CNotch? ToNotch(CVertex? origin)
        => origin is CNotch c ? this.ToNotch(c) : default;

    /// <summary>
    /// Same rewiring as the typed overload, but type, direction, cut flag, angle, depth and width
    /// all come from origin instead of defaults.
    /// </summary>
    public CNotch ToNotch(CNotch origin)
    {
        var notch = new CNotch(this);
        this.prevEdge?.ReplaceEnd(notch);
        this.nextEdge?.ReplaceStart(notch);
        notch.Type = origin.Type;
        notch.Direction = origin.Direction;
        notch.IsCut = origin.IsCut;
        notch.Angle = origin.Angle;
        notch.Depth = origin.Depth;
        notch.Width = origin.Width;
        return notch;
    }

    /// <summary>
    /// Order is grading, then seam, then landmark; the last step can mark this vertex's path
    /// pending through the Landmark setter. A null origin changes nothing.
    /// </summary>
    public virtual void CopyPattern(CVertex? origin)
    {
        if (origin is null) return;
        this.CopyGrading(origin);
        this.CopySeam(origin);
        this.CopyLandmark(origin);
    }

    /// <summary>
    /// Returns null if an existing edge gives no tangent or no normal. The tangent of the previous
    /// edge, negated, becomes prevUnit and its normal is kept in nextLeft; the tangent of the next
    /// edge becomes nextUnit and its normal is kept in prevRight. With both edges the result comes
    /// from their tangents; with one edge it is that edge's own normal; with none it is null.
    /// </summary>
    public Vector2d? GetNormal(out Vector2d? prevUnit, out Vector2d? nextUnit)
    {
        prevUnit = default;
        nextUnit = default;
        Vector2d? prevLeft = default, nextLeft = default,
            prevRight = default, nextRight = default, t;
        if (this.PrevEdge is not null)
        {
            prevLeft = TangentAt(this.PrevEdge, true, out nextLeft);
            if (prevLeft is null || !nextLeft.HasValue) return null;
            // Negating makes prevUnit point back along the incoming edge, away from the vertex.
            prevUnit = -prevLeft.Value;
            if (this.NextEdge is null)
            {
                // With no next edge, the incoming tangent stands in for the missing side, so
                // prevUnit and nextUnit end up exactly opposite.
                nextUnit = prevLeft.Value;
            }
        }

        if (this.NextEdge is not null)
        {
            nextRight = TangentAt(this.NextEdge, false, out prevRight);
            if (nextRight is null || !prevRight.HasValue) return null;

            nextUnit = nextRight.Value;
            if (this.PrevEdge is null)
            {
                // The mirror case: with no previous edge, the outgoing tangent is negated to fill
                // prevUnit.
                prevUnit = -nextRight.Value;
            }
        }

        Vector2d? normal = null;
        if (nextLeft is not null)
        {
            if (prevRight is not null)
            {
                if (prevUnit is not null && nextUnit is not null)
                {
                    // Example: incoming tangent (1,0) gives prevUnit (-1,0); outgoing tangent
                    // (0,1) gives nextUnit (0,1); t is (1,1), and its perpendicular is scaled to
                    // length 1.
                    t = nextUnit - prevUnit;
                    normal = t.Value.Normal().Normalize();
                }
            }
            else if (prevRight is null)
            {
                // Only the previous edge exists: its normal output is returned as given, without
                // normalizing here.
                normal = nextLeft;
            }
        }
        else if (nextLeft is null)
        {
            if (prevRight is not null)
            {
                // Only the next edge exists: its normal output is returned as given.
                normal = prevRight;
            }
        }
        return normal;
    }

    /// <summary>
    /// Transform, Translate and both Scale overloads change only the position; the grading rules
    /// are left as they are.
    /// </summary>
    public virtual void Transform(Matrix3x2d m)
        => this.Position = this.Position.Transform(m);

    public virtual void Translate(Vector2d v)
        => this.Position = this.Position + v;

    public virtual void Rotate(Vector2d v, double r)
    {
        double toR = r;
        // Inside the lambda r names each rule, so the angle is captured in toR first. Rule offsets
        // are rotated about their own origin, and the position about v.
        this.GRules.ForEach(r => { r.X = r.X.Rotate(toR); r.Y = r.Y.Rotate(toR); });
        this.Position = ((this.Position - v).Rotate(r) + v);
    }

    public virtual void Mirror(Vector2d v0, Vector2d v1)
    {
        Vector2d p = this.Position, v0r, v1r;
        CVertex v = this;
        v0r = v0;
        v1r = v1;
        // Each rule offset is made a point by adding p, mirrored across the line through v0 and
        // v1, and turned back into an offset by subtracting v.Position; the rules are updated
        // before the position is reassigned.
        this.GRules.ForEach(r => { r.X = (r.X + p).Mirror(v0r, v1r) - v.Position; r.Y = (r.Y + p).Mirror(v0r, v1r) - v.Position; });
        this.Position = this.Position.Mirror(v0r, v1r);
    }

    public virtual void Scale(double scale)
        => this.Position = this.Position * scale;

    public virtual void Scale(Vector2d scale)
        => this.Position = this.Position * scale;

    /// <summary>
    /// Copies exactly the four values that AddSeam and DeleteSeam set; a null origin changes
    /// nothing.
    /// </summary>
    public void CopySeam(CVertex? origin)
    {
        if (origin is null) return;
        this.PrevDistance = origin.PrevDistance;
        this.CornerType = origin.CornerType;
        this.NextDistance = origin.NextDistance;
        this.CornerReference = origin.CornerReference;
    }

    /// <summary>
    /// Both sides get the same distance and the corner becomes Round, which makes IsSeam true.
    /// </summary>
    public void AddSeam(double distance)
    {
        this.PrevDistance = distance;
        this.NextDistance = distance;
        this.CornerReference = true;
        this.CornerType = CCornerType.Round;
    }

    /// <summary>
    /// Split makes IsSeam false, and -1 for both distances is the value this class writes when no
    /// seam is present.
    /// </summary>
    public void DeleteSeam()
    {
        this.PrevDistance = -1;
        this.NextDistance = -1;
        this.CornerReference = true;
        this.CornerType = CCornerType.Split;
    }

    public void CopyLandmark(CVertex? origin)
    {
        if (origin is null) return;
        this.Landmark = origin.Landmark;
    }

    public void DeleteLandmark()
    {
        this.Landmark = null;
    }

    private Vector2d position;

    /// <summary>
    /// Asks the edge for its position data with 0 as the first argument and the end flag inverted
    /// from atEnd, returns the tangent, hands back the normal through the out parameter and
    /// discards the remaining output.
    /// </summary>
    private static Vector2d? TangentAt(CEdge edge, bool atEnd, out Vector2d? normal)
    {
        edge.GetPosition(0, out Vector2d? tangent, out normal, out _, !atEnd);
        return tangent;
    }

    /// <summary>
    /// True where the outline changes direction at this vertex; <paramref name="angle"/> is the turn in degrees.
    /// </summary>
    public bool IsCornerTurn(out double angle)
    {
        // Angle reports 0 for every early false return; only the final comparison can return false
        // with a real angle.
        angle = 0;
        if (this.PrevEdge is null || this.NextEdge is null) return false;
        Vector2d? incoming = TangentAt(this.PrevEdge, true, out _);
        Vector2d? outgoing = TangentAt(this.NextEdge, false, out _);
        if (incoming is null || outgoing is null) return false;
        // The angle from the incoming to the outgoing tangent is converted to degrees, and its
        // absolute value is compared, so turns either way count alike.
        angle = incoming.Value.Angle(outgoing.Value).ToDegree();
        return System.Math.Abs(angle) > IndexConstants.DoubleConstant(73);
    }

    [Browsable(false)] public int VertexType { get; set; }
    [Browsable(false)] public double SeamDistance { get; set; }
    [Browsable(false)] public CCornerType SeamCornerType { get; set; }
    [Browsable(false)] public string? DataDistancePattern { get; set; }
    [Browsable(false)] public object? VertexMenu { get; set; }
    [Browsable(false)] public object? NotchMenu { get; set; }
    [Browsable(false)] public object? VertexMenuAdders { get; set; }
    [Browsable(false)] public object? NotchMenuAdders { get; set; }
    [Browsable(false)] public object? VertexDeleters { get; set; }
    [Browsable(false)] public object? NotchDeleters { get; set; }
    [Browsable(false)] public int OriginIndex { get; set; }
    [Browsable(false)] public CCornerType OriginCornerType { get; set; }
    [Browsable(false)] public double ArcOffset { get; set; }
    [Browsable(false)] public bool IsDefined { get; set; }

    /// <summary>
    /// Writing Point goes through the Position setter, so it invalidates the edges like Position
    /// does.
    /// </summary>
    [Browsable(false)] public Vector2d Point { get => this.Position; set => this.Position = value; }

    public static CVertex Create(Vector2d p) => new CVertex(p);

    /// <summary>
    /// Set on the pieces of a divided segment: the end of the original that a piece ends on
    /// (<see cref="Origin"/>, <see cref="Result"/>) and the joints made by the division.
    /// </summary>
    [Browsable(false)] public CVertex? Origin { get; set; }
    [Browsable(false)] public CVertex? Result { get; set; }
    [Browsable(false)] public bool IsDivided { get; set; }

    /// <summary>
    /// Marks a vertex that stands at the centre of an arc rather than on the outline.
    /// </summary>
    [Browsable(false)] public bool IsCenter { get; set; }

    /// <summary>
    /// IsNear decides the match with the given tolerance, 0.0001 unless another value is passed.
    /// </summary>
    public bool IsEqual2d(CVertex vertex, double tolerance = 0.0001) => this.Position.IsNear(vertex.Position, tolerance);

    /// <summary>
    /// On a path cut out of a section: whether the vertex is joined to a vertex of the section, and which.
    /// </summary>
    [Browsable(false)] public bool IsConnected { get; set; }
    [Browsable(false)] public CVertex? ConnectedVertex { get; set; }

    public CPath? TakePath() => this.Path;

    public List<CSection> TakeSection() => this.Sections;

    /// <summary>
    /// The edge leaving the vertex, or with <paramref name="isPrev"/> the edge arriving at it.
    /// </summary>
    public CEdge? TakeEdge(bool isPrev = false) => isPrev ? this.PrevEdge : this.NextEdge;

    /// <summary>
    /// Null edges are filtered out by OfType, so the sequence holds zero, one or two edges, with
    /// the previous one first.
    /// </summary>
    public IEnumerable<CEdge> TakeEdges() => new[] { this.PrevEdge, this.NextEdge }.OfType<CEdge>();

    //==================================================================
    // 他の呼び名
    //==================================================================

    [Browsable(false)] public CEdge? StartSegment => this.NextEdge;
    [Browsable(false)] public CEdge? EndSegment => this.PrevEdge;
    [Browsable(false)] public CEdge? Edge => this.PrevEdge;
    [Browsable(false)] public CEdge? Edge2 => this.NextEdge;
    [Browsable(false)] public CEdge? FrontEdge => this.NextEdge;
    [Browsable(false)] public CEdge? BackEdge => this.PrevEdge;
    [Browsable(false)] public CEdge? InEdge => this.PrevEdge;
    [Browsable(false)] public CEdge? OutEdge => this.NextEdge;
    /// <summary>
    /// The two settable aliases route into the internal edge setters, so they invalidate exactly
    /// like PrevEdge and NextEdge.
    /// </summary>
    [Browsable(false)] public CEdge? StartEdge { get => this.NextEdge; set => this.NextEdge = value; }
    [Browsable(false)] public CEdge? EndEdge { get => this.PrevEdge; set => this.PrevEdge = value; }
    /// <summary>
    /// Prefers the next segment, the opposite of Path, which prefers the previous one.
    /// </summary>
    [Browsable(false)] public CSegment? Segment => this.NextSegment ?? this.PrevSegment;
    [Browsable(false)] public CSegment? PreviousSegment => this.PrevSegment;
    [Browsable(false)] public Vector2d CurrentPosition => this.Position;
    /// <summary>
    /// Whether the vertex stands at a corner of the outline; it follows the turn there unless it is set.
    /// </summary>
    private bool? isCorner;
    /// <summary>
    /// The setter takes a plain bool, so once any value is written the stored value stays and
    /// IsCorner no longer follows IsTurn.
    /// </summary>
    [Browsable(false)] public bool IsCorner { get => this.isCorner ?? this.IsTurn; set => this.isCorner = value; }

    public Vector2d ToV2d() => this.Position;
    public Vector2d ToP() => this.Position;
    public Vector2d AsSegment2d() => this.Position;
    public Vector2d ZenretiaVector2d() => this.Position;
    public Vector2d Format() => this.Position;
    public CVertex GetCloneDX(bool isPicking) => this.Clone(isPicking);
    public static CEdge ToVertexEdge(CVertex v0, CVertex? v1) => new CEdge(v0, v1!);

    /// <summary>
    /// A vertex kept only to hold the shape of a path, not shown or edited.
    /// </summary>
    private bool isDummy;
    public bool IsDummy() => this.isDummy;
    public void SetIsDummy(bool value) => this.isDummy = value;

    //==================================================================
    // パスの処理が使う印と値 (the marks and values the path code keeps on a vertex)
    //==================================================================

    [Browsable(false)] public bool IsDirty { get; set; }
    [Browsable(false)] public bool IsFixed { get; set; }
    [Browsable(false)] public bool IsFirst { get; set; }
    [Browsable(false)] public bool IsStart { get => this.IsFirst; set => this.IsFirst = value; }
    [Browsable(false)] public bool IsLinked { get; set; }
    [Browsable(false)] public bool IsSmooth { get; set; }
    [Browsable(false)] public bool IsOutWidth { get; set; }
    [Browsable(false)] public bool IsCross { get; set; }
    [Browsable(false)] public bool Clamp { get; set; }
    [Browsable(false)] public bool SeamInsert { get; set; }
    [Browsable(false)] public bool IsGradingChangeVertex { get; set; }
    [Browsable(false)] public double Radius { get; set; }
    [Browsable(false)] public double Thickness { get; set; }
    /// <summary>The seam width on the side of the previous edge, of the next edge, and at the vertex.</summary>
    [Browsable(false)] public double SeamIn { get; set; }
    [Browsable(false)] public double SeamOut { get; set; }
    [Browsable(false)] public double SeamWidth { get; set; }
    /// <summary>
    /// These two are only other names for SeamIn and SeamOut; writing either changes the same
    /// values.
    /// </summary>
    [Browsable(false)] public double PreviousSeamWidth { get => this.SeamIn; set => this.SeamIn = value; }
    [Browsable(false)] public double NextSeamWidth { get => this.SeamOut; set => this.SeamOut = value; }
    /// <summary>
    /// SeamWidth is not consulted; SeamIn 0 with SeamOut 1.0 already gives true, while negative
    /// values on both sides give false.
    /// </summary>
    [Browsable(false)] public bool HasSeamWidth => this.SeamIn > 0 || this.SeamOut > 0;
    /// <summary>
    /// Copies all three width values together so the vertex and its origin agree on both sides and
    /// at the vertex.
    /// </summary>
    public void CopySeamWidth(CVertex origin) { this.SeamIn = origin.SeamIn; this.SeamOut = origin.SeamOut; this.SeamWidth = origin.SeamWidth; }
    /// <summary>Whether the vertex takes its seam width from the ends of its segment.</summary>
    [Browsable(false)] public bool IsSeamLinked { get; set; }
    [Browsable(false)] public bool IsSeamPoint => this.IsSeam;
    [Browsable(false)] public int SelectionOrder { get; set; }
    [Browsable(false)] public int Column { get; set; }
    [Browsable(false)] public int Row { get; set; }
    [Browsable(false)] public int? EdgeIndex { get; set; }
    [Browsable(false)] public double StartDirAngle { get; set; }
    [Browsable(false)] public double EndDirAngle { get; set; }
    /// <summary>
    /// Starts true; the only way to change it is SetIsCornerIndependentOfSegments.
    /// </summary>
    [Browsable(false)] public bool IsCornerIndependentOfSegments { get; private set; } = true;
    [Browsable(false)] public bool IsInner => this.PrevEdge is not null && this.NextEdge is not null;

    public void SetIsCornerIndependentOfSegments(bool value) => this.IsCornerIndependentOfSegments = value;
    public void SetStartDirAngle(double angle) => this.StartDirAngle = angle;
    public void SetEndDirAngle(double angle) => this.EndDirAngle = angle;
    /// <summary>
    /// The chained assignment sets both angles to 0 in one step.
    /// </summary>
    public void ResetDirAngle() => this.StartDirAngle = this.EndDirAngle = 0;
    public void CopyDirAngle(CVertex origin) { this.StartDirAngle = origin.StartDirAngle; this.EndDirAngle = origin.EndDirAngle; }
    public bool HasPrev() => this.PrevEdge is not null;
    public CEdge? GetLine() => this.PrevEdge;
    public CEdge? GetReverseLine() => this.NextEdge;
    public CEdge ConnectTo(CVertex? other) => CEdge.Create(this, other);
    /// <summary>IsControl follows from the segments; the edges around the vertex are redrawn.</summary>
    public void ChangeControl(bool isControl) => this.InvalidateGeometry();
    public void BackupOperators() => this.InvalidateGeometry();
    public void CopyFrom(CVertex origin) => this.CopyPattern(origin);
    /// <summary>
    /// IsConnected is derived from the argument, so linking to null also clears the connected flag.
    /// </summary>
    public void LinkTo(CVertex? vertex) { this.ConnectedVertex = vertex; this.IsConnected = vertex is not null; }
}
