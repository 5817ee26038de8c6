/*
 * Models one edge as a point, a straight line or a cubic curve between a start and an end vertex,
 * with two optional knobs as the curve's control points. The property setters keep two-way links:
 * the start vertex's NextEdge, the end vertex's PrevEdge and each knob's Edge point back to this
 * edge. Changing the owning segment invalidates the geometry of both the old and the new segment.
 * Bounds, length and a flattened polyline are computed lazily, cached, and cleared together by
 * InvalidateGeometry; many queries first ask the segment to validate its geometry. Intersection,
 * nearest-point, arc-length and tangent queries branch on the edge kind, handling lines directly
 * and curves through CBezier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// エッジです。
/// </summary>
public class CEdge : CObject, IDirectionObject
{
    /// <summary>
    /// Owning segment. It is only written through Segment, so both the old and the new owner hear
    /// about the change.
    /// </summary>
    private CSegment? _segment = null;
    /// <summary>
    /// Besides their own properties, only Reverse writes the vertex and knob fields directly. Every
    /// other path goes through the setters, which keep the back-links on the vertex and knob
    /// objects in step.
    /// </summary>
    private CVertex? _prevVertex;
    private Knob? _prevKnob;
    private Knob? _nextKnob;
    private CVertex? _nextVertex;
    /// <summary>
    /// _bounds, _anchorBounds, _length and _flattenPoints are lazy caches in which null means "not
    /// computed yet". InvalidateGeometry resets all four together, and CopyCacheFrom can fill them
    /// from another edge instead.
    /// </summary>
    private BoundsD? _bounds = null;
    private BoundsD? _anchorBounds = null;
    private double? _length;
    private Vector2d[]? _flattenPoints;

    /// <summary>
    /// Derived from the owning segment; null while the edge has no segment.
    /// </summary>
    [Category("Attribute")]
    [Display(Order = 11)]
    public CPath? Path => this.Segment is { } segment ? segment.Path : null;

    [Category("Attribute")]
    [Display(Order = 12)]
    public CSegment? Segment
    {
        get => _segment;
        set
        {
            // Assigning the current segment again skips both invalidations.
            if (_segment != value)
            {
                // The old owner is told its geometry is stale before the field changes and the new
                // owner after, so both of them drop values computed with the previous membership.
                _segment?.InvalidateGeometry();
                _segment = value;
                _segment?.InvalidateGeometry();
            }
        }
    }

    /// <summary>
    /// Anything that is neither a point nor a line is reported as Curve. That includes an edge with
    /// both vertices and exactly one knob, which IsCurve itself rejects.
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Edge Type", Order = 13)]
    public CEdgeType EdgeType => this.IsPoint ? CEdgeType.Point : (this.IsLine ? CEdgeType.Line : CEdgeType.Curve);

    /// <summary>
    /// True as soon as either vertex is missing, whatever the knobs are, so a point edge may still
    /// hold knobs.
    /// </summary>
    [Browsable(false)]
    public bool IsPoint => PrevVertex is null || NextVertex is null;

    [Browsable(false)]
    public bool IsLine => PrevVertex is not null && NextVertex is not null && PrevKnob is null && NextKnob is null;

    [Browsable(false)]
    public bool IsCurve => PrevVertex is not null && NextVertex is not null && PrevKnob is not null && NextKnob is not null;

    [Category("Attribute")]
    [Display(Name = "Prev Vertex", Order = 14)]
    public CVertex? PrevVertex
    {
        get => _prevVertex;
        set
        {
            if (_prevVertex != value)
            {
                // The start vertex links back through its NextEdge, since from the vertex's side
                // this edge leaves it. The old vertex is unlinked first so it does not keep
                // pointing at an edge that no longer uses it.
                if (_prevVertex != null) _prevVertex.NextEdge = null;
                _prevVertex = value;
                if (_prevVertex != null) _prevVertex.NextEdge = this;
            }
        }
    }

    [Category("Attribute")]
    [Display(Name = "Prev Knob", Order = 15)]
    public Knob? PrevKnob
    {
        get => _prevKnob;
        set
        {
            if (_prevKnob != value)
            {
                // Each knob records its owning edge. The replaced knob is released by setting its
                // Edge to null before the new knob is attached.
                if (_prevKnob != null) _prevKnob.Edge = null;
                _prevKnob = value;
                if (_prevKnob != null) _prevKnob.Edge = this;
            }
        }
    }

    [Category("Attribute")]
    [Display(Name = "Next Knob", Order = 16)]
    public Knob? NextKnob
    {
        get => _nextKnob;
        set
        {
            if (_nextKnob != value)
            {
                if (_nextKnob != null) _nextKnob.Edge = null;
                _nextKnob = value;
                if (_nextKnob != null) _nextKnob.Edge = this;
            }
        }
    }

    [Category("Attribute")]
    [Display(Name = "Next Vertex", Order = 17)]
    public CVertex? NextVertex
    {
        get => _nextVertex;
        set
        {
            if (_nextVertex != value)
            {
                // The end vertex links back through PrevEdge, mirroring PrevVertex. Neither vertex
                // setter clears the geometry caches.
                if (_nextVertex != null) _nextVertex.PrevEdge = null;
                _nextVertex = value;
                if (_nextVertex != null) _nextVertex.PrevEdge = this;
            }
        }
    }

    /// <summary>
    /// Vector2d is a value type, so Start and End copy the vertex positions at the moment of
    /// reading. Arithmetic on them is lifted, so a missing vertex turns a result such as End -
    /// Start into null.
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Start Point", Order = 18)]
    public Vector2d? Start => this.PrevVertex is { } v ? v.Position : null;

    [Category("Attribute")]
    [Display(Name = "End Point", Order = 19)]
    public Vector2d? End => this.NextVertex is { } v ? v.Position : null;

    [Category("Attribute")]
    [Display(Order = 20)]
    public Vector2d? Centroid
    {
        get
        {
            // A point edge gives whichever vertex exists. A line gives the midpoint; for example,
            // (0,0) and (4,2) give (2,1). A curve hands its cached scale-10 polyline to Centroid
            // only when it has more than two points; otherwise the result is null.
            if (this.IsPoint)
            {
                return this.Start ?? this.End;
            }
            else if (this.IsLine)
            {
                return (this.Start + this.End) / 2d;
            }
            var points = this.GetFlattenPoints(10d).ToList();
            if (points.Count > 2)
            {
                return points[0].Centroid(points);
            }
            return null;
        }
    }

    /// <summary>
    /// The end vertex, or the start vertex when the end is missing; null only when both are
    /// missing.
    /// </summary>
    public CVertex? LastVertext => this.NextVertex ?? this.PrevVertex;

    [Category("Geometry")]
    [Display(Order = 0)]
    public BoundsD Bounds
    {
        get
        {
            // Segment validation runs on every read, before the cached box is returned or built.
            this.Segment?.ValidateGeometry();
            return _bounds ??= this.CalcBounds();
        }
    }

    /// <summary>
    /// Lines and curves use the box of FlattenPoints, so a curve's box follows its scale-10
    /// polyline rather than its knobs. A point edge gets a box built from its one vertex.
    /// </summary>
    private BoundsD CalcBounds()
    {
        if (this.IsPoint is false)
        {
            return BoundsD.Points(this.FlattenPoints);
        }
        if (this.PrevVertex is null)
        {
            return new BoundsD(this.NextVertex!.Position);
        }
        return new BoundsD(this.PrevVertex.Position);
    }

    /// <summary>
    /// Box of the control polygon: both vertices plus, for a curve, both knobs. It is built without
    /// flattening and cached in _anchorBounds. For a curve it can be larger than Bounds when the
    /// knobs stand away from the drawn shape.
    /// </summary>
    internal BoundsD LocalBounds
    {
        get
        {
            this.Segment?.ValidateGeometry();
            return _anchorBounds ??= this.CalcLocalBounds();
        }
    }

    private BoundsD CalcLocalBounds()
    {
        if (this.IsPoint)
        {
            if (this.PrevVertex is null)
            {
                return new BoundsD(this.NextVertex!.Position);
            }
            return new BoundsD(this.PrevVertex.Position);
        }
        var bounds = new BoundsD(this.PrevVertex!.Position, this.NextVertex!.Position);
        if (this.IsCurve)
        {
            bounds.AddPoint(this.PrevKnob!.Position);
            bounds.AddPoint(this.NextKnob!.Position);
        }
        return bounds;
    }

    [Category("Geometry")]
    [Display(Order = 1)]
    public double Length => _length ??= this.CalcLength();

    /// <summary>
    /// A curve measures arc length through CBezier.Length, a line uses the distance between its
    /// ends (for example, (0,0) to (3,4) gives 5), and a point edge has length 0. Length caches the
    /// result, so a later vertex move is only seen after InvalidateGeometry.
    /// </summary>
    private double CalcLength()
    {
        this.Segment?.ValidateGeometry();
        if (this.IsPoint is false)
        {
            if (this.IsLine is false)
            {
                return this.GetBezier()!.Length();
            }
            return (this.End - this.Start).Value.Magnitude();
        }
        return 0d;
    }

    /// <summary>
    /// Vertices are assigned through the property setters, so each is linked back to this edge. A
    /// null argument leaves that end unset, giving a point edge. Passing a vertex that already ends
    /// another edge makes the two edges share it.
    /// </summary>
    public CEdge(CVertex v0, CVertex v1)
    {
        if (v0 != null) this.PrevVertex = v0;
        if (v1 != null) this.NextVertex = v1;
    }

    /// <summary>
    /// Creates two fresh vertices, so the new edge shares no vertex with any other edge.
    /// </summary>
    public CEdge(Vector2d p0, Vector2d p1)
    {
        this.PrevVertex = new CVertex(p0);
        this.NextVertex = new CVertex(p1);
    }

    /// <summary>
    /// Index comes from the owning segment's edge list and is -1 for a detached edge. The four
    /// parts are joined without separators.
    /// </summary>
    public override string ToString() => $"{this.Index}{this.EdgeType}{this.PrevVertex}{this.NextVertex}";

    /// <summary>
    /// Clears every lazily computed value of this edge, then marks the owning segment's geometry
    /// stale as well.
    /// </summary>
    public void InvalidateGeometry()
    {
        _flattenPoints = null;
        _bounds = null;
        _length = null;
        _anchorBounds = null;
        this.Segment?.InvalidateGeometry();
    }

    /// <summary>
    /// Copies the cached values by reference, so the flattened point array ends up shared by both
    /// edges rather than duplicated. The values are only correct when m has the same shape as this
    /// edge, as CopyGeometryFrom arranges.
    /// </summary>
    internal void CopyCacheFrom(CEdge m)
    {
        this._flattenPoints = m._flattenPoints;
        this._bounds = m._bounds;
        this._length = m._length;
        this._anchorBounds = m._anchorBounds;
    }

    //==================================================================
    // 幾何計算
    //==================================================================

    [Browsable(false)]
    public Vector2d[] FlattenPoints => _flattenPoints ??= this.GetFlattenPoints(10d);

    /// <summary>
    /// エッジを平坦化した頂点配列を返します。
    /// </summary>
    /// <returns>平坦化した頂点配列</returns>
    public Vector2d[] GetFlattenPoints(double appScale = 10d)
    {
        // Only scale 10 is cached, in the same field that FlattenPoints uses. Any other scale is
        // recomputed on every call and never stored, so it cannot replace the default cache.
        this.Segment?.ValidateGeometry();
        if (appScale == 10d) return _flattenPoints ??= this.GetLinesPoint(appScale);
        else return this.GetLinesPoint(appScale);
    }

    /// <summary>
    /// Returns an empty array when a vertex is missing, and just the two end points when either
    /// knob is missing, so a line flattens to exactly two points.
    /// </summary>
    private Vector2d[] GetLinesPoint(double size)
    {
        if (this.PrevVertex is null || this.NextVertex is null)
        {
            return [];
        }
        if (this.PrevKnob is null || this.NextKnob is null)
        {
            return [this.PrevVertex.Position, this.NextVertex.Position];
        }

        var prev = this.PrevVertex.Position;
        Vector2d start1 = this.PrevKnob.Position;
        Vector2d end1 = this.NextKnob.Position;
        Vector2d end = this.NextVertex.Position;

        // A new Curve4Div is set up with the requested scale for each call, then draws the cubic
        // through the start, both knobs and the end.
        var id = new Curve4Div();
        id.Initialize(size);

        return id.Draw(prev, start1, end1, end).ToArray();
    }

    /// <summary>
    /// エッジ上の分割点を返します。
    /// </summary>
    /// <returns>分割点シーケンス</returns>
    public IEnumerable<Vector2d> GetDividePoints(int n = 32)
    {
        // A line divides its straight segment and a curve divides its cubic, each by n through the
        // geometry helpers, which decide the exact point count. A point edge yields nothing.
        this.Segment?.ValidateGeometry();
        if (this.IsPoint)
        {
            return [];
        }

        var start = this.PrevVertex!.Position;
        var end = this.NextVertex!.Position;
        if (this.IsLine)
        {
            return (start, end).DividePoints(n);
        }
        var c0 = this.PrevKnob!.Position;
        var c1 = this.NextKnob!.Position;
        return Zenretia.Geometrics.Bezier.DividePoints(start, c0, c1, end, n);
    }

    /// <summary>
    /// エッジ上の位置情報を返します。
    /// </summary>
    /// <param name="t">エッジ上の位置を始点からの比率で指定 [0～1]</param>
    /// <returns>位置</returns>
    public Vector2d Evaluate(double t)
    {
        // Unlike most queries, a missing vertex throws InvalidOperationException instead of
        // returning null. With both knobs null the edge is interpolated linearly; for example, t =
        // 0.25 on (0,0)–(8,0) gives (2,0). Otherwise the cubic through the knobs is evaluated at
        // t.
        this.Segment?.ValidateGeometry();
        if (this.PrevVertex is null || this.NextVertex is null)
        {
            throw new InvalidOperationException();
        }
        if (this.PrevKnob is null && this.NextKnob is null)
        {
            return Vector2d.Lerp(this.PrevVertex.Position, this.NextVertex.Position, t);
        }

        return new CBezier(this.PrevVertex.Position, this.PrevKnob!.Position, this.NextKnob!.Position, this.NextVertex.Position).Evaluate(t);
    }

    /// <summary>
    /// ベジエ曲線を返します。
    /// </summary>
    public CBezier? GetBezier()
    {
        // A new CBezier is built from the current positions on every call. A line comes back in
        // the two-point form, which lets Tangent(CVertex?) use the same derivative calls for lines
        // and curves; a point edge gives null.
        this.Segment?.ValidateGeometry();
        if (this.IsPoint is false)
        {
            if (this.IsLine is false)
            {
                return new CBezier(this.PrevVertex!.Position, this.PrevKnob!.Position, this.NextKnob!.Position, this.NextVertex!.Position);
            }
            else
            {
                return new CBezier(this.PrevVertex!.Position, this.NextVertex!.Position);
            }
        }
        return null;
    }

    /// <summary>
    /// Approximates the curve by 19 straight edges chained through shared vertex objects, each new
    /// edge starting at the previous edge's end vertex. The first edge starts with both ends at p0.
    /// Each loop pass moves the previous edge's end onto the sample at t = i/19 before the next
    /// edge starts there, so the first interior vertex lies at t = 1/19 ≈ 0.053.
    /// </summary>
    public static CEdge[] CreateByBezier(CBezier bezier)
    {
        var ret = new CEdge[19];

        ret[0] = new CEdge(bezier.p0, bezier.p0);
        for (int i = 1; i < ret.Length; i++)
        {
            ret[i - 1].NextVertex!.Position = bezier.Evaluate((double)i / ret.Length);
            // The new end vertex starts at default(Vector2d). The next pass, or the assignment
            // after the loop for the last edge, moves it onto the curve.
            ret[i] = new CEdge(ret[i - 1].NextVertex!, new CVertex(default(Vector2d)));
        }
        ret[^1].NextVertex!.Position = bezier.p3;

        return ret;
    }

    /// <summary>
    /// エッジの方向（角度）を求めます。
    /// </summary>
    /// <returns>Angle（左方向が0度、反時計周りが正）</returns>
    public double GetAngle()
    {
        // Uses the chord from start to end, so the knobs are ignored and a curve reports the angle
        // of the straight line between its vertices. A point edge gives 0.
        if (this.IsPoint is false)
        {
            var dir = this.End - this.Start;
            return dir.Value.Atan2().ToDegree();
        }
        return 0;
    }

    /// <summary>
    /// Yields zero, one or two vertices, start before end, skipping any missing one.
    /// </summary>
    public IEnumerable<CVertex> Vertices()
    {
        if (this.PrevVertex is not null)
        {
            yield return this.PrevVertex;
        }
        if (this.NextVertex is not null)
        {
            yield return this.NextVertex;
        }
    }

    //==================================================================
    // エッジ他操作
    //==================================================================

    /// <summary>
    /// エッジの方向を反転させます。
    /// </summary>
    public void Reverse()
    {
        // A point edge returns untouched, knobs included.
        if (this.IsPoint)
        {
            return;
        }

        // PrevVertex・NextVertex 切り離し
        if (_prevVertex != null) _prevVertex.NextEdge = null;
        // The fields are rewritten directly with explicit unlinking and relinking. Each vertex is
        // first cleared on the side it was on, then linked on the opposite side, so the old start
        // becomes the end with PrevEdge = this. Any link that vertex held on that side to a
        // neighbouring edge is replaced. Geometry caches are not cleared here.
        if (_nextVertex != null) _nextVertex.PrevEdge = null;

        CVertex? prev = _prevVertex;
        CVertex? next = _nextVertex;

        // PrevVertex・NextVertex付け替え
        _prevVertex = next;
        _nextVertex = prev;

        // PrevVertex・NextVertex 付け直し
        if (_prevVertex != null) _prevVertex.NextEdge = this;
        if (_nextVertex != null) _nextVertex.PrevEdge = this;

        // PrevKnob・NextKnob 切り離し
        if (_prevKnob != null) _prevKnob.Edge = null;
        // The knobs swap along with the vertices, so the same cubic is traversed in the opposite
        // direction, and each knob is attached to this edge again afterwards.
        if (_nextKnob != null) _nextKnob.Edge = null;

        Knob? prev_knob = _prevKnob;
        Knob? next_knob = _nextKnob;

        // PrevKnob・NextKnob付け替え
        _prevKnob = next_knob;
        _nextKnob = prev_knob;

        // PrevKnob・NextKnob 付け直し
        if (_nextKnob != null) _nextKnob.Edge = this;
        if (_prevKnob != null) _prevKnob.Edge = this;
    }

    /// <summary>
    /// エッジを複製して返します。
    /// </summary>
    public CEdge Clone(bool isPicking = false, CVertex? v0 = null)
    {
        CVertex? v1 = null;
        // A supplied v0 is used as is, not cloned, so successive clones can share a vertex;
        // otherwise the start vertex is cloned. The end vertex is always cloned.
        v0 ??= PrevVertex?.Clone(isPicking);
        v1 = NextVertex?.Clone(isPicking);
        // Style settings are copied. Caches and the owning segment are not, so the clone starts
        // detached with nothing cached.
        var ret = new CEdge(v0!, v1!)
        {
            IsVisible = _isVisible,
            IsLocked = _isLocked,
            DisplayOrder = this.DisplayOrder,
            LineColor = this.LineColor,
            LineAlpha = this.LineAlpha,
            LineWidth = this.LineWidth,
            LineType = this.LineType,
            LineScale = this.LineScale
        };
        // The knobs are recreated at the same positions because a knob is tied to one edge through
        // its Edge link.
        if (_prevKnob != null) ret.PrevKnob = new Knob(_prevKnob.Position);
        if (_nextKnob != null) ret.NextKnob = new Knob(_nextKnob.Position);

        // IsDefined and Tag are copied only when isPicking is true and neither resulting vertex
        // reports IsDefined. For example, passing a v0 whose IsDefined is true turns picking off.
        if (v0?.IsDefined == true || v1?.IsDefined == true)
        {
            isPicking = false;
        }
        if (isPicking)
        {
            ret.IsDefined = this.IsDefined;
            ret.Tag = this.Tag;
        }

        return ret;
    }

    /// <summary>
    /// 他のエッジと同じかどうか判定します。
    /// </summary>
    public bool IsDuplicate(CEdge? edge, double tolerance = 0.0001)
    {
        // Edges of different kinds never match. Lines match in either direction, so (0,0)–(1,0)
        // duplicates (1,0)–(0,0).
        if (this is null || edge is null)
        {
            return false;
        }

        if (this.IsPoint && edge.IsPoint)
        {
            // A point edge compares whichever vertex it has.
            var start = this.PrevVertex ?? this.NextVertex;
            var end = edge.PrevVertex ?? edge.NextVertex;
            return start is not null && end is not null &&
                start.Position.IsNear(end.Position, tolerance);
        }

        if (this.IsLine && edge.IsLine)
        {
            var start = this.PrevVertex!.Position;
            var end = this.NextVertex!.Position;
            var start2 = edge.PrevVertex!.Position;
            var end2 = edge.NextVertex!.Position;
            if (start.IsNear(start2, tolerance) && end.IsNear(end2, tolerance))
            {
                return true;
            }
            return start.IsNear(end2, tolerance) && end.IsNear(start2, tolerance);
        }

        if (this.IsCurve && edge.IsCurve)
        {
            var start = this.PrevVertex!.Position;
            var c0 = this.PrevKnob!.Position;
            var c1 = this.NextKnob!.Position;
            var end = this.NextVertex!.Position;

            var start2 = edge.PrevVertex!.Position;
            var c02 = edge.PrevKnob!.Position;
            var c12 = edge.NextKnob!.Position;
            var end2 = edge.NextVertex!.Position;

            if (start.IsNear(start2, tolerance) &&
                c0.IsNear(c02, tolerance) &&
                c1.IsNear(c12, tolerance) &&
                end.IsNear(end2, tolerance))
            {
                return true;
            }
            // The reversed curve check swaps the knobs along with the ends, since reversing a
            // cubic reverses the order of its control points.
            if (start.IsNear(end2, tolerance) &&
                c0.IsNear(c12, tolerance) &&
                c1.IsNear(c02, tolerance) &&
                end.IsNear(start2, tolerance))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 頂点を位置として列挙します。
    /// </summary>
    public override IEnumerable<CPosition> Positions()
    {
        // Each vertex is yielded as a CPosition; knobs are not positions here.
        foreach (var vertex in this.Vertices())
        {
            yield return vertex;
        }
    }

    /// <summary>
    /// グレーディング対象の頂点を列挙します。
    /// </summary>
    public override IEnumerable<CPosition> GradingPositions()
    {
        foreach (var vertex in this.Vertices().Where(x => x.IsGrading))
        {
            yield return vertex;
        }
    }

    /// <summary>
    /// 指定IDのグレーディング位置を返します。
    /// </summary>
    public override CPosition? GetGradingPosition(int id)
    {
        // The first grading vertex with that Id wins, with the start checked before the end; null
        // when none matches.
        foreach (var position in this.GradingPositions())
        {
            if (position.Id == id)
            {
                return position;
            }
        }
        return null;
    }

    /// <summary>
    /// 指定位置での接線エッジを返します。
    /// </summary>
    public CEdge? Tangent(Vector2d? position = null, double size = 10d)
    {
        // Defaults to the start vertex. The position must lie within 0.01 of the edge, otherwise
        // the result is null. Its arc length from the start then selects the point through
        // Tangent(double, double, bool), so the tangent is taken at the projected point rather
        // than at the position itself.
        position ??= this.PrevVertex!.Position;
        this.GetNearest(position.Value, 0.01, out var nearest, out _, out _, out _, out _, out _);
        if (nearest is null)
        {
            return null;
        }
        var length = this.GetLength(nearest.Value, true, 0.01);
        return this.Tangent(length, size, true);
    }

    /// <summary>
    /// 端点での接線エッジを返します。
    /// </summary>
    public CEdge Tangent(CVertex? position = null, double length = 10d)
    {
        // Any vertex other than PrevVertex, even one not on this edge, is treated as the end. Both
        // results run in the edge's direction of travel: at the start the new edge comes from
        // outside along the reversed derivative and ends on the start vertex; at the end it leaves
        // the end vertex along the derivative.
        position ??= this.PrevVertex;
        var start = this.PrevVertex!.Position;
        var end = this.NextVertex!.Position;
        var bezier = this.GetBezier();
        if (position == this.PrevVertex)
        {
            var dir = (-bezier!.Derivative(0)).Normalize();
            return new CEdge(start + dir * length, start);
        }
        else
        {
            var dir = bezier!.Derivative(1).Normalize();
            return new CEdge(end, end + dir * length);
        }
    }

    /// <summary>
    /// エッジ上の連続した長さの位置での接線エッジを返します。
    /// </summary>
    public CEdge? Tangent(double length, double size = 10d, bool isStart = true)
    {
        // The tangent from GetPosition follows the start-to-end direction even when isStart is
        // false. Lifted arithmetic makes end null when the position or the tangent is null, which
        // covers point edges.
        var position = this.GetPosition(length, out var tangent, out _, out _, isStart);
        var end = position + tangent * size;
        if (position is null || end is null)
        {
            return null;
        }
        return new CEdge(position.Value, end.Value);
    }

    /// <summary>
    /// 指定位置にある頂点を返します。
    /// </summary>
    public CVertex? GetVertex(Vector2d position, double tolerance = 0.01)
    {
        // The start vertex wins when both ends are within tolerance, as on a very short edge.
        var vertices = this.Vertices().Where(x => x.Position.IsNear(position, tolerance)).ToList();
        if (vertices.Count > 0)
        {
            return vertices[0];
        }
        return null;
    }

    /// <summary>
    /// エッジが属するセクションを返します。
    /// </summary>
    public CSection? GetSection()
    {
        if (this.Path is null)
        {
            return null;
        }
        // Asks the owning path which section contains this edge; null without a path.
        return this.Path.GetSection(this);
    }

    /// <summary>
    /// ノッチを列挙します。
    /// </summary>
    public IEnumerable<CNotch> Notches()
    {
        // Only vertices that are CNotch instances are yielded, start before end.
        foreach (var notch in this.Vertices().OfType<CNotch>())
        {
            yield return notch;
        }
    }

    /// <summary>
    /// 指定位置でベジエ曲線を分割して返します。
    /// </summary>
    public IEnumerable<CBezier> DivideBezier(IEnumerable<Vector2d> positions, double tolerance = 0.2)
    {
        // Yields nothing for a point edge. Otherwise the cubic is cut at its own division
        // parameters plus the parameters of the given positions, and one piece is returned per
        // consecutive pair of sorted parameters.
        if (this.IsPoint)
        {
            yield break;
        }
        var bezier = this.GetBezier();
        if (bezier is null)
        {
            yield break;
        }

        // The base parameters come from GetDivideTimes. Each one is stored with its evaluated
        // point so that piece ends can later be snapped to exact coordinates.
        var times = bezier.GetDivideTimes(tolerance);
        var points = new Dictionary<double, Vector2d>();
        for (int i = 0; i < times.Count; i++)
        {
            var t = times[i];
            points[t] = bezier.Evaluate(t);
        }
        foreach (var position in positions)
        {
            // Each position is projected onto the curve within 0.01, and farther positions are
            // skipped. A new t is added only if it is not already present by exact equality, and
            // the point stored for it is the caller's position, not the evaluated one.
            if (position.GetNearest(bezier, 0.01, out double t, out _, out _, out _, out _))
            {
                if (times.Contains(t) is false)
                {
                    times.Add(t);
                    points[t] = position;
                }
            }
        }
        // Sorting places the added cuts between the base parameters. For example, base times 0,
        // 0.5 and 1 plus one position projecting to t = 0.25 give the pieces [0, 0.25], [0.25,
        // 0.5] and [0.5, 1].
        times.Sort();

        for (int i = 0; i < times.Count - 1; i++)
        {
            var t0 = times[i];
            var t1 = times[i + 1];
            var part = bezier.Split(t0, t1);
            // A piece end is replaced by the stored point when the two differ by more than
            // 0.00001. Neighbouring pieces therefore meet at identical coordinates, and a cut
            // lands exactly on the caller's position.
            if (points.TryGetValue(t0, out var p0))
            {
                if (part.p0.IsNear(p0, 0.00001) is false)
                {
                    part.p0 = p0;
                }
            }
            if (points.TryGetValue(t1, out var p1))
            {
                if (part.p3.IsNear(p1, 0.00001) is false)
                {
                    part.p3 = p1;
                }
            }
            yield return part;
        }
    }

    //==================================================================
    // 幾何交点
    //==================================================================

    /// <summary>
    /// エッジとオブジェクトが交差する座標を計算して返します。
    /// </summary>
    /// <returns>交点</returns>
    public List<Vector2d> GetIntersection(CObject obj,
            out List<CObject> targets, out List<CObject> tools,
            bool isInside = true)
    {
        // targets and tools run parallel to the returned list: entry i of targets is always this
        // edge, and entry i of tools is the part of obj that produced point i.
        targets = [];
        tools = [];

        // With isInside, a bounding-box miss with a 0.001 margin ends early, so a whole segment,
        // section or path is rejected in one test.
        if (isInside)
        {
            var bnd = this.Bounds;
            if (bnd.IsIntersection(obj.GetBounds(false), 0.001) is false)
            {
                return [];
            }
        }
        var ret = new List<Vector2d>();
        if (obj is CEdge edge)
        {
            foreach (var intersection in this.GetIntersection(edge, isInside))
            {
                // NaN points are dropped, and a point within 0.001 of one already found is
                // skipped. This also removes an end point that the per-edge queries report twice.
                if (intersection.IsNaN() is false && intersection.IsNear(ret, 0.001) is false)
                {
                    ret.Add(intersection);
                    targets.Add(this);
                    tools.Add(edge);
                }
            }
        }
        else if (obj is CSegment segment)
        {
            foreach (var e in segment.Edges)
            {
                foreach (var intersection in this.GetIntersection(e, isInside))
                {
                    if (intersection.IsNaN() is false && intersection.IsNear(ret, 0.001) is false)
                    {
                        ret.Add(intersection);
                        targets.Add(this);
                        tools.Add(e);
                    }
                }
            }
        }
        else if (obj is CSection section)
        {
            foreach (var e in section.Edges)
            {
                foreach (var intersection in this.GetIntersection(e, isInside))
                {
                    if (intersection.IsNaN() is false && intersection.IsNear(ret, 0.001) is false)
                    {
                        ret.Add(intersection);
                        targets.Add(this);
                        tools.Add(e);
                    }
                }
            }
        }
        else if (obj is CPath path)
        {
            foreach (var e in path.Edges())
            {
                foreach (var intersection in this.GetIntersection(e, isInside))
                {
                    if (intersection.IsNaN() is false && intersection.IsNear(ret, 0.001) is false)
                    {
                        ret.Add(intersection);
                        targets.Add(this);
                        tools.Add(e);
                    }
                }
            }
        }
        else if (obj is CCircle circle)
        {
            foreach (var intersection in this.GetIntersection(circle.Center, circle.Radius, isInside))
            {
                if (intersection.IsNaN() is false && intersection.IsNear(ret, 0.001) is false)
                {
                    ret.Add(intersection);
                    targets.Add(this);
                    tools.Add(circle);
                }
            }
        }
        else if (obj is Arc arc)
        {
            foreach (var intersection in this.GetIntersection(arc, isInside))
            {
                if (intersection.IsNaN() is false && intersection.IsNear(ret, 0.001) is false)
                {
                    ret.Add(intersection);
                    targets.Add(this);
                    tools.Add(arc);
                }
            }
        }
        // An obj of any other type matches no branch and yields an empty list.
        return ret;
    }

    /// <summary>
    /// エッジとエッジが交差する点を返します。
    /// </summary>
    /// <returns>交点</returns>
    public IEnumerable<Vector2d> GetIntersection(CEdge edge, bool isInside = true)
    {
        // A point edge on either side yields nothing. With isInside, non-overlapping bounds end
        // the search early.
        if (this.IsPoint || edge.IsPoint)
        {
            yield break;
        }

        if (isInside)
        {
            var bnd = this.Bounds;
            if (bnd.IsIntersection(edge.Bounds, 0.001) is false)
            {
                yield break;
            }
        }
        // Nothing is reported against the same edge or against one that duplicates it within
        // 0.00001.
        if (this == edge || this.IsDuplicate(edge, 0.00001))
        {
            yield break;
        }
        if (this.PrevVertex == null || this.NextVertex == null ||
            edge.PrevVertex == null || edge.NextVertex == null)
        {
            yield break;
        }
        // Edges linked through a shared vertex are skipped, so the common point of two consecutive
        // edges is not reported. For example, when this edge's start vertex has edge as its
        // PrevEdge, edge ends where this edge starts.
        if (this.PrevVertex.PrevEdge == edge || this.NextVertex.NextEdge == edge ||
            edge.PrevVertex.PrevEdge == this || edge.NextVertex.NextEdge == this)
        {
            yield break;
        }

        var start1 = this.PrevVertex.Position;
        var end1 = this.NextVertex.Position;

        var start2 = edge.PrevVertex.Position;
        var end2 = edge.NextVertex.Position;

        // When either side is a line, the work goes to the segment overload on the other edge, or
        // on this one, with the line's two end points as the query segment. That one overload
        // therefore covers line–line and both mixed cases.
        if (this.IsLine && edge.IsLine)
        {
            foreach (var intersection in edge.GetIntersection(start1, end1, isInside))
            {
                yield return intersection;
            }
            yield break;
        }
        if (this.IsLine && edge.IsCurve)
        {
            foreach (var intersection in edge.GetIntersection(start1, end1, isInside))
            {
                yield return intersection;
            }
            yield break;
        }
        if (this.IsCurve && edge.IsLine)
        {
            foreach (var intersection in this.GetIntersection(start2, end2, isInside))
            {
                yield return intersection;
            }
            yield break;
        }

        var bezier = this.GetBezier();
        var bezier2 = edge.GetBezier();
        if (bezier is null || bezier2 is null)
        {
            yield break;
        }

        // For two curves, an end point lying on the other curve (checked with a 0.001 bounds
        // margin, then GetNearest) is reported before the general curve crossings. The same point
        // may therefore come out twice; the CObject overload removes such repeats.
        if (this.Bounds.Distance(start2) < 0.001 && this.GetNearest(start2))
        {
            yield return start2;
        }
        if (this.Bounds.Distance(end2) < 0.001 && this.GetNearest(end2))
        {
            yield return end2;
        }
        if (edge.Bounds.Distance(start1) < 0.001 && edge.GetNearest(start1))
        {
            yield return start1;
        }
        if (edge.Bounds.Distance(end1) < 0.001 && edge.GetNearest(end1))
        {
            yield return end1;
        }

        foreach (var intersection in bezier.GetIntersection(bezier2))
        {
            yield return intersection;
        }
    }

    /// <summary>
    /// エッジに線分が交差する座標計算して返します。
    /// </summary>
    /// <returns>交点</returns>
    public IEnumerable<Vector2d> GetIntersection(Vector2d start, Vector2d end, bool isInside = true)
    {
        // A degenerate query segment yields nothing, and so does an edge whose two vertices
        // coincide, even when it is a curve.
        if (start.IsNear(end, 0.00001))
        {
            yield break;
        }
        if (this.IsPoint)
        {
            yield break;
        }
        if (this.PrevVertex is null || this.NextVertex is null)
        {
            yield break;
        }

        var start1 = this.PrevVertex.Position;
        var end1 = this.NextVertex.Position;
        if (start1.IsNear(end1, 0.00001))
        {
            yield break;
        }

        if (isInside)
        {
            var bnd = this.Bounds;
            if (bnd.IsIntersection(new BoundsD(start, end), 0.001) is false)
            {
                yield break;
            }
        }

        // For a line, the crossing of the two lines through the segments is computed. With
        // isInside it is kept only if it lies on both segments; without isInside the crossing of
        // the extended lines is returned.
        if (this.IsLine)
        {
            var cross = (start, end).GetIntersection(start1, end1);
            if (cross is null)
            {
                yield break;
            }
            if (isInside)
            {
                if (cross.Value.Between(start, end) && cross.Value.Between(start1, end1))
                {
                    yield return cross.Value;
                }
                yield break;
            }
            yield return cross.Value;
            yield break;
        }

        var bezier = this.GetBezier();
        if (bezier is null)
        {
            yield break;
        }
        // Query end points lying on the curve, then curve end points lying on the query segment,
        // are reported first, in that order. These checks run whether or not isInside is set.
        if (this.Bounds.Distance(start) < 0.001 && this.GetNearest(start))
        {
            yield return start;
        }
        if (this.Bounds.Distance(end) < 0.001 && this.GetNearest(end))
        {
            yield return end;
        }
        if (start1.Between(start, end))
        {
            yield return start1;
        }
        if (end1.Between(start, end))
        {
            yield return end1;
        }

        // Without isInside, the query segment is stretched by 10000 in both directions before
        // intersecting. For example, (0,0)–(1,0) becomes (-10000,0)–(10001,0), so crossings on its
        // extension within that reach are found.
        if (isInside)
        {
            foreach (var intersection in bezier.GetIntersection(start, end))
            {
                yield return intersection;
            }
        }
        else
        {
            // 線分を両方向に延長して判定
            var dir = (start - end).Normalize();
            var start2 = start + dir * 10000d;
            dir = (end - start).Normalize();
            var end2 = end + dir * 10000d;
            foreach (var intersection in bezier.GetIntersection(start2, end2))
            {
                yield return intersection;
            }
        }
    }

    /// <summary>
    /// エッジに円が交差する座標計算して返します。
    /// </summary>
    /// <returns>交点</returns>
    public IEnumerable<Vector2d> GetIntersection(Vector2d center, double radius, bool isInside = true)
    {
        if (this.IsPoint)
        {
            yield break;
        }
        if (this.PrevVertex is null || this.NextVertex is null)
        {
            yield break;
        }

        var start1 = this.PrevVertex.Position;
        var end1 = this.NextVertex.Position;

        // For a line, the circle is crossed with the line through the vertices. With isInside,
        // only points between the vertices are kept.
        if (this.IsLine)
        {
            foreach (var point in (start1, end1).GetIntersection(center, radius))
            {
                if (isInside && point.Between(start1, end1) is false)
                {
                    continue;
                }
                yield return point;
            }
            yield break;
        }

        if (this.GetBezier() is not CBezier bezier)
        {
            yield break;
        }
        // Curve end points lying on the circle within 0.00001 are reported directly, then the
        // curve crossings. With isInside, each crossing must also lie within 0.001 of the circle.
        if (start1.IsOnCircle(center, radius, 0.00001))
        {
            yield return start1;
        }
        if (end1.IsOnCircle(center, radius, 0.00001))
        {
            yield return end1;
        }
        foreach (var cross in bezier.GetIntersection(center, radius))
        {
            if (isInside && cross.IsOnCircle(center, radius, 0.001) is false)
            {
                continue;
            }
            yield return cross;
        }
    }

    /// <summary>
    /// エッジと円弧との交差点をすべて返します。
    /// </summary>
    public IEnumerable<Vector2d> GetIntersection(Arc arc, bool isInside = true)
    {
        // Arc end points lying on this edge are reported first, then the circle crossings that the
        // arc covers within 0.5. Repeats are not removed here, so an arc end that is also a circle
        // crossing can appear twice.
        if (this.GetNearest(arc.StartPosition))
        {
            yield return arc.StartPosition;
        }
        if (this.GetNearest(arc.EndPosition))
        {
            yield return arc.EndPosition;
        }

        foreach (var cross in this.GetIntersection(arc.Center, arc.Radius, isInside))
        {
            if (arc.Contains(cross, 0.5))
            {
                yield return cross;
            }
        }
    }

    //==================================================================
    // 座標計算
    //==================================================================

    /// <summary>
    /// エッジ上の点から連続した長さを求めます。
    /// </summary>
    /// <param name="position">参照位置</param>
    /// <param name="isStart">true = 開始位置から(初期値) / false = 終了位置から</param>
    /// <returns>連続した長さ</returns>
    public double GetLength(Vector2d position, bool isStart = true, double maxDistance = 30d)
    {
        // maxDistance limits how far position may lie from the edge; beyond it the full Length
        // comes back.
        return this.GetLength(position, maxDistance, out var _, out var _, out var _, out var _, isStart);
    }

    /// <summary>
    /// エッジ上の点から連続した長さを求めます。
    /// </summary>
    /// <param name="position">参照位置</param>
    /// <param name="lengthPoint">エッジ上の座標</param>
    /// <param name="tangent">接線（シーケンス指定方向）</param>
    /// <param name="normal">法線（右／左）</param>
    /// <param name="curvature">曲率半径（未使用）</param>
    /// <param name="isStart">true = 開始位置から(初期値) / false = 終了位置から</param>
    /// <returns>連続した長さ</returns>
    public double GetLength(Vector2d position,
        double maxDistance, out Vector2d? lengthPoint,
        out Vector2d? tangent, out Vector2d? normal, out double? curvature,
        bool isStart = true)
    {
        // Starts from the full length, which is what the caller receives whenever the projection
        // fails. For example, on (0,0)–(10,0) a position (3,2) whose nearest point is (3,0) gives
        // 3 from the start and 7 from the end.
        var ret = this.Length;
        if (this.IsPoint)
        {
            ret = 0;
            lengthPoint = null;
            tangent = null;
            normal = null;
            curvature = null;
            return ret;
        }

        if (this.IsLine)
        {
            if (position.GetNearest(this.Start!.Value, this.End!.Value, maxDistance, out double _, out lengthPoint, out tangent, out normal, out curvature))
            {
                if (isStart)
                {
                    ret = (lengthPoint - this.Start).Value.Magnitude();
                }
                else
                {
                    ret = (this.End - lengthPoint).Value.Magnitude();
                }
            }
        }
        else
        {
            var bezier = this.GetBezier()!;
            if (position.GetNearest(bezier, maxDistance, out double t, out lengthPoint, out tangent, out normal, out curvature))
            {
                if (isStart)
                {
                    // For a curve, the distance is arc length along the cubic from t = 0, or up to
                    // t = 1 when measuring from the end.
                    ret = bezier.Length(0, t);
                }
                else
                {
                    ret = bezier.Length(t, 1);
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// エッジ上の連続した長さから位置を求めます。
    /// </summary>
    /// <param name="length">連続した長さ</param>
    /// <param name="isStart">true = 開始位置から(初期値) / false = 終了位置から</param>
    /// <returns>連続した長さから求めた位置</returns>
    public Vector2d? GetPosition(double length, bool isStart = true)
    {
        return GetPosition(length, out var _, out var _, out var _, isStart);
    }

    /// <summary>
    /// エッジ上の連続した長さから位置を求めます。
    /// </summary>
    /// <param name="length">連続した長さ</param>
    /// <param name="normal">法線（右／左）</param>
    /// <param name="isStart">true = 開始位置から(初期値) / false = 終了位置から</param>
    /// <returns>連続した長さから求めた位置</returns>
    public Vector2d? GetPosition(double length, out Vector2d? normal, bool isStart = true)
    {
        return this.GetPosition(length, out var _, out normal, out var _, isStart);
    }

    /// <summary>
    /// エッジ上の連続した長さから位置を求めます。
    /// </summary>
    /// <param name="length">連続した長さ</param>
    /// <param name="tangent">接線（シーケンス方向）</param>
    /// <param name="normal">法線（右／左）</param>
    /// <param name="curvature">曲率</param>
    /// <param name="isStart">true = 開始位置から(初期値) / false = 終了位置から</param>
    /// <returns>連続した長さから求めた位置</returns>
    public Vector2d? GetPosition(double length,
        out Vector2d? tangent, out Vector2d? normal, out double? curvature,
        bool isStart = true)
    {
        // A point edge gives null for the position and for every out value.
        Vector2d? ret;
        var engthPoint = this.Length;
        if (this.IsPoint)
        {
            ret = null;
            tangent = null;
            normal = null;
            curvature = null;
        }
        else if (this.IsLine)
        {
            // A line clamps the length. At or below 0 it gives the starting end; at or beyond
            // Length it gives the opposite end. For example, on (0,0)–(10,0) a length of 3 gives
            // (3,0) from the start and (7,0) from the end, and 12 gives (10,0) or (0,0).
            if (length <= 0)
            {
                if (isStart)
                {
                    ret = this.Start!.Value;
                }
                else
                {
                    ret = this.End!.Value;
                }
            }
            else if (length >= engthPoint)
            {
                if (isStart)
                {
                    ret = this.End!.Value;
                }
                else
                {
                    ret = this.Start!.Value;
                }
            }
            else
            {
                if (isStart)
                {
                    var start = this.Start!.Value;
                    var end = this.End!.Value;
                    var vec = (end - start).Normalize();
                    ret = start + vec * length;
                }
                else
                {
                    var start = this.End!.Value;
                    var end = this.Start!.Value;
                    var vec = (end - start).Normalize();
                    ret = start + vec * length;
                }
            }
            // The line tangent always points from start to end, whatever isStart is. The normal is
            // that tangent turned by ToPeep, and lines report no curvature.
            tangent = (this.End - this.Start).Value.Normalize();
            normal = Vector2d.ToPeep(tangent.Value, true).Normalize();
            curvature = null;
        }
        else
        {
            var bezier = this.GetBezier()!;
            // Time turns an arc length into a curve parameter. From the end, Length − length is
            // converted instead, so both directions use the same parameterisation and the tangent
            // still follows increasing t.
            double t = bezier.Time(length);
            if (isStart is false)
            {
                t = bezier.Time(engthPoint - length);
            }
            ret = bezier.Evaluate(t);

            var d1 = bezier.Derivative(t);
            tangent = d1.Normalize();
            var d2 = bezier.SecondDerivative(t);
            normal = Vector2d.ToPeep(d1, true).Normalize();
            // Signed curvature of the cubic at t: the cross product of the first and second
            // derivatives over the cube of the speed. It is 0 wherever the two derivatives are
            // parallel.
            curvature =
                Vector2d.CrossProduct(d1, d2) /
                System.Math.Pow(d1.Magnitude(), 3);
        }
        return ret;
    }

    /// <summary>
    /// エッジ上の最近点を返します。
    /// </summary>
    /// <param name="position">参照位置（エッジ上の座標に置き換え）</param>
    /// <returns>最近点が見つかったかどうか</returns>
    public bool GetNearest(ref Vector2d position)
    {
        // The search distance is unlimited, so a line or curve always moves position onto the
        // edge. A point edge only matches within 0.001 and otherwise leaves position unchanged.
        if (this.GetNearest(position, double.MaxValue, out var nearest, out var _, out var _, out var _, out var _, out var _))
        {
            position = nearest!.Value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// エッジ毎に位置情報を返します。
    /// </summary>
    public bool GetNearest(Vector2d position,
        double? tolerance = null)
    {
        return this.GetNearest(position, out var _, out var _, tolerance);
    }

    /// <summary>
    /// エッジ毎に位置情報を返します。
    /// </summary>
    public bool GetNearest(Vector2d position,
        out Vector2d? tangent, out Vector2d? normal, double? tolerance = null)
    {
        // The first pass only accepts points within 0.01, so a tolerance above that cannot widen
        // the match. The default tolerance is 0.001.
        var ret = this.GetNearest(position, 0.01, out var pos, out tangent, out normal, out var _, out var _, out var _);
        tolerance ??= 0.001;
        if (ret)
        {
            if (pos.HasValue)
            {
                var vec_len = (pos.Value - position).Magnitude();
                ret = vec_len < tolerance;
            }
        }
        return ret;
    }

    /// <summary>
    /// エッジ上の最近点と位置情報を返します。
    /// </summary>
    public bool GetNearest(Vector2d position, double maxDistance,
        out Vector2d? nearestPoint, out Vector2d? tangent, out Vector2d? normal, out double? curvature,
        out bool isStart, out double startLength)
    {
        bool ret;
        this.Segment?.ValidateGeometry();
        // A point edge only matches a position within 0.001 of its one vertex; maxDistance plays
        // no part in this case.
        if (this.IsPoint)
        {
            nearestPoint = this.Start;
            tangent = null;
            normal = null;
            curvature = null;
            isStart = true;
            startLength = 0;
            if (nearestPoint.HasValue is false)
            {
                nearestPoint = this.End;
            }
            if ((position - nearestPoint!.Value).Magnitude() < 0.001)
            {
                ret = true;
            }
            else
            {
                nearestPoint = null;
                ret = false;
            }
        }
        else if (this.IsLine)
        {
            ret = position.GetNearest(this.Start!.Value, this.End!.Value, maxDistance, out double t, out nearestPoint, out tangent, out normal, out curvature);
            // isStart reports whether the nearest parameter lies in the first half (t ≤ 0.5) and
            // is set even when the search fails. On failure nearestPoint is null and startLength
            // is the whole length.
            isStart = t <= 0.5;
            if (ret)
            {
                startLength = (nearestPoint - this.Start).Value.Magnitude();
            }
            else
            {
                nearestPoint = null;
                startLength = (this.End - this.Start).Value.Magnitude();
            }
        }
        else
        {
            var bezier = this.GetBezier()!;
            ret = position.GetNearest(bezier, maxDistance, out double t, out nearestPoint, out tangent, out normal, out curvature);
            isStart = t <= 0.5;
            if (ret)
            {
                // For a curve, startLength is the arc length from t = 0 to the nearest parameter,
                // or the full arc length on failure.
                startLength = bezier.Length(0, t);
            }
            else
            {
                nearestPoint = null;
                startLength = bezier.Length();
            }
        }
        return ret;
    }

    /// <summary>
    /// エッジ上の垂線ベクトルを返します。
    /// </summary>
    public Vector2d? GetPerpendicular(Vector2d point,
        out Vector2d? tangent)
    {
        return GetPerpendicular(point,
            out tangent, out var _, out var _, out var _);
    }

    /// <summary>
    /// エッジ上の垂線ベクトルを返します。
    /// </summary>
    public Vector2d? GetPerpendicular(Vector2d point,
        out Vector2d? tangent, out Vector2d? normal, out double? curvature, out double startLength)
    {
        // Finds the nearest point at any distance, then accepts it only if point lies along the
        // normal there (cross product below 0.0001). For example, on (0,0)–(10,0) the point (4,3)
        // projects to (4,0) and is accepted. For (12,3), a nearest point of (10,0) leaves the
        // offset (2,3) off the normal, so the result is null.
        double tolerance = double.MaxValue;
        this.GetNearest(point, tolerance, out var pos, out tangent, out normal, out curvature, out var _, out startLength);
        if (pos.HasValue && normal.HasValue)
        {
            if (System.Math.Abs(Vector2d.CrossProduct(normal.Value, point - pos.Value)) < 0.0001)
            {
                return pos;
            }
        }
        return null;
    }

    /// <summary>
    /// 交点を法線交点で計算して返します。
    /// </summary>
    /// <param name="point">交点を計算したい座標</param>
    /// <param name="referencePoint">参照座標</param>
    /// <returns>交点位置／存在しない場合はnull</returns>
    public Vector2d? GetPerpendicular(Vector2d point, Vector2d referencePoint,
        bool isInside = true, double maxLength = 10000d)
    {
        if (this.IsPoint)
        {
            return null;
        }

        var start0 = this.PrevVertex;
        var end0 = this.NextVertex;
        if (start0 is null || end0 is null)
        {
            return null;
        }

        // A line returns the foot on the infinite line through its vertices. With isInside, the
        // foot must also lie on the edge within the 0.001 of GetNearest.
        if (this.IsLine)
        {
            //「线段〜PC」在「线段〜PA」的投影的坐标
            var xy = Vector2d.FromAxisPoint(point, start0.Position, end0.Position);
            if (isInside)
            {
                if (this.GetNearest(xy) is false)
                {
                    return null;
                }
            }
            return xy;
        }

        // 距離探索
        Vector2d? ret = this.GetPerpendicular(point, out var _);
        if (ret != null)
        {
            return ret;
        }
        // 垂線探索
        ret = null;
        var vec = new List<Vector2d>();
        // Otherwise the end tangents are used: start and end here receive the tangent outputs of
        // GetNearest at the two vertices. point is projected onto the ray leaving the start vertex
        // against its tangent and onto the ray leaving the end vertex along its tangent. Only
        // projections within maxLength on those rays are kept.
        this.GetNearest(start0.Position, out var start, out var _);
        if (start is not null)
        {
            var dirV = -start.Value.Normalize();
            var xy = Vector2d.FromAxisPoint(point, start0.Position, start0.Position + dirV);
            if (xy.Between(start0.Position, start0.Position + dirV * maxLength))
            {
                vec.Add(xy);
            }
        }
        this.GetNearest(end0.Position, out var end, out var _);
        if (end is not null)
        {
            var dirV = end.Value.Normalize();
            var xy = Vector2d.FromAxisPoint(point, end0.Position, end0.Position + dirV);
            if (xy.Between(end0.Position, end0.Position + dirV * maxLength))
            {
                vec.Add(xy);
            }
        }
        // Among the candidates, the one nearest referencePoint wins. With isInside it must also
        // lie on the edge within 0.001.
        var len_min = double.MaxValue;
        foreach (var p in vec)
        {
            var len = (p - referencePoint).Magnitude();
            if (!(len < len_min))
            {
                continue;
            }
            if (isInside)
            {
                if (this.GetNearest(p))
                {
                    len_min = len;
                    ret = p;
                }
            }
            else
            {
                len_min = len;
                ret = p;
            }
        }
        if (ret is null)
        {
            return null;
        }
        return ret;
    }

    /// <summary>
    /// 指定した直線方向に延長したエッジを生成します。
    /// </summary>
    /// <param name="targetLength">延長する長さ</param>
    /// <param name="isStart">true = 開始側（初期値） / false = 終了側</param>
    public CEdge? ExtendLine(double targetLength, bool isStart = true)
    {
        // Returns a new, unlinked edge and leaves this one unchanged. Point edges, edges shorter
        // than 0.000001 and lengths below 0.000001 give null.
        if (this.IsPoint)
        {
            return null;
        }
        if (this.PrevVertex is null || this.NextVertex is null)
        {
            return null;
        }
        if (this.Length < 0.000001)
        {
            return null;
        }
        if (targetLength < 0.000001)
        {
            return null;
        }
        Vector2d start;
        Vector2d end;

        if (this.IsLine)
        {
            // The new edge keeps the direction of travel: at the start it runs from the extension
            // point into the start vertex, and at the end from the end vertex outwards. For
            // example, for (0,0)–(10,0) and length 5 the start side gives (-5,0)–(0,0) and the end
            // side gives (10,0)–(15,0).
            var dirV = (this.PrevVertex.Position - this.NextVertex.Position).Normalize();
            if (isStart)
            {
                start = this.PrevVertex.Position + dirV * targetLength;
                end = this.PrevVertex.Position;// 始点＝先
            }
            else
            {
                start = this.NextVertex.Position;// 終点＝元
                end = this.NextVertex.Position + (-dirV) * targetLength;
            }
        }
        else
        {
            var bezier = this.GetBezier();
            if (bezier is null)
            {
                return null;
            }
            if (isStart)
            {
                // A curve extends along the end derivatives of its cubic. The start derivative is
                // reversed so that the extension lies before the start vertex.
                var dirV = (-bezier.Derivative(0)/*終始点逆向き*/).Normalize();
                start = this.PrevVertex.Position + dirV * targetLength;
                end = this.PrevVertex.Position;// 始点＝先
            }
            else
            {
                var dirV = bezier.Derivative(1).Normalize();
                start = this.NextVertex.Position;// 終点＝元
                end = this.NextVertex.Position + dirV * targetLength;
            }
        }
        return new CEdge(start, end);
    }

    //==================================================================
    // 他の呼び名
    //==================================================================

    [Browsable(false)] public CVertex? StartVertex { get => this.PrevVertex; set => this.PrevVertex = value; }
    /// <summary>
    /// These alternative names all map to PrevVertex, NextVertex, the knobs, Segment or cached
    /// geometry. Every alias with a setter writes through PrevVertex, NextVertex or Segment, so
    /// back-links and segment invalidation still happen.
    /// </summary>
    [Browsable(false)] public CVertex? EndVertex { get => this.NextVertex; set => this.NextVertex = value; }
    [Browsable(false)] public CVertex? Vertex_Start { get => this.PrevVertex; set => this.PrevVertex = value; }
    [Browsable(false)] public CVertex? Vertex_End { get => this.NextVertex; set => this.NextVertex = value; }
    [Browsable(false)] public CVertex? Vertex0 { get => this.PrevVertex; set => this.PrevVertex = value; }
    [Browsable(false)] public CVertex? Vertex1 { get => this.NextVertex; set => this.NextVertex = value; }
    [Browsable(false)] public CVertex? Point0 { get => this.PrevVertex; set => this.PrevVertex = value; }
    [Browsable(false)] public CVertex? Point1 { get => this.NextVertex; set => this.NextVertex = value; }
    [Browsable(false)] public CVertex? Position0 { get => this.PrevVertex; set => this.PrevVertex = value; }
    [Browsable(false)] public CVertex? Position1 { get => this.NextVertex; set => this.NextVertex = value; }
    [Browsable(false)] public CVertex? VertexFirst { get => this.PrevVertex; set => this.PrevVertex = value; }
    [Browsable(false)] public CVertex? VertexLast { get => this.NextVertex; set => this.NextVertex = value; }
    [Browsable(false)] public CVertex? Source { get => this.PrevVertex; set => this.PrevVertex = value; }
    [Browsable(false)] public CVertex? Target { get => this.NextVertex; set => this.NextVertex = value; }
    [Browsable(false)] public CVertex? FromVertex => this.PrevVertex;
    [Browsable(false)] public CVertex? ToVertex => this.NextVertex;
    [Browsable(false)] public CVertex? From => this.PrevVertex;
    [Browsable(false)] public CVertex? To => this.NextVertex;
    [Browsable(false)] public CVertex? V_Fro => this.PrevVertex;
    [Browsable(false)] public CVertex? V_End => this.NextVertex;
    [Browsable(false)] public CVertex? Begin => this.PrevVertex;
    [Browsable(false)] public CVertex? Vertex => this.PrevVertex;
    [Browsable(false)] public CVertex? P0 { get => this.PrevVertex; set => this.PrevVertex = value; }
    [Browsable(false)] public CVertex? P1 { get => this.NextVertex; set => this.NextVertex = value; }
    [Browsable(false)] public CVertex? P3 { get => this.NextVertex; set => this.NextVertex = value; }
    [Browsable(false)] public CVertex? EndState => this.NextVertex;
    [Browsable(false)] public CVertex? EndPoint => this.NextVertex;
    [Browsable(false)] public CObject? AccessPosition => this.PrevVertex;
    [Browsable(false)] public CObject? JunctionPosition => this.NextVertex;
    [Browsable(false)] public Vector2d? StartPosition => this.Start;
    [Browsable(false)] public Vector2d? EndPosition => this.End;
    [Browsable(false)] public Knob? StartKnob => this.PrevKnob;
    [Browsable(false)] public Knob? EndKnob => this.NextKnob;
    [Browsable(false)] public Knob? P0Knob => this.PrevKnob;
    [Browsable(false)] public Knob? P1Knob => this.NextKnob;
    [Browsable(false)] public Knob? ControlA => this.PrevKnob;
    [Browsable(false)] public Knob? ControlB => this.NextKnob;
    [Browsable(false)] public Vector2d? ControlPoint1 => this.PrevKnob?.Position;
    [Browsable(false)] public Vector2d? ControlPoint2 => this.NextKnob?.Position;
    [Browsable(false)] public CSegment? Owner { get => this.Segment; set => this.Segment = value; }
    [Browsable(false)] public CEntity? Entity => this.Path;
    [Browsable(false)] public CSection? Section => this.GetSection();
    [Browsable(false)] public Vector2d[] Points => this.FlattenPoints;
    [Browsable(false)] public Vector2d[] PathVertices => this.FlattenPoints;
    [Browsable(false)] public BoundsD EdgeBounds => this.Bounds;
    [Browsable(false)] public BoundsD NativeBounds => this.LocalBounds;
    [Browsable(false)] public double EdgeLength => this.Length;
    [Browsable(false)] public double SeamLength => this.Length;
    [Browsable(false)] public bool IsStraight => this.IsLine;
    [Browsable(false)] public bool IsHidden => !this.IsVisible;
    [Browsable(false)] public bool IsMirror => this.Segment?.IsMirror == true;
    /// <summary>
    /// Also true for a line or curve whose Length is at or below the IndexConstants threshold.
    /// Reading it computes and caches Length.
    /// </summary>
    [Browsable(false)] public bool IsGeometricEmpty => this.IsPoint || this.Length <= IndexConstants.DoubleConstant(2);
    /// <summary>
    /// Found by searching the owning segment's edge list; -1 when the edge has no segment.
    /// </summary>
    [Browsable(false)] public int Index => this.Segment?.Edges.IndexOf(this) ?? -1;
    [Browsable(false)] public CEdgeType Type => this.EdgeType;

    /// <summary>
    /// The handles of an edge without knobs, kept as angle and magnitude.
    /// </summary>
    [Browsable(false)] public Vector2d? P0Offset { get; set; }
    [Browsable(false)] public Vector2d? P1Offset { get; set; }

    /// <summary>
    /// Display settings copied by Clone onto the new edge; IsDefined and Tag are copied only on the
    /// picking path.
    /// </summary>
    [Browsable(false)] public int DisplayOrder { get; set; }
    [Browsable(false)] public SkiaSharp.SKColor? LineColor { get; set; }
    [Browsable(false)] public byte LineAlpha { get; set; }
    [Browsable(false)] public double LineWidth { get; set; }
    [Browsable(false)] public CLineType LineType { get; set; }
    [Browsable(false)] public double LineScale { get; set; }
    [Browsable(false)] public bool IsDefined { get; set; }
    [Browsable(false)] public object? Tag { get; set; }

    /// <summary>
    /// The cubic of a curved edge, null for a line; setting null turns the edge into a line.
    /// </summary>
    [Browsable(false)]
    public CBezier? Bezier
    {
        // Point and line edges read as null here, while Curve and BaseCurve return the two-point
        // form for a line.
        get => this.IsCurve ? this.GetBezier() : null;
        set
        {
            // Only the control points are taken: both knobs are replaced by new Knob objects, the
            // old ones are released through the setters, and the vertices keep their positions
            // even when value's end points differ.
            this.PrevKnob = value is null ? null : new Knob(value.ControlPoint1);
            this.NextKnob = value is null ? null : new Knob(value.ControlPoint2);
            this.InvalidateGeometry();
        }
    }

    [Browsable(false)] public CBezier? Curve => this.GetBezier();
    [Browsable(false)] public CBezier? BaseCurve => this.GetBezier();

    /// <summary>
    /// TakeSegment through ReverseImpl forward to existing members without extra logic. The
    /// exception is IsEqual2d, which compares two vertex positions within tolerance and is false if
    /// either vertex is null.
    /// </summary>
    public CSegment? TakeSegment() => this.Segment;
    public CSegment? GetSegment() => this.Segment;
    public static CSegment? GetSegment(CEdge edge) => edge.Segment;
    public CPath? TakePath() => this.Path;
    public CVertex? GetStartVertex() => this.PrevVertex;
    public CVertex? GetEndVertex() => this.NextVertex;
    public Vector2d? GetStartNode() => this.Start;
    public Vector2d? GetEndNode() => this.End;
    public IEnumerable<CVertex> GetVertices() => this.Vertices();
    public IEnumerable<Vector2d> GetPoints(int n = 32) => this.GetDividePoints(n);
    public static IEnumerable<Vector2d> EnumeratePoints(CEdge edge, int n = 32) => edge.GetDividePoints(n);
    public IEnumerable<CBezier> DivideByBezier(IEnumerable<Vector2d> positions, double tolerance = 0.2) => this.DivideBezier(positions, tolerance);
    public Vector2d? GetPointAt(double length, bool isStart = true) => this.GetPosition(length, isStart);
    public Vector2d? FromPath(double length, out Vector2d? tangent, out Vector2d? normal, out double? curvature, bool isStart = true)
        => this.GetPosition(length, out tangent, out normal, out curvature, isStart);
    public bool IsNull() => this.IsPoint;
    public bool IsToZeroLength() => this.IsGeometricEmpty;
    public bool IsEqual2d(CVertex? v0, CVertex? v1, double tolerance = 0.0001)
        => v0 is not null && v1 is not null && v0.Position.IsNear(v1.Position, tolerance);
    public void ReverseImpl() => this.Reverse();
    public bool IsOnPosition(Vector2d position) => this.GetNearest(position);
    public void Reset() => this.InvalidateGeometry();

    /// <summary>
    /// Always reports true after invalidating.
    /// </summary>
    public bool Update()
    {
        this.InvalidateGeometry();
        return true;
    }

    /// <summary>
    /// These go through PrevVertex and NextVertex, so the back-links on the vertices are
    /// maintained.
    /// </summary>
    public void SetStartVertex(CVertex? vertex) => this.PrevVertex = vertex;
    public void SetEndVertex(CVertex? vertex) => this.NextVertex = vertex;
    public void ReplaceStart(CVertex? vertex) => this.PrevVertex = vertex;
    public void ReplaceEnd(CVertex? vertex) => this.NextVertex = vertex;

    public CSegment ToSegment() => new CSegment(this);
    /// <summary>
    /// A null vertex leaves that end unset, giving a point edge.
    /// </summary>
    public static CEdge Create(CVertex? v0, CVertex? v1) => new CEdge(v0!, v1!);
    public static CEdge CreateLine(Vector2d p0, Vector2d p1) => new CEdge(p0, p1);
    public static CEdge Create(Vector2d p0, Vector2d p1) => new CEdge(p0, p1);

    /// <summary>
    /// The edge as straight pieces between its flattened points, or as its beziers cut at the given
    /// positions.
    /// </summary>
    public IEnumerable<CBezier> GetBeziers(double appScale = 10d)
        => this.GetFlattenPoints(appScale).Zip(this.GetFlattenPoints(appScale).Skip(1), (p0, p1) => new CBezier(p0, p1));

    /// <summary>
    /// Cuts the real cubic at the given positions through DivideBezier. The overload above instead
    /// returns one straight CBezier per pair of consecutive flattened points, so a line gives one
    /// piece and a point edge none.
    /// </summary>
    public IEnumerable<CBezier> GetBeziers(IEnumerable<Vector2d> positions, double tolerance)
        => this.DivideBezier(positions, tolerance);

    /// <summary>
    /// The crossing with the line start–end nearest to <paramref name="position"/>.
    /// </summary>
    public Vector2d? Intersect(Vector2d start, Vector2d end, Vector2d position, bool isInside = true)
        => this.GetIntersection(start, end, isInside).Select(p => (Vector2d?)p).MinBy(p => p!.Value.Distance(position));

    /// <summary>
    /// Takes the positions of the vertices and knobs of <paramref name="edge"/>, and its cached geometry.
    /// </summary>
    public void CopyGeometryFrom(CEdge edge)
    {
        // Positions are copied only where both edges have the vertex or knob. The caches are then
        // taken from edge instead of being recomputed, which is only correct when the shapes now
        // match.
        if (this.PrevVertex is not null && edge.PrevVertex is not null) this.PrevVertex.Position = edge.PrevVertex.Position;
        if (this.NextVertex is not null && edge.NextVertex is not null) this.NextVertex.Position = edge.NextVertex.Position;
        if (this.PrevKnob is not null && edge.PrevKnob is not null) this.PrevKnob.Position = edge.PrevKnob.Position;
        if (this.NextKnob is not null && edge.NextKnob is not null) this.NextKnob.Position = edge.NextKnob.Position;
        this.CopyCacheFrom(edge);
    }

    /// <summary>
    /// Changed only through SetIsDirty; nothing else in this class reads or clears it.
    /// </summary>
    [Browsable(false)] public bool IsDirty { get; private set; }
    public void SetIsDirty(bool value) => this.IsDirty = value;
}
