using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using System.Text;
using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// Represents a Geometric path, which can be closed, open, or zero-length.
/// This serves as the point namesake for <c>CPoint</c>s, <c>CLine</c>s, and <c>CPolyline</c>s.
/// </summary>
public partial class CPath : CCurve, IDirectionObject
{
    #region Public Geometric Properties
    /// <summary>
    /// Indicates what type of CPath this is, e.g. CPoint, CLine, CPolyline, or just CPath.
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Path Type", Order = 11)]
    public CPathType PathType =>
        IsPoint ? CPathType.Point
        : IsLine ? CPathType.Line
        : IsCurve ? CPathType.Curve
        : IsPolyline ? CPathType.Polyline
        : CPathType.Path;

    /// <summary>
    /// If true, this CPath formally qualifies as a CPoint, having one segment, which is just a point.
    /// </summary>
    [Browsable(false)]
    public bool IsPoint =>
        Segments.Count == 1
        && Segments[0].Edges.Count == 1
        && Segments[0].Edges[0].IsPoint;

    /// <summary>
    /// If true, this CPath formally qualifies as a CLine, having one segment, which is a line or arc.
    /// </summary>
    [Browsable(false)]
    public bool IsLine =>
        Segments.Count == 1
        && Segments[0].Edges.Count == 1
        && Segments[0].Edges[0].IsLine;

    /// <summary>
    /// If true, this CPath formally qualifies as a CCurve, having one segment containing two or more edges.
    /// </summary>
    [Browsable(false)]
    public bool IsCurve => Segments.Count == 1 && Segments[0].Edges.Count > 1;

    /// <summary>
    /// If true, this CPath formally qualifies as a CPolyline, having two or more segments whose edges are all lines.
    /// </summary>
    [Browsable(false)]
    public bool IsPolyline => Segments.Count > 1 && !Edges().Any(edge => !edge.IsLine);

    /// <summary>
    /// If true, this path has several segments and qualifies as none of the simpler path types.
    /// </summary>
    [Browsable(false)]
    public bool IsPath => Segments.Count > 1 && !IsPoint && !IsLine && !IsCurve && !IsPolyline;

    /// <summary>
    /// True if the path ends at the same vertex it starts from. An empty path returns false.
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Closed", Order = 12)]
    public override bool IsClosed
    {
        get
        {
            // Guards the indexing below, so an empty path or an empty end segment reports open
            // instead of throwing.
            if (Segments.Count <= 0
                || Segments[0].Edges.Count <= 0
                || Segments[^1].Edges.Count <= 0)
                return false;
            var first = Segments[0].Edges[0].PrevVertex;
            var last = Segments[^1].Edges[^1].NextVertex;
            // Closure needs the very same vertex object at both ends; two separate vertices at
            // equal positions still count as open.
            return first != null && last != null && ReferenceEquals(first, last);
        }
    }

