/*
 * Models one segment of a path as an ordered chain of edges, held in an EdgeCollection that the
 * segment creates and owns. Derived geometry (bounds, extent bounds, total length and the Skia
 * drawing path) is computed on first read and cached in nullable fields. InvalidateGeometry clears
 * those caches at once and marks the owning CPath as pending. UpdateGeometry only flags the
 * segment stale and rechecks the mirror flag, so the caches are cleared by EnsureGeometry on the
 * next read of Bounds, ExtentBounds or SKPath. Many members are alternate names that forward to
 * the core properties or to helpers such as Divide, GetPosition and GetNearest.
 */
using System.Linq;
using Zenretia.Common;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CSegment : CObject, IDirectionObject, ISegmentSelect, ITransform
{
    /// <summary>
    /// Every other constructor chains here, so the edge collection exists and is tied to this
    /// segment before any edge is added.
    /// </summary>
    public CSegment()
    {
        this.edges = new EdgeCollection(this);
    }
    public CSegment(CEdge e0)
        : this()
    {
        this.edges.Add(e0);
    }
    public CSegment(System.Collections.Generic.IEnumerable<CEdge> edges)
        : this()
    {
        this.edges.AddRange(edges);
    }
    /// <summary>
    /// Builds an open chain from consecutive vertex pairs, so neighbouring edges share one vertex
    /// object: vertices A, B, C give edges A-B and B-C.
    /// </summary>
    public CSegment(System.Collections.Generic.IEnumerable<CVertex> vertices)
        : this()
    {
        System.Collections.Generic.List<CVertex> list = System.Linq.Enumerable.ToList(vertices);
        // A lone vertex still becomes one edge, with a null end vertex, so the segment is not
        // empty.
        if (list.Count == 1)
        {
            CEdge edge = new CEdge(list[0], null);
            this.edges.Add(edge);
        }
        else
        {
            // n vertices give n - 1 edges; the loop carries the previous vertex forward as the
            // start of the next edge.
            CEdge[] array = new CEdge[list.Count - 1];
            CVertex cVertex = list[0];
            for (int i = 1; i < list.Count; i++)
            {
                CVertex cVertex2 = list[i];
                array[i - 1] = new CEdge(cVertex, cVertex2);
                cVertex = cVertex2;
            }
            this.edges.AddRange(array);
        }
    }
    /// <summary>
    /// The owning path; the Path setter notifies it whenever the segment moves between paths.
    /// </summary>
    private CPath? path;
    /// <summary>
    /// Backing field for IsMirror; the setter only lets it become true on a line segment.
    /// </summary>
    private bool mirror;
    private readonly EdgeCollection edges;
    /// <summary>
    /// Cached drawing path; null means it must be rebuilt by BuildSkPath on the next read of
    /// SKPath.
    /// </summary>
    private SkiaSharp.SKPath? skPathCache;
    /// <summary>
    /// A single shared empty path, returned for every segment that has nothing to draw, so callers
    /// must not change it.
    /// </summary>
    public static readonly SkiaSharp.SKPath EmptySKPath;
    static CSegment()
    {
        using SkiaSharp.SKPathBuilder builder = new SkiaSharp.SKPathBuilder();
        EmptySKPath = builder.Detach();
    }
    /// <summary>
    /// A null cache field means "not computed yet"; the getters fill it with ??= on first read.
    /// </summary>
    private Zenretia.Geometrics.BoundsD? cachedBounds;
    private Zenretia.Geometrics.BoundsD? cachedExtentBounds;
    private double? cachedLength;
    /// <summary>
    /// Set by UpdateGeometry and cleared by EnsureGeometry once the caches have been dropped.
    /// </summary>
    private bool geometryStale;
    // true while EnsureGeometry is running
    private bool geometryUpdating;

    /// <summary>
    /// セグメント境界。
    /// </summary>
    [System.ComponentModel.Category("Geometry")]
    [System.ComponentModel.DataAnnotations.Display(Order = 0)]
    public Zenretia.Geometrics.BoundsD Bounds
    {
        get
        {
            // Runs any pending update first, so a stale cached value is cleared before ??= could
            // return it.
            this.EnsureGeometry();
            Zenretia.Geometrics.BoundsD value = this.cachedBounds ??= this.ComputeBounds();
            return value;
        }
    }

    private Zenretia.Geometrics.BoundsD ComputeBounds()
    {
        Zenretia.Geometrics.BoundsD bounds = Zenretia.Geometrics.BoundsD.Empty;
        // Starts from BoundsD.Empty and unions each edge's bounds in turn, so a segment with no
        // edges yields BoundsD.Empty.
        System.Linq.LinqExtensions.ForEach(this.Edges, (CEdge e) => { bounds = Zenretia.Geometrics.BoundsD.Union(e.Bounds, bounds); });
        return bounds;
    }

    internal Zenretia.Geometrics.BoundsD ExtentBounds
    {
        get
        {
            this.EnsureGeometry();
            Zenretia.Geometrics.BoundsD value = this.cachedExtentBounds ??= this.ComputeExtentBounds();
            return value;
        }
    }

    private Zenretia.Geometrics.BoundsD ComputeExtentBounds()
    {
        Zenretia.Geometrics.BoundsD bounds = Zenretia.Geometrics.BoundsD.Empty;
        // Same fold as ComputeBounds, but over each edge's NativeBounds instead of its Bounds.
        this.Edges.ForEach(e => { bounds = Zenretia.Geometrics.BoundsD.Union(e.NativeBounds, bounds); });
        return bounds;
    }

    /// <summary>
    /// セグメント長。エッジ長の合計。
    /// </summary>
    [System.ComponentModel.Category("Geometry")]
    [System.ComponentModel.DataAnnotations.Display(Order = 1)]
    public double Length
    {
        get
        {
            // Unlike Bounds and SKPath, this getter does not call EnsureGeometry; the cached sum
            // is dropped only by InvalidateGeometry, by EnsureGeometry run from another getter, or
            // replaced by CopyGeometryFrom.
            double value = this.cachedLength ??= this.ComputeLength();
            return value;
        }
    }

    private double ComputeLength()
    {
        // Sum of the edge lengths; 0 for a segment with no edges.
        return this.Edges.Select(e => e.Length).Sum();
    }

    public override string ToString()
    {
        // ChainIndex is -1 for a segment that belongs to no path.
        string line = $"{this.ChainIndex} {this.SegmentType} {this.FirstVertex} {this.LastVertex}";
        return line;
    }

    [System.ComponentModel.Category("Attribute")]
    [System.ComponentModel.DataAnnotations.Display(Order = 11)]
    public CPath? Path
    {
        get
        {
            return this.path;
        }

        set
        {
            // Both the old and the new path are marked pending, since each one's shape changes
            // when the segment moves.
            if (this.path != value)
            {
                this.path?.MarkGeometryPending();
                this.path = value;
                this.path?.MarkGeometryPending();
            }
        }
    }

    [System.ComponentModel.Category("Attribute")]
    [System.ComponentModel.DataAnnotations.Display(Name = "Segment Type", Order = 12)]
    public CSegmentType SegmentType
    {
        get
        {
            // A segment with no edges is neither point nor line, so it reports Curve here even
            // though IsCurve is false for it.
            return this.IsPoint ? CSegmentType.Point : this.IsLine ? CSegmentType.Line : CSegmentType.Curve;
        }
    }

    [System.ComponentModel.Browsable(false)]
    public bool IsPoint
    {
        get
        {
            // A point or line segment has exactly one edge; with two or more edges the segment
            // counts as a curve.
            return this.Edges.Count == 1 && this.Edges[0].IsPoint;
        }
    }
    [System.ComponentModel.Browsable(false)]
    public bool IsLine
    {
        get
        {
            return this.Edges.Count == 1 && this.Edges[0].IsLine;
        }
    }
    [System.ComponentModel.Browsable(false)]
    public bool IsCurve
    {
        get
        {
            return this.Edges.Count > 0 && !this.IsPoint && !this.IsLine;
        }
    }
    [System.ComponentModel.Category("Attribute")]
    [System.ComponentModel.DataAnnotations.Display(Name = "Closed", Order = 13)]
    public bool IsClosed
    {
        get
        {
            // Compares the end vertices with ==, not their positions; IsVirtualClosed is the
            // positional test.
            return this.FirstVertex == this.LastVertex;
        }
    }

    [System.ComponentModel.Category("Attribute")]
    [System.ComponentModel.DataAnnotations.Display(Name = "First Edge", Order = 14)]
    public CEdge? FirstEdge
    {
        get
        {
            return this.Edges.Count == 0 ? null : this.Edges[0];
        }
    }

    [System.ComponentModel.Category("Attribute")]
    [System.ComponentModel.DataAnnotations.Display(Name = "Last Edge", Order = 15)]
    public CEdge? LastEdge
    {
        get
        {
            return this.Edges.Count == 0 ? null : this.Edges[this.Edges.Count - 1];
        }
    }

    [System.ComponentModel.Category("Attribute")]
    [System.ComponentModel.DataAnnotations.Display(Name = "First Vertex", Order = 16)]
    public CVertex? FirstVertex
    {
        get
        {
            return this.Edges.Count == 0 ? null : this.Edges[0].StartVertex;
        }
    }

    [System.ComponentModel.Category("Attribute")]
    [System.ComponentModel.DataAnnotations.Display(Name = "Last Vertex", Order = 17)]
    public CVertex? LastVertex
    {
        get
        {
            if (this.Edges.Count == 0)
            {
                return null;
            }
            EdgeCollection edges = this.Edges;
            return edges[edges.Count - 1].EndVertex;
        }
    }

    [System.ComponentModel.Category("Attribute")]
    [System.ComponentModel.DataAnnotations.Display(Name = "Start Point", Order = 18)]
    public Zenretia.Numerics.Vector2d? Start
    {
        get
        {
            CEdge? firstEdge = this.FirstEdge;
            return firstEdge is null ? null : firstEdge.Start;
        }
    }

    [System.ComponentModel.Category("Attribute")]
    [System.ComponentModel.DataAnnotations.Display(Name = "End Point", Order = 19)]
    public Zenretia.Numerics.Vector2d? End
    {
        get
        {
            CEdge? lastEdge = this.LastEdge;
            return lastEdge is null ? null : lastEdge.End;
        }
    }

    [System.ComponentModel.Category("Attribute")]
    [System.ComponentModel.DataAnnotations.Display(Order = 20)]
    public Zenretia.Numerics.Vector2d? Mid
    {
        get
        {
            // The point halfway along the total length, measured from the start.
            return this.GetPointAtLength(this.Length * 0.5, true);
        }
    }

    /// <summary>
    /// ミラーフラグ。直線セグメントのみ true にできる。
    /// </summary>
    [System.ComponentModel.Category("Attribute")]
    [System.ComponentModel.DataAnnotations.Display(Name = "IsMirror", Order = 31)]
    [System.ComponentModel.DataAnnotations.Editable(false)]
    public bool IsMirror
    {
        get
        {
            return this.mirror;
        }
        set
        {
            // Clearing the flag is always accepted, but setting it is ignored unless the segment
            // is a single line edge.
            if (!value || this.IsLine)
            {
                if (this.mirror != value)
                {
                    this.mirror = value;
                    CPath? owner = this.Path;
                    if (owner is not null)
                    {
                        // Only a real change bumps the owner's geometry revision.
                        owner.IncrementGeometryRevision();
                    }
                }
            }
        }
    }

    [System.ComponentModel.Browsable(false)]
    public EdgeCollection Edges
    {
        get
        {
            return this.edges;
        }
    }

    /// <summary>
    /// 描画用の SKPath。
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public SkiaSharp.SKPath SKPath
    {
        get
        {
            this.EnsureGeometry();
            // EnsureGeometry may have just cleared skPathCache, so the path is rebuilt from the
            // current edges.
            SkiaSharp.SKPath value = this.skPathCache ??= this.BuildSkPath();
            return value;
        }
    }

    private SkiaSharp.SKPath BuildSkPath()
    {
        // No edges, no start vertex, or a single point edge: nothing to draw, so the shared empty
        // path is returned.
        if (this.Edges.Count == 0)
        {
            return CSegment.EmptySKPath;
        }
        CVertex? startVertex = this.Edges[0].StartVertex;
        if (startVertex is null)
        {
            return CSegment.EmptySKPath;
        }
        if (this.IsPoint)
        {
            return CSegment.EmptySKPath;
        }
        using SkiaSharp.SKPathBuilder builder = new SkiaSharp.SKPathBuilder();
        // On a grain layer the segment is drawn as a straight line from first to last vertex, with
        // one extra stroke as an arrow head, regardless of the edges between.
        if (this.Path is not null && this.Path.Layer.Type == CLayerType.Grain)
        {
            EdgeCollection edges = this.Edges;
            CVertex? endVertex = edges[edges.Count - 1].EndVertex;
            if (endVertex is null)
            {
                return CSegment.EmptySKPath;
            }
            builder.MoveTo(startVertex.Position.ToSKPoint());
            builder.LineTo(endVertex.Position.ToSKPoint());
            // Head length scales with segment length; the head direction is the segment angle plus
            // a fixed offset in degrees, converted to radians for Cos and Sin.
            double headLength = this.Length * IndexConstants.DoubleConstant(28);
            double headAngle = (this.Angle + IndexConstants.DoubleConstant(29)) * System.Math.PI / 180.0;
            Zenretia.Numerics.Vector2d headPoint = endVertex.Position + new Zenretia.Numerics.Vector2d(headLength * System.Math.Cos(headAngle), headLength * System.Math.Sin(headAngle));
            builder.LineTo(headPoint.ToSKPoint());
            return builder.Detach();
        }
        builder.MoveTo(startVertex.Position.ToSKPoint());
        // Counts the MoveTo plus each edge actually drawn; it stays at 1 when every edge was
        // skipped.
        int count = 1;
        foreach (CEdge edge in this.Edges)
        {
            // Point edges add no stroke and are passed over.
            if (edge.IsPoint)
            {
                continue;
            }
            Zenretia.Numerics.Vector2d vector2d = edge.StartVertex!.Position;
            Zenretia.Numerics.Vector2d vector2d2 = edge.EndVertex!.Position;
            if (edge.IsLine)
            {
                // Line edges shorter than the same tolerance as LengthTolerance are dropped, so
                // near zero-length lines do not add degenerate strokes.
                if (vector2d.IsNear(vector2d2, IndexConstants.DoubleConstant(9)))
                {
                    continue;
                }

                builder.LineTo(vector2d2.ToSKPoint());
            }
            else
            {
                // A non-line edge is drawn as one cubic Bézier from its two control points to its
                // end.
                Zenretia.Numerics.Vector2d control1 = edge.ControlPoint1.Value;
                Zenretia.Numerics.Vector2d control2 = edge.ControlPoint2.Value;
                builder.CubicTo(control1.ToSKPoint(), control2.ToSKPoint(), vector2d2.ToSKPoint());
            }
            count++;
        }
        // Nothing was drawn after the MoveTo, so the empty path is returned instead of a lone
        // move.
        if (count < 2)
        {
            return CSegment.EmptySKPath;
        }
        // Closing joins the last point back to the start vertex.
        if (this.IsClosed)
        {
            builder.Close();
        }
        return builder.Detach();
    }

    /// <summary>
    /// ジオメトリキャッシュを無効化する。
    /// </summary>
    protected internal void InvalidateGeometry()
    {
        // Clears every cache now, unlike UpdateGeometry, which defers that to EnsureGeometry.
        this.cachedBounds = null;
        this.cachedExtentBounds = null;
        this.cachedLength = null;
        this.skPathCache = null;
        CPath? owner = this.Path;
        if (owner is not null)
        {
            // The owning path is told so its own derived geometry is recomputed too.
            owner.MarkGeometryPending();
        }
    }

    public void UpdateGeometry()
    {
        // Only marks the segment stale; the caches stay until EnsureGeometry runs.
        this.geometryStale = true;
        // The mirror flag is kept only on a line segment whose both end vertices exist and are
        // notches; otherwise it is cleared through the setter, which bumps the owner's revision.
        if (this.IsMirror)
        {
            if (this.IsLine)
            {
                CVertex? startVertex = this.Edges[0].StartVertex;
                EdgeCollection edges = this.Edges;
                CVertex? endVertex = edges[edges.Count - 1].EndVertex;
                if (startVertex is null || endVertex is null)
                {
                    this.IsMirror = false;
                }
                else if (!startVertex.IsNotch || !endVertex.IsNotch)
                {
                    this.IsMirror = false;
                }
            }
            else
            {
                this.IsMirror = false;
            }
        }
    }

    public void EnsureGeometry()
    {
        // Returns at once when nothing is pending, and also when called again while an update is
        // running, so reads of Bounds or SKPath from inside ComputeGeometry do not recurse.
        if (!this.geometryStale || this.geometryUpdating)
        {
            return;
        }
        this.geometryUpdating = true;
        try
        {
            this.ComputeGeometry();
            // Cleared only after ComputeGeometry succeeds; if it throws, the segment stays stale
            // and the next read tries again.
            this.geometryStale = false;
        }
        finally
        {
            // Reset in finally so an exception cannot leave later calls locked out.
            this.geometryUpdating = false;
        }
    }

    internal bool IsGeometryReady
    {
        get
        {
            // True when an update is pending and none is running, that is, when the next
            // EnsureGeometry call will do work.
            return this.geometryStale && !this.geometryUpdating;
        }
    }

    /// <summary>
    /// 入力 Segment のジオメトリを自身にコピーする。
    /// </summary>
    internal void CopyGeometryFrom(CSegment CSegment)
    {
        // Copies only between segments with the same number of edges; otherwise this segment is
        // left unchanged.
        if (this.Edges.Count != CSegment.Edges.Count)
        {
            return;
        }
        for (int i = 0; i < this.Edges.Count; i++)
        {
            // Edges are paired by index, so both segments must list their edges in the same order.
            this.Edges[i].CopyGeometryFrom(CSegment.Edges[i]);
        }
        // The source's bounds and length caches are taken as they are, possibly null; the
        // drawing-path cache is left as it was.
        this.cachedBounds = CSegment.cachedBounds;
        this.cachedExtentBounds = CSegment.cachedExtentBounds;
        this.cachedLength = CSegment.cachedLength;
    }

    //==================================================================
    // 他の呼び名
    //==================================================================

    [System.ComponentModel.Browsable(false)] public EdgeCollection EdgeCollection => this.edges;
    [System.ComponentModel.Browsable(false)] public bool IsEmpty => this.Edges.Count == 0;
    [System.ComponentModel.Browsable(false)] public CVertex? VertexFirst => this.FirstVertex;
    [System.ComponentModel.Browsable(false)] public CVertex? VertexLast => this.LastVertex;
    [System.ComponentModel.Browsable(false)] public CVertex? StartVertex => this.FirstVertex;
    [System.ComponentModel.Browsable(false)] public CVertex? EndVertex => this.LastVertex;
    [System.ComponentModel.Browsable(false)] public Zenretia.Numerics.Vector2d? StartPoint => this.Start;
    [System.ComponentModel.Browsable(false)] public Zenretia.Numerics.Vector2d? EndPoint => this.End;
    [System.ComponentModel.Browsable(false)] public CEdge? StartEdge => this.FirstEdge;
    [System.ComponentModel.Browsable(false)] public CEdge? EndEdge => this.LastEdge;
    [System.ComponentModel.Browsable(false)] public CEntity? Entity => this.Path;
    [System.ComponentModel.Browsable(false)] public Zenretia.Geometrics.BoundsD SegmentBounds => this.Bounds;
    [System.ComponentModel.Browsable(false)] public double SegmentLength => this.Length;
    [System.ComponentModel.Browsable(false)] public double Angle => this.GetAngle();
    [System.ComponentModel.Browsable(false)] public int VertexCount => this.Vertices.Count();
    /// <summary>
    /// -1 when the segment has no owning path.
    /// </summary>
    [System.ComponentModel.Browsable(false)] public int ChainIndex => this.Path?.Segments.IndexOf(this) ?? -1;
    [System.ComponentModel.Browsable(false)] public List<CSection> Sections => this.GetSections();

    /// <summary>
    /// Distance within which two positions on the segment are taken as one.
    /// </summary>
    [System.ComponentModel.Browsable(false)] public double LengthTolerance => IndexConstants.DoubleConstant(9);

    [System.ComponentModel.Browsable(false)] public bool ExistPattern { get; set; }
    [System.ComponentModel.Browsable(false)] public bool CanSelect { get; set; } = true;
    [System.ComponentModel.Browsable(false)] public bool CanTransform { get; set; } = true;
    [System.ComponentModel.Browsable(false)] public bool EnableDynamicDuplicate { get; set; }
    [System.ComponentModel.Browsable(false)] public SkiaSharp.SKColor? HighlightFillBrush { get; set; }
    [System.ComponentModel.Browsable(false)] public SkiaSharp.SKColor? SelectedOutlineBrush { get; set; }
    [System.ComponentModel.Browsable(false)] public SkiaSharp.SKColor? SelectedFillBrush { get; set; }
    [System.ComponentModel.Browsable(false)] public object? ctLineSegment { get; set; }
    [System.ComponentModel.Browsable(false)] public object? segmentKnob { get; set; }
    [System.ComponentModel.Browsable(false)] public Zenretia.Numerics.Matrix3x2d TransformProperty { get; set; } = Zenretia.Numerics.Matrix3x2d.Identity;

    /// <summary>
    /// The segment a divided piece came from, and the pieces a divided segment was replaced by.
    /// </summary>
    [System.ComponentModel.Browsable(false)] public CSegment? Neighbor { get; private set; }
    /// <summary>
    /// Filled only by ReplaceNeighbors; Neighbor is set separately by SetNeighbor.
    /// </summary>
    [System.ComponentModel.Browsable(false)] public List<CSegment> Neighbors { get; } = [];

    public void SetNeighbor(CSegment segment, bool isNext) => this.Neighbor = segment;

    public void ReplaceNeighbors(List<CSegment> segments)
    {
        // Replaces the whole list rather than merging, so earlier entries are dropped.
        this.Neighbors.Clear();
        this.Neighbors.AddRange(segments);
    }

    public void ValidateGeometry() => this.EnsureGeometry();

    /// <summary>
    /// Only drops the caches; each value is recomputed lazily by its getter on the next read.
    /// </summary>
    private void ComputeGeometry()
    {
        this.cachedBounds = null;
        this.cachedExtentBounds = null;
        this.cachedLength = null;
        this.skPathCache = null;
    }

    /// <summary>
    /// Recomputes the geometry after the edges of a closed segment were joined again.
    /// </summary>
    public void UpdateOffset() => this.UpdateGeometry();

    public void Update() => this.UpdateGeometry();

    public static void Update(CSegment segment) => segment.UpdateGeometry();

    public CPath? TakePath() => this.Path;
    public CVertex? GetStartVertex() => this.FirstVertex;
    public CVertex? GetEndVertex() => this.LastVertex;
    public Zenretia.Numerics.Vector2d? GetStartNode() => this.Start;
    public Zenretia.Numerics.Vector2d? GetEndNode() => this.End;
    public IEnumerable<CVertex> GetVertices() => this.Vertices;
    public IEnumerable<CVertex> TakeVertex() => this.Vertices;
    public bool IsStraight() => this.IsLine;
    /// <summary>
    /// False for an empty segment and for one whose edges sum to zero length.
    /// </summary>
    public bool IsValid() => !this.IsEmpty && this.Length > 0;
    public bool IsOnPosition(Zenretia.Numerics.Vector2d position) => this.GetNearest(position);
    /// <summary>
    /// True when any vertex lies near the position, using IsNear's default tolerance.
    /// </summary>
    public bool HasOneVertexAt(Zenretia.Numerics.Vector2d position) => this.Vertices.Any(v => v.Position.IsNear(position));
    public Zenretia.Numerics.Vector2d? GetPointAtLength(double length, bool isStart = true) => this.GetPosition(length, isStart);
    public List<CSegment> DivideSegment(List<Zenretia.Numerics.Vector2d> positions) => this.Divide(positions);
    public IEnumerable<Zenretia.Numerics.Vector2d> GetCornerPoints() => this.Vertices.Select(v => v.Position);
    public static CSegment FromPoints(List<Zenretia.Numerics.Vector2d> points, bool isClosed = true) => Create(points, isClosed);
    public static CSegment FromEdge(CEdge edge) => new CSegment(edge);

    /// <summary>
    /// An open segment that is more than a point: one that can be divided against another.
    /// </summary>
    [System.ComponentModel.Browsable(false)] public bool IsCurve0Simple => !this.IsPoint && !this.IsClosed;

    /// <summary>
    /// Joins each edge to the end of the one before it where the two ends lie on one point.
    /// </summary>
    public void ReorderEdges()
    {
        // Walks forward from the second edge, so each edge is compared with its predecessor after
        // that predecessor was already fixed.
        for (int i = 1; i < this.Edges.Count; i++)
        {
            CEdge edge = this.Edges[i], prev = this.Edges[i - 1];
            // Links only edges that are not yet joined by the same vertex object but whose ends
            // are near each other; the edge then takes its predecessor's vertex instead of its
            // own.
            if (!ReferenceEquals(edge.PrevVertex, prev.NextVertex) && edge.Start is { } s && prev.End is { } e && s.IsNear(e))
            {
                edge.PrevVertex = prev.NextVertex;
            }
        }
    }

    /// <summary>
    /// Turns the vertices lying on the given notches into copies of them.
    /// </summary>
    public void SetNotches(List<CNotch> notches, bool isNear)
    {
        // isNear picks LengthTolerance; otherwise a separate, fixed tolerance is used.
        double tolerance = isNear ? this.LengthTolerance : IndexConstants.DoubleConstant(25);
        foreach (CNotch notch in notches)
        {
            // For each notch only the first non-notch vertex within tolerance is converted; when
            // none matches, nothing happens.
            this.Vertices.FirstOrDefault(v => v is not CNotch && v.Position.IsNear(notch.Position, tolerance))?.ToNotch(notch);
        }
    }

    /// <summary>
    /// True when the ends of the segment meet, whether or not they share one vertex.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool IsVirtualClosed => this.Start is { } s && this.End is { } e && s.IsNear(e, this.LengthTolerance);

    /// <summary>
    /// The part of the segment before (<paramref name="isStart"/> false) or after the position;
    /// the whole segment when the position does not divide it.
    /// </summary>
    public CSegment GetRemovedPosition(Zenretia.Numerics.Vector2d position, bool isStart)
    {
        List<CSegment> pieces = this.Divide(position);
        // With fewer than two pieces the position did not cut the segment and the segment itself
        // is returned; isStart true gives the last piece, false the first.
        return pieces.Count < 2 ? this : isStart ? pieces[^1] : pieces[0];
    }

    /// <summary>
    /// Cuts the segment at <paramref name="position"/> and keeps the piece that passes through
    /// <paramref name="keep"/>.
    /// </summary>
    public CSegment? Trim(Zenretia.Numerics.Vector2d position, Zenretia.Numerics.Vector2d keep)
        => this.Divide(position).FirstOrDefault(s => s.GetNearest(keep, this.LengthTolerance));

    IEnumerable<CVertex> IDirectionObject.Vertices() => this.Vertices;

    /// <summary>
    /// The section of the path that holds the segment.
    /// </summary>
    public CSection? TakeSection() => this.Path?.Sections.FirstOrDefault(s => s.GetSegments().Contains(this));

    [System.ComponentModel.Browsable(false)] public EdgeCollection EdgeGroups => this.edges;

    public bool IsDummy() => this.IsPoint;

    /// <summary>
    /// True when at least one edge is a curve.
    /// </summary>
    public bool IsSpline() => this.Edges.Any(e => e.IsCurve);

    /// <summary>
    /// A closed chain with at least one curved edge counts as an ellipse here.
    /// </summary>
    public bool IsEllipse() => this.IsClosed && this.IsSpline();

    [System.ComponentModel.Browsable(false)] public bool IsSmooth { get; set; }
    [System.ComponentModel.Browsable(false)] public bool IsExcluded { get; set; }
    [System.ComponentModel.Browsable(false)] public bool IsFirstLine { get; set; }
    public void FitCurves() => this.RebuildEdges();
}