    /// <summary>
    /// True if this Path's geometry runs counter-clockwise.
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "CCW", Order = 13)]
    public bool IsCounterClockwise => GetIsCCW();
    protected bool GetIsCCW()
    {
        // Open paths have no winding and always report counter-clockwise.
        if (!IsClosed)
            return true;
        var asPositions = AsPositions(IntConstants.DoubleConstant(8)).ToList();
        // The closing position repeats the first one; it is removed so each vertex is listed once
        // before the area is taken.
        if (asPositions.First() == asPositions.Last())
            asPositions.RemoveAt(asPositions.Count - 1);
        // A negative clockwise area means the vertices run counter-clockwise.
        return asPositions.GetSignedArea() > 0.0;
    }

    /// <summary>
    /// The start position of this Path's first Segment.
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Start Point", Order = 14)]
    public Vector2d? Start => Segments[0].Start;

    /// <summary>
    /// The end position of this Path's last Segment.
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "End Point", Order = 15)]
    public Vector2d? End => Segments[^1].End;

    /// <summary>
    /// This Path's Centroid: the location for a point, derived from the end points for a line,
    /// and area-weighted from the sampled positions otherwise; null if it cannot be determined.
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Centroid", Order = 16)]
    public Vector2d? Centroid
    {
        get
        {
            Vector2d? centroid = null;
            if (IsPoint)
            {
                centroid = Start ?? End;
            }
            else if (IsLine)
            {
                var end = End;
                var start = Start;
                centroid = end.HasValue && start.HasValue
                    ? (end.Value + start.Value) * IntConstants.DoubleConstant(6)
                    : null;
            }
            else
            {
                var asPositions = AsPositions(IntConstants.DoubleConstant(8)).ToList();
                // An area-weighted centroid needs at least three sampled positions; with fewer,
                // the result stays null.
                if (asPositions.Count > 2)
                    centroid = asPositions.First().Centroid(asPositions);
            }
            return centroid;
        }
    }
    #endregion
    #region Collections
    /// <summary>
    /// Geometric Segments of a CPath, where each Segment is a collection of Edges.
    /// </summary>
    [Browsable(false)]
    public SegmentCollection Segments => segments;

    private readonly SegmentCollection segments;

    private readonly List<CSection> sections = new();

    [Browsable(false)]
    public List<CSection> Sections
    {
        get
        {
            EnsureGeometry();
            return sections;
        }
    }
    #endregion
    #region Seam Properties
    /// <summary>
    /// True if this CPath contains at least one CNotch instance as a method (i.e. as an interior edge).
    /// </summary>
    [Category("Seam")]
    [Display(Name = "Has Seam", Order = 0)]
    public bool HasSeam =>
        Methods.Any(m => m is CNotch);
    #endregion
    #region Rendering
    [Browsable(false)]
    public SKPath SKPath
    {
        get
        {
            EnsureGeometry();
            // Built once and reused until InvalidateGeometry clears it.
            return cachedSkPath ??= GetSKPath();
        }
    }

    public SKPath SeamSKPath
    {
        get
        {
            EnsureGeometry();
            if (cachedSeamSkPath == null)
            {
                using var builder = new SKPathBuilder();
                builder.AddPath(GetSKPath(), SKPathAddMode.Append);
                var cutShapeSubject = Piece?.ClipPath;
                if (cutShapeSubject != null)
                {
                    builder.AddPath(cutShapeSubject.SKPath, SKPathAddMode.Append);
                    // With even-odd fill, the region covered by both the outline and the cut shape
                    // is left unfilled. Without a cut shape, the default fill type is kept.
                    builder.FillType = SKPathFillType.EvenOdd;
                }
                // Detach takes the finished path out of the builder before the using declaration
                // disposes it.
                cachedSeamSkPath = builder.Detach();
            }
            return cachedSeamSkPath;
        }
    }
    #endregion

    private SKPath? cachedSkPath = null;
    private SKPath? cachedSeamSkPath = null;

    /// <summary>
    /// One shared instance is returned for every empty or degenerate case, so callers must not
    /// modify it.
    /// </summary>
    public static readonly SKPath EmptySKPath;

    private int geometryRevision = 0;
    private bool geometryPending = false;
    private bool ensuringGeometry = false;
    private int? cachedEdgeCount;

    #region Derivative Geometry
    public const double CutShapeTolerance = 0.05;
    #endregion

    /// <summary>
    /// Each thread has its own copy, starting at null or false, and a static initializer would set
    /// it on one thread only.
    /// </summary>
    [ThreadStatic]
    internal static StringBuilder? debugLog;

    [ThreadStatic]
    internal static LengthState? CurPerf;
    private static readonly double StepScale;

    [ThreadStatic]
    internal static bool UseParallel;

    static CPath()
    {
        // Dividing by Stopwatch.Frequency makes tick counts independent of the timer's resolution.
        StepScale = IntConstants.DoubleConstant(27) / Stopwatch.Frequency;
        using var builder = new SKPathBuilder();
        EmptySKPath = builder.Detach();
    }

    public CSegment? MirrorSegment
    {
        get
        {
            // Only mirror layer types can carry a mirror segment; every other layer returns null.
            if (this.GetLayerType() == CLayerType.CMirrorSource
                || this.GetLayerType() == CLayerType.CMirrorClip
                || this.GetLayerType() == CLayerType.CMirrorFold
                || this.GetLayerType() == CLayerType.CMirrorEmbed)
            {
                var segment = Segments.FirstOrDefault(s => s.IsMirror);
                if (segment != null)
                {
                    if (segment.IsClosed)
                    {
                        // A tagged segment that is not open loses its tag here, so this getter
                        // changes state and then returns null.
                        segment.IsMirror = false;
                        segment = null;
                    }
                }
                return segment;
            }
            return null;
        }
    }

    /// <summary>
    /// Create an empty CPath.
    /// </summary>
    public CPath()
    {
        segments = new(this);
    }

    /// <summary>
    /// Create a CPath from the given default Segment, likely directly cast from an Edge.
    /// </summary>
    /// <param name="s0"></param>
    public CPath(CSegment s0) : this()
    {
        Segments.Add(s0);
        // A path with fewer than two positions is marked invalid.
        if (AsPositions().Count() < 2)
        {
            this.Invalidate();
        }
    }

    /// <summary>
    /// CPath that promotes an Edge's Start and End Positions to Points; defaulting to open or closed by 2-Point determination, depending on start/finish equality.
    /// </summary>
    /// <param name="segments"></param>
    public CPath(IEnumerable<CSegment> segments) : this()
    {
        Segments.AddRange(segments);
        // Joins are validated before processing, and geometry is then finalised before the
        // position count is checked.
        this.ValidateSegmentJoins();
        this.ProcessGeometry();
        EnsureGeometry();
        if (AsPositions().Count() < 2)
        {
            this.Invalidate();
        }
    }

    /// <summary>
    /// CPath that promotes an Edge's Start and End Positions to Points, defaulting to open or closed by 2-Point determination, depending on start/finish equality if null.
    /// </summary>
    /// <param name="segments"></param>
    /// <param name="isClosed"></param>
    public CPath(IEnumerable<CSegment> segments, bool? isClosed = null) : this()
    {
        Segments.AddRange(segments);
        if (isClosed != null)
        {
            this.ChangeClosed(isClosed == true);
        }
        else if (AsPositions().Count() < 2)
        {
            this.Invalidate();
        }
        else
        {
            this.ValidateSegmentJoins();
        }
        EnsureGeometry();
    }

    protected SKPath GetSKPath()
    {
        if (Segments.Count == 0)
            return EmptySKPath;
        var start = Segments[0].Edges[0].PrevVertex;
        if (start == null)
            return EmptySKPath;
        // A point has no extent to stroke, so it draws nothing.
        if (IsPoint)
            return EmptySKPath;
        using var builder = new SKPathBuilder();
        var layerType = this.GetLayerType();
        if (layerType == CLayerType.CDXFText || layerType == CLayerType.CDXFMText)
        {
            var textStart = Segments[0].Edges[0].PrevVertex.Position;
            var textEnd = Segments[^1].Edges[^1].NextVertex.Position;
            // Coincident ends give no direction for the tick, so nothing is drawn.
            if (textStart.IsNear(textEnd, IntConstants.DoubleConstant(9)))
                return EmptySKPath;
            builder.MoveTo(textStart.ToSKPoint());
            // The tick length scales with the distance between the ends.
            var textLength = (textStart - textEnd).Length * IntConstants.DoubleConstant(28);
            var textAngle = (textEnd - textStart).Angle().ToDegree() + IntConstants.DoubleConstant(29);
            var textMark = textEnd.Rotate(textLength, textAngle.ToRadian());
            builder.LineTo(textEnd.ToSKPoint());
            builder.LineTo(textMark.ToSKPoint());
            return builder.Detach();
        }
        else if (this.GetLayerType() == CLayerType.CDXFCircle)
        {
            // The circle layer is drawn as an arrow: a shaft from start to end, then two head
            // strokes at plus and minus the same angle offset.
            var circleStart = Segments[0].Edges[0].PrevVertex.Position;
            var lineEnd = Segments[^1].Edges[^1].NextVertex.Position;
            if (circleStart.IsNear(lineEnd, IntConstants.DoubleConstant(9)))
                return EmptySKPath;
            var circleDirection = circleStart - lineEnd;
            // Head length is proportional to the shaft length.
            var headLength = circleDirection.Length * IntConstants.DoubleConstant(30);
            var headAngle = (lineEnd - circleStart).Angle().ToDegree() + IntConstants.DoubleConstant(29);
            var head = lineEnd.Rotate(headLength, headAngle.ToRadian());
            builder.MoveTo(circleStart.ToSKPoint());
            builder.LineTo(lineEnd.ToSKPoint());
            builder.LineTo(head.ToSKPoint());
            // Returning to the tip makes both head strokes start from the arrow point.
            builder.LineTo(lineEnd.ToSKPoint());
            headAngle = (lineEnd - circleStart).Angle().ToDegree() - IntConstants.DoubleConstant(29);
            head = lineEnd.Rotate(headLength, headAngle.ToRadian());
            builder.LineTo(head.ToSKPoint());
            return builder.Detach();
        }
        builder.MoveTo(start.Position.ToSKPoint());
        // The count starts at one for the MoveTo position.
        var numPositionsInPath = 1;
        foreach (var segment in Segments)
        {
            foreach (var edge in segment.Edges)
            {
                // Point edges add no drawing and are not counted.
                if (edge.IsPoint)
                    continue;
                var edgeStart = edge.PrevVertex.Position;
                var edgeEnd = edge.NextVertex.Position;
                if (edge.IsLine)
                {
                    // Zero-length lines are skipped and not counted, so a path made only of them
                    // comes out empty.
                    if (edgeStart.IsNear(edgeEnd, IntConstants.DoubleConstant(9)))
                        continue;
                    builder.LineTo(edgeEnd.ToSKPoint());
                }
                else
                {
                    var control1 = edge.ControlA.Position;
                    var control2 = edge.ControlB.Position;
                    // Any edge that is not a line is drawn as a cubic through its two control
                    // positions.
                    builder.CubicTo(control1.ToSKPoint(), control2.ToSKPoint(), edgeEnd.ToSKPoint());
                }
                ++numPositionsInPath;
            }
        }
        // Fewer than two positions means only the MoveTo was issued, so nothing visible would be
        // drawn.
        if (numPositionsInPath < 2)
            return EmptySKPath;
        // Only closed paths get a closing segment back to the start.
        if (IsClosed)
            builder.Close();
        return builder.Detach();
    }

    #region Geometry Invalidation
    /// <summary>
    /// Drops the cached rendering paths and resets the sections.
    /// </summary>
    protected internal override void InvalidateGeometry()
    {
        cachedSkPath = null;
        cachedSeamSkPath = null;
        // Segments held by cached sections are invalidated as well, so they do not keep stale
        // geometry.
        sections.ForEach(section => section.Segments.ForEach(segment => segment.InvalidateGeometry()));
        this.Invalidate();
    }

    /// <summary>
    /// Counter incremented whenever this path's geometry changes.
    /// </summary>
    internal int GeometryRevision => geometryRevision;
    internal void IncrementGeometryRevision()
    {
        geometryRevision += 1;
    }

    /// <summary>
    /// Update the shape of the CPath to reflect all of its join changes and to fix shape-related misordering.
    /// </summary>
    public void UpdateGeometry()
    {
        // Edges are reordered within each segment before the path is processed, so processing sees
        // them in order.
        Segments.ForEach(segment => segment.ReorderEdges());
        this.ProcessGeometry();
    }

    internal void MarkGeometryPending()
    {
        geometryPending = true;
        // The revision moves as soon as a change is marked, before processing runs.
        geometryRevision += 1;
    }

    /// <summary>
    /// Ensure that distinct segment geometries are finalized before joining edges within 
    /// each segment, and then joining segments throughout the path.
    /// </summary>
    public void EnsureGeometry()
    {
        // A nested call made while this path is already processing returns at once, so work done
        // during ProcessGeometry or notch processing that reaches back here cannot start a second
        // pass.
        if (ensuringGeometry)
            return;
        // Segments are brought up to date on every call, even when this path itself has nothing
        // pending.
        Segments.ForEach(segment => segment.EnsureGeometry());
        if (!geometryPending)
            return;
        ensuringGeometry = true;
        try
        {
            this.ProcessGeometry();
            this.Methods.OfType<CNotch>().ForEach(notch => notch.ProcessGeometry());
            // Pending is cleared only after both the path and its notches have been processed.
            geometryPending = false;
        }
        finally
        {
            ensuringGeometry = false;
        }
    }

    internal bool IsGeometryReady => geometryPending && !ensuringGeometry;
    #endregion

    /// <summary>
    /// Brings the geometry of a path that was just built up to date.
    /// </summary>
    public void MakeValid() => this.UpdateGeometry();

    /// <summary>
    /// The crossing with the line start–end nearest to <paramref name="position"/>.
    /// </summary>
    public Vector2d? Intersect(Vector2d start, Vector2d end, Vector2d position, bool isInside = true)
        => Segments.Select(s => s.GetIntersection(start, end, position, isInside)).Where(p => p.HasValue).MinBy(p => p!.Value.Distance(position));
}
