using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

/// <summary>
/// The members of the path that its pieces and the other files call and no piece holds.
/// </summary>
public partial class CPath
{
    private bool? isCCW;

    /// <summary>The sampled positions along the path, each joint once; a closed path repeats its start at the end.</summary>
    public IEnumerable<Vector2d> AsPositions(double appScale = 10)
    {
        Vector2d? last = null;
        foreach (var point in Segments.Where(s => s.Edges.Count > 0).SelectMany(s => s.GetFlattenPoints(appScale)))
        {
            if (last is { } previous && previous.IsNear(point, IntConstants.DoubleConstant(39)))
                continue;
            last = point;
            yield return point;
        }
    }

    /// <summary>The vertices carried on the path; a notch is one of them.</summary>
    public IEnumerable<CVertex> Methods => Vertices();

    public IEnumerable<CNotch> GetNotches() => new NotchIterator(IntConstants.IntConstant(55)) { SourcePath = this };

    public bool IsEmpty => Segments.Count == 0 || Segments.All(s => s.Edges.Count == 0);

    public bool IsValid(bool shouldCheckSelfIntersection = false) => !IsEmpty && AsPositions().Skip(1).Any() && (!shouldCheckSelfIntersection || FindSelfIntersections().Count == 0);

    /// <summary>Cached winding; HashIsCCW tells whether it is held.</summary>
    public bool IsCCW { get => isCCW ??= IsCounterClockwise; set => isCCW = value; }

    public bool HashIsCCW { get => isCCW.HasValue; set { if (!value) isCCW = null; } }

    public bool IsClockwise => IsClosed && !IsCounterClockwise;

    public int PositionQuadrant { get; set; }
    public Vector2d? LtRightTangent { get; set; }
    public Vector2d? RtLeftTangent { get; set; }
    public Vector2d? LtCrossPoint { get; set; }
    public Vector2d? RtCrossPoint { get; set; }
    public double MaxX { get; set; }
    public double MaxY { get; set; }

    /// <summary>The path this one was derived from, such as the outline a nesting path follows.</summary>
    public CPath? Source { get; set; }

    /// <summary>Drops what was derived from the geometry, so it is computed again when next read.</summary>
    public void Invalidate()
    {
        cachedEdgeCount = null;
        isCCW = null;
        base.InvalidateGeometry();
        MarkGeometryPending();
    }

    public void Refresh() => UpdateGeometry();
    public void Update() => UpdateGeometry();
    private void UpdatePath() => UpdateGeometry();
    private void UpdateCache() => InvalidateGeometry();
    private void SetIsDirty() => InvalidateGeometry();

    /// <summary>Rebuilds the sections, one a run of edges between notches.</summary>
    internal void ProcessGeometry()
    {
        RefreshDivideByLength();
        IncrementGeometryRevision();
    }

    private List<List<CEdge>> DivideEdgesByLength() => GetEdgeGroup();

    /// <summary>
    /// Neighbouring segments that meet at one position share one vertex. The two ends of the path
    /// are left as they are: a path is closed only where it ends on its own first vertex.
    /// </summary>
    internal void ValidateSegmentJoins()
    {
        for (int i = 1; i < Segments.Count; i++)
            JoinEnds(Segments[i - 1].Edges.Last, Segments[i].Edges.First);
    }

    private static void JoinEnds(CEdge? prev, CEdge? next)
    {
        if (prev?.NextVertex is { } end && next?.PrevVertex is { } start && !ReferenceEquals(end, start)
            && end.Position.IsNear(start.Position, IntConstants.DoubleConstant(2)))
            prev.NextVertex = start;
    }

    public void ChangeClosed(bool isClosed)
    {
        if (isClosed && !IsClosed)
            Closed();
        else if (!isClosed && IsClosed)
            Open(false);
    }

    /// <summary>Opens a closed path at its start: the last edge gets a vertex of its own.</summary>
    public CPath Open(bool isCopy = true)
    {
        var path = isCopy ? Clone() : this;
        if (path.IsClosed && path.Segments[^1].Edges.Last is { } last && last.NextVertex is { } start)
        {
            last.NextVertex = start.Clone();
            path.Invalidate();
        }
        return path;
    }

    private static Vector2d GLocation(CPosition position) => position.Position;

    private static IEnumerable<Vector2d> getEdgeIterator(CEdge edge, int n) => edge.GetDividePoints(n);

    public Vector2d? GetByLength(double length, bool isStart = true) => GetPosition(length, isStart);

    private void SetVertexStartEnd(Vector2d point, ref Vector2d? start, ref Vector2d? end, CEdge? edge)
    {
        edge ??= Edges().FirstOrDefault(e => e.PrevVertex?.Position.IsNear(point) == true || e.NextVertex?.Position.IsNear(point) == true);
        if (edge?.PrevVertex is not { } v0 || edge.NextVertex is not { } v1)
            return;
        var curve = edge.GetBezier();
        start = curve is null ? v1.Position - v0.Position : curve.CalculateDiff(0);
        end = curve is null ? v1.Position - v0.Position : curve.CalculateDiff(1);
    }

    public CPath Reversal(bool isReverse)
    {
        var path = Clone();
        if (isReverse)
            path.Reverse();
        return path;
    }

    public List<CEntity> GetEdgesByPoint(List<Vector2d> points, bool isSelectedOnly) => Divide(points, isSelectedOnly);

    public bool IsOnPath(Vector2d point, double tolerance = 0.01)
        => GetNearest(point, tolerance, out Vector2d? nearest) && nearest.HasValue;

    /// <summary>A thousandth of the path's length, the step GetEdgePoints samples at.</summary>
    public const double DivideLengthPerMille = 0.001;

    /// <summary>Points every lengthRatio of the path's length along its edges, the vertices included.</summary>
    public IEnumerable<Vector2d> GetEdgePoints(double lengthRatio)
    {
        var step = Math.Max(GetLength() * lengthRatio, IntConstants.DoubleConstant(9));
        Vector2d? last = null;
        foreach (var edge in Edges())
        {
            var count = Math.Max(1, (int)Math.Ceiling(edge.Length / step));
            foreach (var point in edge.IsLine ? [edge.Start!.Value, edge.End!.Value] : edge.GetDividePoints(count))
            {
                if (last is { } previous && previous.IsNear(point, IntConstants.DoubleConstant(39)))
                    continue;
                last = point;
                yield return point;
            }
        }
    }

    /// <summary>Joins a chain of paths, each taken forward where isStarts says so.</summary>
    public static CPath Join(List<CPath> paths, List<bool> isStarts, bool isClosed)
    {
        var result = new CPath();
        for (int i = 0; i < paths.Count; i++)
        {
            var path = paths[i].Clone();
            if (!isStarts[i])
                path.Reverse();
            result.Segments.AddRange(path.Segments.ToList());
        }
        result.ValidateSegmentJoins();
        if (isClosed)
            result.ChangeClosed(true);
        return result;
    }
    public List<Vector2d> FreezePoints(VntMode mode)
        => mode == VntMode.Geometry ? Vertices().Select(v => v.Position).ToList() : AsPositions().ToList();

    private static bool IsInsidePolygon(List<Vector2d> polygon, Vector2d point) => Geom2D.IsPointInPolygon(point, polygon.ToArray());

    /// <summary>True when every point of the inner outline lies inside the outer one.</summary>
    private static bool IsInsideDividePolygon(List<Vector2d> outer, List<Vector2d> inner, bool isTouching)
    {
        var polygon = outer.ToArray();
        return inner.Count > 0 && inner.All(p => Geom2D.IsPointInPolygon(p, polygon));
    }

    /// <summary>A point inside the closed path: the middle of the first span a horizontal line cuts.</summary>
    public Vector2d? GetPointInside(double tolerance, bool isClosedOnly = true)
    {
        if (isClosedOnly && !IsClosed)
            return null;
        var polygon = AsPositions().ToList();
        var bounds = BoundsD.Points(polygon);
        for (var y = bounds.MidY; y < bounds.MaxY; y += Math.Max(bounds.Height / 16, tolerance))
        {
            var crossings = new List<double>();
            for (int i = 0; i < polygon.Count; i++)
            {
                var a = polygon[i];
                var b = polygon[(i + 1) % polygon.Count];
                if ((a.Y > y) != (b.Y > y))
                    crossings.Add(a.X + (y - a.Y) / (b.Y - a.Y) * (b.X - a.X));
            }
            crossings.Sort();
            if (crossings.Count >= 2 && crossings[1] - crossings[0] > tolerance)
                return new Vector2d((crossings[0] + crossings[1]) / 2, y);
        }
        return null;
    }

    public bool IsStructureFromVertices => IsPoint;

    public void RemoveFirstVertex()
    {
        if (Segments.First is not { } segment || segment.Edges.First is not { } edge)
            return;
        segment.Edges.Remove(edge);
        if (segment.Edges.Count == 0)
            Segments.Remove(segment, false);
        Invalidate();
    }

    public List<Vector2d> GetResamplePoints(CPath path, List<Vector2d> pathPoints) => GetRatioPoints(path, pathPoints);

    private static IEnumerable<Vector2d> GetResamplePoints((Vector2d, Vector2d) line, int count) => line.DividePoints(count);

    /// <summary>Finishes a path built edge by edge: joins its segments and brings its geometry up to date.</summary>
    public void Create()
    {
        ValidateSegmentJoins();
        UpdateGeometry();
    }

    /// <summary>A path through the vertices, one segment an edge; a closed list ends on its first vertex.</summary>
    public static CPath Create(List<CVertex> vertices)
    {
        var path = new CPath();
        for (int i = 1; i < vertices.Count; i++)
            path.Segments.Add(new CSegment(new CEdge(vertices[i - 1], vertices[i])));
        path.Create();
        return path;
    }

    public bool IsDisassembly => Segments.Count > 1;

    public CPath Clone(Vector2d start, bool isPicking) => Clone(isPicking).Reorder(start);
    /// <summary>The parts the enumerator of the path's vertices lacked.</summary>
    internal sealed partial class PathVertexEnumerator
    {
        IEnumerator<CVertex> IEnumerable<CVertex>.GetEnumerator()
        {
            if (state == -2 && index == Environment.CurrentManagedThreadId)
            {
                state = 0;
                return this;
            }
            return new PathVertexEnumerator(0) { Source = Source };
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ((IEnumerable<CVertex>)this).GetEnumerator();

        void System.Collections.IEnumerator.Reset() => throw new NotSupportedException();

        object System.Collections.IEnumerator.Current => current;
    }

    /// <summary>Points along the path, Distance apart from its start; the parts the enumerator lacked.</summary>
    internal sealed partial class CurvePointEnumerator : IEnumerator<Vector2d>
    {
        private int state;
        private readonly int version;
        private double distance;
        private double travelled;
        private Vector2d current;
        public CPath Path = null!;
        public double Distance;

        public CurvePointEnumerator(int state)
        {
            this.state = state;
            version = Environment.CurrentManagedThreadId;
        }

        public Vector2d Current => current;

        object System.Collections.IEnumerator.Current => current;

        public bool MoveNext()
        {
            if (state == 0)
            {
                travelled = 0;
                state = 1;
            }
            else if (state == 1 && distance > 0)
                travelled += distance;
            else
                return false;
            if (travelled > Path.GetLength() + IntConstants.DoubleConstant(2) || Path.GetPosition(travelled) is not { } point)
            {
                state = -1;
                return false;
            }
            current = point;
            return true;
        }

        public void Reset() => throw new NotSupportedException();

        public void Dispose() => state = -2;
    }

    /// <summary>count + 1 points spread evenly along the path, both ends included.</summary>
    public IEnumerable<Vector2d> SamplePoints(int count)
        => new CurvePointEnumerator(IntConstants.IntConstant(55)) { Path = this, Distance = GetLength() / Math.Max(count, 1) };
    public static CEdge CreateEdge(CVertex start, CVertex end) => new(start, end);

    private static void ProcessOrEdges(CPath path) => path.UpdateGeometry();

    public void UpdatePositions() => UpdateGeometry();

    private void UpdateBounding() => Invalidate();

    public IEnumerable<CVertex> GetVertexs() => Vertices();

    public CSegment? GetFirstLine() => Segments.FirstOrDefault(s => s.IsFirstLine);

    public CSegment? FindSegment(Vector2d position, double tolerance = 0.01) => GetSegment(position, tolerance);

    public List<CEntity> Split(Vector2d position, bool isSelectedOnly = false) => Divide([position], isSelectedOnly);

    /// <summary>The notches on the path; setting a list turns every notch not in it back into a plain vertex.</summary>
    public List<CNotch> Notches
    {
        get => GetNotches().ToList();
        set
        {
            foreach (var notch in GetNotches().Except(value).ToList())
                notch.ToVertex();
            Invalidate();
        }
    }

    public bool IsNotchKnobSectionCollectionEmpty => !GetNotches().Any();

    /// <summary>The notches of the source path carry their settings over to this path's notches, taken in order.</summary>
    public void CopyNotchKnobSectionCollection(CPath source)
    {
        foreach (var (target, origin) in Notches.Zip(source.Notches))
            target.CopyPattern(origin);
    }
    public int CountVertices() => Vertices().Count();

    /// <summary>The direction the path runs in: start to end, or the x axis for a closed path.</summary>
    public Vector2d CurveVector
        => IsClosed || Start is not { } start || End is not { } end || start.IsNear(end) ? Vector2d.UnitX : (end - start).Normalize();

    public List<Vector2d> IntersectionPoints(Vector2d start, Vector2d end, bool isInside = true) => GetIntersection(start, end, isInside);

    public IEnumerable<Vector2d> ToPoints(double appScale = 10) => AsPositions(appScale);

    /// <summary>A path is edited only while it is unlocked and holds an edge.</summary>
    public bool CanOperate() => !IsLocked && !IsEmpty;

    public CVertex? VertexAtPosition(Vector2d position, double tolerance) => GetVertex(position, tolerance);

    private CVertex? InsertBackground(Vector2d point, bool isControl) => Insert(point, isControl);

    private void RefreshOperationRails(CVertex vertex) => vertex.InvalidateGeometry();

    /// <summary>
    /// Finds the edge nearest to the point within the tolerance: its end vertices, the nearest point
    /// on it, the distance to it, whether it starts its segment, the edge's length and its segment.
    /// </summary>
    public bool IsNearEdges(Vector2d point, double tolerance, out CVertex? firstConnectedPoint, out CVertex? lastConnectedPoint,
        out Vector2d? nearPoint, out double distance, out bool isFirst, out double length, out CEdge? edge, out CSegment? segment)
    {
        firstConnectedPoint = lastConnectedPoint = null;
        nearPoint = null;
        distance = double.MaxValue;
        isFirst = false;
        length = 0;
        edge = null;
        segment = null;
        foreach (var candidate in Edges())
        {
            if (!candidate.GetNearest(point, tolerance, out var nearest, out _, out _, out _, out _, out _) || nearest is not { } p)
                continue;
            var d = (p - point).Length;
            if (d > tolerance || d >= distance)
                continue;
            distance = d;
            nearPoint = p;
            edge = candidate;
        }
        if (edge is null)
            return false;
        segment = edge.Segment;
        firstConnectedPoint = edge.PrevVertex;
        lastConnectedPoint = edge.NextVertex;
        isFirst = segment is not null && ReferenceEquals(segment.Edges.First, edge);
        length = edge.Length;
        return true;
    }
    // Other names the program reads the path's parts and state under.

    public SegmentCollection Shapes => Segments;

    public List<CSegment> GetSegments() => Segments.ToList();

    public List<EdgeCollection> EdgeCollection => Segments.Select(s => s.Edges).ToList();

    public IEnumerable<CEdge> GetEdges() => Edges();

    public IEnumerable<CEdge> TakeEdges() => Edges();

    public IEnumerable<CEdge> ShapeEdges => Edges();

    public List<CEdge> AllEdges => Edges().ToList();

    public IEnumerable<CVertex> GetVertices(bool isAll = true) => Vertices();

    private static IEnumerable<CVertex> GetVertices(CEntity entity) => entity is CPath path ? path.Vertices() : [];

    public IEnumerable<CVertex> EnumerateVertices() => Vertices();

    private IEnumerable<CVertex> EnumerateSegmentVertices() => Vertices();

    public IEnumerable<CVertex> CollectVertices() => Vertices();

    public List<CVertex> AllVertices => Vertices().ToList();

    public IEnumerable<CPosition> GetPositions() => Positions();

    public IEnumerable<CPosition> CollectPositions() => Positions();

    public List<CPosition> GetCPositionList() => Positions().ToList();

    public CVertex? FindVertex(Vector2d position, double tolerance = 0.01) => GetVertex(position, tolerance);

    public CSection? GetCurveSection(CEdge? edge) => GetSection(edge);

    public CSection? GetFirstSection() => Sections.FirstOrDefault();

    public CSection? GetLastSection() => Sections.LastOrDefault();

    public CSegment? FirstSegment => Segments.First;

    public CSegment? LastSegment => Segments.Last;

    public int Count => Segments.Count;

    public bool HasSegments => Segments.Count > 0;

    public bool HasEdges => Edges().Any();

    public int PositionTotals => Positions().Count();

    public bool IsOpen => !IsClosed;

    public bool GetIsClosed() => IsClosed;

    public bool IsClosedLoop() => IsClosed;

    public bool IsSingleSegment => Segments.Count == 1;

    public bool IsLinear => Edges().All(e => e.IsLine);

    public bool IsCurved => Edges().Any(e => e.IsCurve);

    public bool IsFullCurved() => Edges().All(e => e.IsCurve);

    public bool IsCircle() => IsClosed && IsFullCurved();

    public bool IsGeometricEmpty => IsEmpty || GetLength() <= IntConstants.DoubleConstant(2);

    public bool IsValidPath() => IsValid();

    public bool Validate() => IsValid();

    public bool IsEnabled => IsVisible && !IsEmpty;

    public bool Invisible => !IsVisible;

    public bool IsHidden => !IsVisible;

    public bool IsReadOnly => IsLocked;

    public bool IsNotch => GetLayerType() == CLayerType.Notch;

    public double PathLength => Length;

    public double Distance => Length;

    public Vector2d? StartPoint => Start;

    public Vector2d? EndPoint => End;

    public Vector2d StartPos => Start ?? Vector2d.Zero;

    public Vector2d? GetStartNode() => Start;

    public Vector2d? GetEndNode() => End;

    public double Right => Bounds.Right;

    public BoundsD TryGetBounds() => IsEmpty ? BoundsD.Empty : GetBounds();

    public BoundsD TakeBounds() => Bounds;

    public void UpdateBounds() => Invalidate();

    public void UnmarkGeometry() => geometryPending = false;

    public void InvalidateChildVerticesLayout() => MarkGeometryPending();

    public IEnumerable<CEntity> GetParents()
    {
        for (var parent = Parent; parent is not null; parent = parent.Parent)
            yield return parent;
    }

    public void SaveDefault() => UpdateGeometry();

    public void MergeSegments() => Create();

    public void Clean() => RemoveSameVertices();

    public void CleanUp() => RemoveSameVertices();

    public void Sanitize() => RemoveSameVertices();

    public void RemoveRedundantVertices() => RemoveSameVertices();

    public void FinalizePath() => Create();

    public void UpdateVertices() => UpdateGeometry();

    public void InitializeGrading() => InitializeGradingPositions();

    public CPath DuplicateNamedCPath() => Clone();

    public CPath ClonePath(bool isPicking) => Clone(isPicking);

    public CPath ConnectedPath(bool isPicking) => Clone(isPicking);

    public CPath GetEntity(bool isPicking) => Clone(isPicking);

    public CPath Close(bool isCopy = true)
    {
        var path = isCopy ? Clone() : this;
        path.ChangeClosed(true);
        return path;
    }

    public void SetClosed(bool isClosed) => ChangeClosed(isClosed);

    public void LineClosed() => ChangeClosed(true);

    public Vector2d? GetPointAtLength(double length, bool isStart = true) => GetPosition(length, isStart);

    public Vector2d? GetPoint(double length, bool isStart = true) => GetPosition(length, isStart);

    public double GetLengthAtPoint(Vector2d position, bool isStart = true) => GetLength(position, isStart);

    public double GetLengthToPosition(Vector2d position, bool isStart = true) => GetLength(position, isStart);

    public double GetLengthFrom(Vector2d position, bool isStart = true) => GetLength(position, isStart);

    public double GetDistanceToPointFromStart(Vector2d position, bool isStart = true) => GetLength(position, isStart);

    public IEnumerable<Vector2d> GetCores(int count = 100) => GetDividePoints(count);

    public IEnumerable<Vector2d> GetDivisions(int count) => GetDividePoints(count);

    public IEnumerable<Vector2d> GetPoints(int count = 32) => GetDividePoints(count);

    public IEnumerable<Vector2d> GetBoundaryPoints(double appScale) => AsPositions(appScale);

    public IEnumerable<Vector2d> AllPoints(double appScale) => AsPositions(appScale);

    public IEnumerable<Vector2d> nodesPolygon(double appScale) => AsPositions(appScale);

    public IEnumerable<Vector2d> BreakArcsToPoints(double appScale) => AsPositions(appScale);

    public List<Vector2d> Flatten(double appScale) => AsPositions(appScale).ToList();

    public IEnumerable<Vector2d> SampleLine(double appScale) => AsPositions(appScale);

    public IEnumerable<Vector2d> GetCornerPoints() => Vertices().Select(v => v.Position);

    /// <summary>The points of the path flattened at appScale.</summary>
    public IEnumerable<Vector2d> Vertices(double appScale) => AsPositions(appScale);

    public Vector2d? GetCenterPoint() => IsEmpty ? null : Bounds.Center();

    public Vector2d? GetExtremeStart() => Start;

    public List<Vector2d> GetIntersections(Vector2d start, Vector2d end, bool isInside = true) => GetIntersection(start, end, isInside);

    public NetTopologySuite.Geometries.Polygon ToPolygon(double appScale) => AsPositions(appScale).CreatePolygon();

    public bool ContainsPoint(Vector2d point) => IsClosed && Geom2D.IsPointInPolygon(point, AsPositions().ToArray());

    public bool ContainsP(Vector2d point) => ContainsPoint(point);

    public bool Encloses(CPath other) => other.AsPositions().All(ContainsPoint);

    public bool IsInsidePoints(IEnumerable<Vector2d> points) => points.All(ContainsPoint);

    public bool IsPointOnBoundary(Vector2d point, double? tolerance) => IsOnPath(point, tolerance ?? IntConstants.DoubleConstant(9));

    public bool PointOnBoundary(Vector2d point, IEnumerable<CEdge> edges) => IsOnPath(point);

    public bool PtOnCurve(Vector2d point) => IsOnPath(point);

    public bool IsNearPoint(Vector2d point, double tolerance) => IsOnPath(point, tolerance);

    private bool ContainsPosition(Vector2d point) => IsOnPath(point);

    public bool TryFindLocation(Vector2d point, double tolerance, out Vector2d? location)
        => GetNearest(point, tolerance, out location) && location.HasValue;

    public bool TryClosestTo(Vector2d point, double tolerance, out Vector2d? location) => TryFindLocation(point, tolerance, out location);

    public CVertex? AppendVertex(Vector2d position, double tolerance) => GetVertex(position, tolerance) ?? Insert(position, false);

    public CVertex? CreateVertex(Vector2d position, bool isGradingPoint) => GetVertex(position) ?? Insert(position, false);

    public CVertex? InsertVertex(Vector2d position, bool isControl) => GetVertex(position) ?? Insert(position, isControl);

    public CVertex? CloseVertex(Vector2d position, bool isControl) => InsertVertex(position, isControl);

    public void AddPoint(Vector2d point, bool isStart, bool isControl, bool allowTheSamePoint) => Add(point, isStart, isControl, allowTheSamePoint);

    public void Add(CSegment segment) => Segments.Add(segment);

    /// <summary>Extends the path with a straight line from its start or end to the point.</summary>
    public CPath ExtendToUsingLine(Vector2d point, bool isStart)
    {
        Add(point, isStart);
        return this;
    }

    /// <summary>Drops what the path derived from the edge before the edge's segment is taken out.</summary>
    public void RemoveEdge(CEdge edge)
    {
        edge.InvalidateGeometry();
        Invalidate();
    }

    public static CPath FromPoints(IEnumerable<Vector2d> points, bool isClosed = false) => CreatePolyline(points.ToArray(), isClosed);

    public static CPath CreateFromPoints(IEnumerable<Vector2d> points, bool isClosed) => FromPoints(points, isClosed);

    /// <summary>The segments chained into one path, each forward where isStarts says so (CSegment.GetPath).</summary>
    public static CPath? Create(List<CSegment> segments, List<bool> isStarts, bool isClosed, bool useClone) => CSegment.GetPath(segments, isStarts, isClosed, useClone);

    public static CPath FromSegment(CSegment segment) => new(segment);

    public static CPath CreateBySegment(CSegment segment) => new(segment);

    public static CSegment CreateByBezier(CBezier bezier) => new(CEdge.CreateByBezier(bezier));

    public void CopyTransform(CEntity origin)
    {
        Layer = origin.Layer;
        LineType = origin.LineType;
        LineWeight = origin.LineWeight;
        Color = origin.Color;
    }

    /// <summary>The state the pieces and symbols the path stands for set on it.</summary>
    public object? Tag { get; set; }
    public int MaterialID { get; set; }
    public int OverlapCount { get; set; }
    public int OverlapType { get; set; }
    public double UScale { get; set; } = 1;
    public double VScale { get; set; } = 1;
    public bool JointForward { get; set; }
    public bool JointInverse { get; set; }
    public bool IsX0 { get; set; }
    public bool IsY0 { get; set; }
    public bool IsGY045 { get; set; }
    public bool IsGY405 { get; set; }
    public bool IsGY090 { get; set; }
    public bool IsInnerBoundary { get; set; }
    public bool IsStroke { get; set; }
    public bool IsFixed { get; set; }
    public bool IsContinuous { get; set; }
    public bool IsRemove { get; set; }
    public bool IsEnd { get; set; }
    public bool IsSingularity { get; set; }
    public bool AllowVertex { get; set; }
    public bool LockedBorder { get; set; }
    public bool IsPlotted { get; set; } = true;
    public double EndWidth { get; set; }
    public double StrokeWidth { get; set; }
    public double OffsetDistance { get; set; }
    public CPath? AllowancePath { get; set; }
    /// <summary>Puts the pieces in this path's place in its piece.</summary>
    public void ReplaceWith(IEnumerable<CPath> paths)
    {
        if (Piece is not { } piece)
            return;
        var list = paths.ToList();
        list.ForEach(p => p.Piece = piece);
        piece.Subtract([this]);
        piece.Union(list);
    }

    /// <summary>The point of the path nearest to point: true when there is one; its segment and edge are given too.</summary>
    public bool CircleContains(Vector2d point, double tolerance, ref Vector2d? perpendicular, ref Vector2d? intersect, ref Vector2d? other,
        ref double? ratio, ref bool boundary, ref double angle, ref CEdge? edge, ref CSegment? segment)
    {
        if (!GetNearest(point, double.MaxValue, out var nearest) || nearest is not { } p)
            return false;
        perpendicular = intersect = p;
        segment = GetSegment(p, tolerance);
        edge = segment?.Edges.FirstOrDefault(e => e.GetNearest(p, tolerance));
        boundary = Start is { } start && start.IsNear(p, tolerance) || End is { } end && end.IsNear(p, tolerance);
        return true;
    }
    private List<CEntity> ConnectedPaths(List<Vector2d> positions, bool isSelectedOnly) => SplitAt(positions, isSelectedOnly);

    /// <summary>The path's normal at half its length, as long as the distance; to the left or the right.</summary>
    public Vector2d? PerpendicularOffset(double distance, bool isLeft)
    {
        GetPosition(GetLength() / 2, out var normal);
        return normal is { } n ? n.Normalize() * (isLeft ? distance : -distance) : null;
    }

    public IEnumerable<CPosition> GetVertexGPositions() => GradingPositions();

    public void CloseVertex(CPath origin, int sampleIndex) => UpdateGRules(origin, sampleIndex);

    public void LinkNestingPath(CPath source) => Source = source;

    /// <summary>Turns the path so it runs from the end nearer the start position to the other.</summary>
    public void SetStartEndDir(Vector2d start, Vector2d end)
    {
        if (Start is { } s && End is { } e && (s - start).Length + (e - end).Length > (s - end).Length + (e - start).Length)
            Reverse();
    }
    /// <summary>Clears the marks that RemoveSameVertices sets on the vertices to remove.</summary>
    private void PrepareVertices()
    {
        foreach (var vertex in Vertices())
            vertex.IsDirty = false;
    }

    /// <summary>Removes the vertices marked dirty.</summary>
    private void RemoveDirectionLocker(bool isDirtyOnly)
    {
        foreach (var vertex in Vertices().Where(v => !isDirtyOnly || v.IsDirty).ToList())
            Remove(vertex);
    }
    public static CPath Create(CSegment segment) => new(segment);

    private void UpdateCorner(CVertex vertex) => vertex.InvalidateGeometry();
    /// <summary>A start position kept with a closed path, such as the point its seam starts from.</summary>
    public Vector2d? StartPosition { get; set; }

    public bool HasStartPosition => StartPosition.HasValue;

    public void SetStartPosition(Vector2d position, bool isUpdate)
    {
        StartPosition = position;
        if (isUpdate)
            Update();
    }

    private Vector2d? GetPosition_Internal(double length, out Vector2d? normal, out Vector2d? tangent, out double? curvature, out CEdge positionEdge, out CSegment positionSegment, bool isStart)
        => GetPosition(length, out tangent, out normal, out curvature, out positionEdge, out positionSegment, isStart);

    /// <summary>The vertex's position after the move when it is moved, its own otherwise.</summary>
    private static Vector2d GetVertexPosition(Dictionary<CVertex, Vector2d> positions, CVertex vertex, ref bool isVisited)
    {
        if (!positions.TryGetValue(vertex, out var position))
            return vertex.Position;
        isVisited = true;
        return position;
    }

    /// <summary>
    /// The edges of a run through the positions, in order: four points an edge (its ends and the
    /// control points of a smooth curve through the neighbouring positions).
    /// </summary>
    private static (List<int>, List<Vector2d>?) GetSortedExtremePoints<T>(List<Vector2d> positions, T detail)
    {
        var indices = new List<int>();
        var points = new List<Vector2d>();
        Vector2d At(int i) => positions[Math.Clamp(i, 0, positions.Count - 1)];
        for (int i = 0; i + 1 < positions.Count; i++)
        {
            indices.Add(i);
            points.AddRange([At(i), At(i) + (At(i + 1) - At(i - 1)) / 6, At(i + 1) - (At(i + 2) - At(i)) / 6, At(i + 1)]);
        }
        return (indices, points);
    }
    public bool OnLine(Vector2d position) => OnLine(position, []);

    /// <summary>A point inside the path's run: the point at half its length.</summary>
    public Vector2d? GetInnerPoint() => GetPosition(GetLength() / 2);

    /// <summary>The points of the offset line a path of Parallel was built from.</summary>
    public List<Vector2d> ParallelGroup { get; set; } = [];

    /// <summary>
    /// The line parallel to the path: each point moved along the path's normal by a distance that
    /// runs from distFirst at the start to distLast at the end, to the left of the path's direction
    /// when isCCW and to the right otherwise. Corners are mitred, so the offset edges meet where
    /// their lines cross. A closed path gives a closed line (a seam allowance around an outline).
    /// </summary>
    public List<CPath> Parallel(double distFirst, double distLast, bool isCCW)
    {
        var points = AsPositions().ToList();
        var closed = IsClosed;
        if (closed && points.Count > 1 && points[0].IsNear(points[^1], IntConstants.DoubleConstant(39)))
            points.RemoveAt(points.Count - 1);
        if (points.Count < 2)
            return [];
        var lengths = new double[points.Count];
        for (int i = 1; i < points.Count; i++)
            lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).Length;
        var total = lengths[^1] + (closed ? (points[0] - points[^1]).Length : 0);
        double DistanceAt(int i) => total <= 0 ? distFirst : distFirst + (distLast - distFirst) * lengths[i] / total;
        var count = points.Count;
        var edgeCount = closed ? count : count - 1;
        // The offset line of each edge: its start and end moved along the edge's normal.
        var lines = new (Vector2d Start, Vector2d End)[edgeCount];
        for (int i = 0; i < edgeCount; i++)
        {
            var a = points[i];
            var b = points[(i + 1) % count];
            var direction = b - a;
            if (direction.Length <= IntConstants.DoubleConstant(39))
                direction = Vector2d.UnitX;
            var normal = direction.Normal(isCCW).Normalize();
            lines[i] = (a + normal * DistanceAt(i), b + normal * DistanceAt((i + 1) % count));
        }
        var result = new List<Vector2d>();
        for (int i = 0; i < count; i++)
        {
            var hasPrev = closed || i > 0;
            var hasNext = closed || i < count - 1;
            if (!hasPrev)
            {
                result.Add(lines[0].Start);
                continue;
            }
            if (!hasNext)
            {
                result.Add(lines[^1].End);
                continue;
            }
            var prev = lines[(i - 1 + edgeCount) % edgeCount];
            var next = lines[i % edgeCount];
            var corner = IntersectLinesUnbounded(prev.Start, prev.End - prev.Start, next.Start, next.End - next.Start);
            result.Add(corner ?? (prev.End + next.Start) * IntConstants.DoubleConstant(6));
        }
        var path = CreatePolyline([.. result], closed);
        path.Layer = Layer;
        path.OffsetDistance = (distFirst + distLast) / 2;
        path.Source = this;
        path.ParallelGroup = result;
        return [path];
    }

    /// <summary>The seam line of a piece of an outline, its width running from distFirst to distLast; cache collects the offset points.</summary>
    internal List<CPath> CreateGradingOffsets(double distFirst, double distLast, bool isOpen, ref List<List<Vector2d>>? cache)
    {
        var result = Parallel(distFirst, distLast, false);
        (cache ??= []).AddRange(result.Select(p => p.ParallelGroup));
        return result;
    }

    private static Vector2d? IntersectLinesUnbounded(Vector2d origin, Vector2d direction, Vector2d otherOrigin, Vector2d otherDirection)
    {
        var denominator = Vector2d.Cross(direction, otherDirection);
        if (Math.Abs(denominator) <= IntConstants.DoubleConstant(48) * direction.Length * otherDirection.Length)
            return null;
        return origin + direction * (Vector2d.Cross(otherOrigin - origin, otherDirection) / denominator);
    }
    /// <summary>The seam line of an outline: the outline offset outward by its vertices' mean seam width.</summary>
    internal static CPath? ToPath(CPath path, CPiece? piece)
    {
        var widths = path.Vertices().Select(v => v.NextDistance).ToList();
        var width = path.OffsetDistance > 0 ? path.OffsetDistance : widths.Count == 0 ? 0 : widths.Average();
        return path.Parallel(width, width, !path.IsCounterClockwise).FirstOrDefault();
    }

    /// <summary>Where the ray from origin along direction first meets the path, within limit (unbounded when null).</summary>
    private static Vector2d? SampleUDistance(CPath path, Vector2d origin, Vector2d direction, double step, double? limit)
    {
        var reach = limit ?? Math.Max(path.Bounds.Length, step) * 2;
        var end = origin + direction.Normalize() * reach;
        return path.GetIntersection(origin, end, true).Where(p => !p.IsNear(origin, IntConstants.DoubleConstant(2)))
            .OrderBy(p => (p - origin).Length).Cast<Vector2d?>().FirstOrDefault();
    }
    private static List<CPath> CreateCornerPaths(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel)
        => BuildCornerPaths(prevOrigin, nextOrigin, prevParallel, nextParallel, true) ?? [];

    private static List<CPath> CreateLinearCornerPaths(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel, bool isStart)
        => BuildParallelPaths(prevOrigin, nextOrigin, prevParallel, nextParallel, isStart) ?? [];

    private static List<CPath> CreatePointCornerPaths(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel, bool isStart)
        => Vertical(prevOrigin, nextOrigin, prevParallel, nextParallel, isStart) ?? [];

    public static List<CPath>? ExtendCurves(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel, bool isStart)
        => BuildCornerPaths(prevOrigin, nextOrigin, prevParallel, nextParallel, isStart);

    public static List<CPath>? Horizontal(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel)
        => BuildParallelPaths(prevOrigin, nextOrigin, prevParallel, nextParallel, true);

    /// <summary>The point of the path nearest to point, when it lies within the tolerance, with what lies there.</summary>
    public bool HitTest(Vector2d point, double tolerance, out Vector2d? hit, out Vector2d? tangent, out Vector2d? normal, out double? parameter,
        out bool inside, out double distance, out CEdge? edge, out CSegment? segment)
    {
        var found = GetNearest(point, tolerance, out hit, out tangent, out normal, out _, out _, out var startLength, out var nearestEdge, out var nearestSegment);
        edge = nearestEdge;
        segment = nearestSegment;
        parameter = found ? startLength / Math.Max(GetLength(), IntConstants.DoubleConstant(2)) : null;
        distance = found && hit is { } h ? (h - point).Length : double.MaxValue;
        inside = found && distance <= tolerance;
        return inside;
    }

    /// <summary>The pieces of a copy of the path cut where it crosses the other path; the whole copy when it does not.</summary>
    public List<CPath> SplitOnIntersections(CPath other, double tolerance)
    {
        var points = GetIntersection(other, true) ?? [];
        var copy = Clone();
        return points.Count == 0 ? [copy] : copy.SplitAt(points, false).OfType<CPath>().ToList();
    }

    /// <summary>The offset from the position to the nearest point of the path.</summary>
    public bool GetClosestCoincidence(Vector2d position, out Vector2d? distanceVector, out Vector2d? nearest, CSegment? except)
    {
        distanceVector = null;
        if (!GetNearest(position, double.MaxValue, out nearest) || nearest is not { } p)
            return false;
        distanceVector = p - position;
        return true;
    }

    /// <summary>Moves the vertex at (or nearest to) the position to the target.</summary>
    public void SetStartPositionOffset(Vector2d position, Vector2d target)
    {
        var vertex = GetVertex(position) ?? Vertices().MinBy(v => (v.Position - position).Length);
        if (vertex is null)
            return;
        vertex.Position = target;
        Invalidate();
    }

    /// <summary>The connection between two pieces: a copy that runs from the first piece's end to the second piece's start.</summary>
    public CPath ConnectVertices(CVertex firstEnd, CVertex secondStart, CVertex connectionEnd, bool atStart)
    {
        var path = Clone();
        if (path.Segments.First?.Edges.First?.PrevVertex is { } start)
            start.Position = firstEnd.Position;
        if (path.Segments.Last?.Edges.Last?.NextVertex is { } end)
            end.Position = secondStart.Position;
        path.Invalidate();
        return path;
    }

    public double GetCenterOffsetDistance(CPath next) => End is { } end && next.Start is { } start ? (start - end).Length / 2 : 0;

    /// <summary>A copy offset by the distance: to the left of the path for a negative distance, to the right otherwise.</summary>
    public CPath? SetOuterOffset(double distance, bool isStart)
    {
        var path = Parallel(Math.Abs(distance), Math.Abs(distance), distance < 0).FirstOrDefault();
        if (path is not null)
            path.OffsetDistance = distance;
        return path;
    }

    /// <summary>Where the lines that continue this path's end and the target's start meet.</summary>
    public Vector2d? GetExtendingIntersection(CPath target, List<Vector2d> endpoints, bool isInside)
    {
        if (Segments.Last?.Edges.Last is not { } last || target.Segments.First?.Edges.First is not { } first
            || last.Start is not { } a || last.End is not { } b || first.Start is not { } c || first.End is not { } d)
            return null;
        return IntersectLinesUnbounded(b, b - a, c, d - c);
    }

    public Vector2d? Extend(CPath target, List<Vector2d> endpoints, bool isInside) => GetExtendingIntersection(target, endpoints, isInside);

    public void Clear()
    {
        Segments.Clear();
        Invalidate();
    }

    public void SwitchToGradePosition(int sizeIndex) => UpdateGrading(sizeIndex);

    /// <summary>The length along the path to the vertex of the index.</summary>
    public double GetLengthAt(int vertexIndex)
    {
        var vertices = Vertices().ToList();
        return vertices.Count == 0 ? 0 : GetLength(vertices[Math.Clamp(vertexIndex, 0, vertices.Count - 1)].Position, true);
    }
    // Splitting and trimming.

    /// <summary>
    /// The pieces of a copy of the path cut at the positions: an open path is divided, a closed one
    /// is cut open at every position.
    /// </summary>
    public List<CEntity> SplitAt(List<Vector2d> positions, bool isSelectedOnly)
        => IsClosed ? Clone().CutAt(positions).Cast<CEntity>().ToList() : Clone().Divide(positions, isSelectedOnly);

    public List<CEntity> SplitAt(Vector2d position, bool isSelectedOnly) => SplitAt([position], isSelectedOnly);

    public List<CEntity> ClipByRay(List<Vector2d> positions, bool isSelectedOnly) => SplitAt(positions, isSelectedOnly);

    public List<CEntity> DividePath(List<Vector2d> positions) => SplitAt(positions, false);

    /// <summary>
    /// The path trimmed at the point: with isStart the part before the point is cut away, otherwise
    /// the part after it. The path itself comes back when the point does not cut it.
    /// </summary>
    public CPath TrimAt(Vector2d point, bool isStart)
    {
        var pieces = SplitAt([point], false).OfType<CPath>().ToList();
        if (pieces.Count < 2)
            return this;
        return isStart ? pieces[^1] : pieces[0];
    }

    /// <summary>The part of the path between the two points.</summary>
    public CPath? GetSubPath((Vector2d First, Vector2d Second) points)
    {
        bool Ends(CPath p, Vector2d a, Vector2d b) => p.Start is { } s && p.End is { } e
            && (s.IsNear(a, IntConstants.DoubleConstant(9)) && e.IsNear(b, IntConstants.DoubleConstant(9)) || s.IsNear(b, IntConstants.DoubleConstant(9)) && e.IsNear(a, IntConstants.DoubleConstant(9)));
        var pieces = SplitAt([points.First, points.Second], false).OfType<CPath>().ToList();
        return pieces.FirstOrDefault(p => Ends(p, points.First, points.Second));
    }

    public CPath? GetSubPath(CSection section) => section.GetPath();

    public static CPath? TrimBetween(CPath path, Vector2d first, Vector2d second) => path.GetSubPath((first, second));

    public void RemoveBreakpoints() => RemoveSameVertices();

    public Vector2d? GetClosestPoint(Vector2d point, out Vector2d? tangent)
    {
        var found = GetNearest(point, double.MaxValue, out var nearest, out tangent, out _, out _, out _, out _, out _, out _);
        return found ? nearest : null;
    }

    public CVertex? GetVertexAt(Vector2d position, double tolerance) => GetVertex(position, tolerance);

    public List<CSection> GetSections() => Sections;

    private static List<CPath> CreatePaths(IEnumerable<CSection> sections) => sections.Select(s => s.GetPath()).OfType<CPath>().ToList();

    /// <summary>The pieces a copy of the path falls into once the segments the predicate picks are taken out.</summary>
    public List<CPath> GetPathsWithout(Func<CSegment, bool> predicate)
    {
        var marks = Segments.Select(predicate).ToList();
        var copy = Clone();
        var segments = copy.Segments.ToList();
        return copy.SplitByPredicate(s => marks[segments.IndexOf(s)]);
    }

    public List<CPath> GetPathsOf(IEnumerable<CSegment> segments)
    {
        var set = segments.ToHashSet();
        return GetPathsWithout(s => !set.Contains(s));
    }

    /// <summary>True when the point lies on the path away from its ends.</summary>
    public bool ExistStrict(Vector2d point, CEdge? except)
        => IsOnPath(point) && !(Start is { } s && s.IsNear(point, IntConstants.DoubleConstant(9))) && !(End is { } e && e.IsNear(point, IntConstants.DoubleConstant(9)));

    public void MergeLines(CSegment firstSegment) => Create();

    public void RenewSegment() => Create();
    public void EquipTo(CPath source)
    {
        CopyTransform(source);
        Piece = source.Piece;
        CommonType = source.CommonType;
    }

    public void SetStartSegment(CSegment segment) => Segments.Rotate(segment);

    /// <summary>Where the ray from the start through the target first meets the path beyond the origin.</summary>
    private Vector2d? FindForward(Vector2d start, Vector2d target, Vector2d origin, bool isInside)
        => SampleUDistance(this, start, target - start, IntConstants.DoubleConstant(7), null);

    public IEnumerable<CSection> GetSectionToLID() => Sections;

    /// <summary>Appends a copy of the other path's segments to this path.</summary>
    public void Join(CPath other)
    {
        Segments.AddRange(other.Clone().Segments.ToList());
        ValidateSegmentJoins();
        Invalidate();
    }

    public void InsertClosingLine(bool isControl)
    {
        if (!IsClosed)
            Closed(isControl);
    }

    /// <summary>Takes out a closing line, the last segment of a closed path when it is one straight edge.</summary>
    public void RemoveClosingLineIf()
    {
        if (IsClosed && Segments.Count > 1 && Segments[^1] is { IsLine: true } last)
        {
            Segments.Remove(last, false);
            Invalidate();
        }
    }

    public List<Vector2d>? GetIntersectsAll(CPath other, bool isInside) => GetIntersection(other, isInside);

    public void AdjustLine(CPath topPath, CPath bottomPath, int sampleIndex) => UpdateGRules(topPath, bottomPath, sampleIndex);

    /// <summary>The pieces of the path cut where the tool paths cross it.</summary>
    public List<CPath> Divide(List<CPath> tools, bool isSelectedOnly, bool isUpdate)
        => SplitAt(tools.SelectMany(t => GetIntersection(t, true) ?? []).ToList(), isSelectedOnly).OfType<CPath>().ToList();

    private Dictionary<CVertex, Vector2d> GetGradingRulesWithGradedOffsetFixed(CSection section, Vector2d start, Vector2d end)
        => BuildVertexFrames(section.Edges, start, end).ToDictionary(p => p.Key, p => p.Value - p.Key.Position);

    private Dictionary<CVertex, Vector2d> GetVertexDisplacements(List<CEdge> edges, Vector2d start, Vector2d end) => BuildVertexFrames(edges, start, end);
    public CVertex? SearchVertex(Vector2d position, double tolerance) => GetVertex(position, tolerance);

    public CPath Shift(Vector2d position, bool isCCW) => Reorder(position, isCCW);

    public void UpdateFirstVertex() => Update();

    public CSegment? GetBasePosition(Vector2d position, double? tolerance) => GetSegment(position, tolerance);

    public void UpdateAllVertexIndex(bool isUpdate) => Invalidate();

    public void ResetSegments() => Create();

    /// <summary>The path a nesting outline was merged from.</summary>
    public CPath? NestingPath { get => Source; set => Source = value; }
    // Grading.

    /// <summary>
    /// The rules of a position between two graded ones: each size's rule interpolated by where the
    /// position falls along the line from start to end.
    /// </summary>
    private static List<CGRule> ComputeGRules(CPosition position, CPosition? start, CPosition? end, int sampleIndex)
    {
        if (start is null || end is null || start.GRules.Count == 0 || start.GRules.Count != end.GRules.Count)
            return [];
        var axis = end.Position - start.Position;
        var lengthSquared = axis.LengthSquared();
        var t = lengthSquared <= IntConstants.DoubleConstant(51) ? 0 : Math.Clamp(Vector2d.Dot(position.Position - start.Position, axis) / lengthSquared, 0, 1);
        return start.GRules.Zip(end.GRules, (a, b) => new CGRule { Type = a.Type, X = a.X + (b.X - a.X) * t, Y = a.Y + (b.Y - a.Y) * t }).ToList();
    }

    /// <summary>The sections of this path whose ends lie on the other path.</summary>
    public List<CSection> ComputeGSection(CPath other)
        => Sections.Where(s => s.Start is { } a && s.End is { } b && other.IsOnPath(a) && other.IsOnPath(b)).ToList();

    public bool GetTargetInfo(Vector2d position, double tolerance, out Vector2d? nearest, out Vector2d? tangent, out Vector2d? normal,
        out double? curvature, out bool isStart, out double startLength, out CEdge edge, out CSegment segment)
        => GetNearest(position, Math.Max(tolerance, IntConstants.DoubleConstant(9)), out nearest, out tangent, out normal, out curvature, out isStart, out startLength, out edge, out segment);

    public bool TryGetTargetInfo(Vector2d position, double tolerance, out Vector2d? nearest, out Vector2d? tangent, out Vector2d? normal,
        out double? curvature, out bool isStart, out double startLength, out CEdge edge, out CSegment segment)
        => GetTargetInfo(position, tolerance, out nearest, out tangent, out normal, out curvature, out isStart, out startLength, out edge, out segment);

    public CSection? GetGradingSection(CEdge? edge) => GetSection(edge);

    public CSection? GetBiasSection(object? key) => key switch
    {
        CEdge edge => GetSection(edge),
        CSection section => section,
        _ => null,
    };

    public CPosition? FindGradingPosition(Vector2d position, double tolerance)
        => Positions().FirstOrDefault(p => p.Position.IsNear(position, Math.Max(tolerance, IntConstants.DoubleConstant(39))));

    public CPosition? TryFindGradingPosition(Vector2d position, double tolerance) => FindGradingPosition(position, tolerance);

    /// <summary>Derives the rules of every defined position from its graded neighbours.</summary>
    public void UpdateGRules()
    {
        foreach (var position in Positions().ToList())
            UpdateGRules(position);
    }
    // Extending and trimming against other paths.

    public bool GetTRatio(Vector2d position, double tolerance, out Vector2d? nearest, out Vector2d? tangent, out Vector2d? normal,
        out double? curvature, out bool isStart, out double startLength, out CEdge edge, out CSegment segment)
        => GetNearest(position, tolerance, out nearest, out tangent, out normal, out curvature, out isStart, out startLength, out edge, out segment);

    public CPath? ExtendSinglePath(double length, bool isStart) => Extend(length, isStart);

    public static CSegment? ExtendSegment(CSegment segment, double targetLength, bool isStart) => segment.Extend(targetLength, isStart);

    public static CBezier ExtendBezier(CBezier bezier, double length, bool isStart) => bezier.Extend(length, isStart);

    public Vector2d? GetPositionAtLength(double length, bool isStart = true) => GetPosition(length, isStart);

    public static CPath CreatePath(CSegment segment) => new(segment);

    /// <summary>A path a segment, each a copy.</summary>
    public static List<CPath> SplitIntoSinglePaths(CPath path, bool isPicking)
        => path.Segments.Where(s => !s.IsExcluded).Select(s => new CPath(s.Clone(isPicking))).ToList();

    public IEnumerable<CEdge> AllSegmentsEdges0 => Edges();

    /// <summary>The crossing of the path with the target nearest to the point.</summary>
    public static Vector2d? SearchIntersection(CPath path, CPath target, Vector2d point, bool isInside)
        => (path.GetIntersection(target, isInside) ?? []).OrderBy(p => (p - point).Length).Cast<Vector2d?>().FirstOrDefault();

    public static CPath? SplitPathByPosition(CPath path, Vector2d position, bool isStart) => path.TrimAt(position, isStart);

    public static CPath? SplitPathByLength(CPath path, double length, bool isStart) => path.Extend(length, isStart);

    public static List<Vector2d> GetTargetPathIntersectionPoints(CPath path, CPath target, bool isInside) => path.GetIntersection(target, isInside) ?? [];

    /// <summary>Where the line from start to end meets the target, nearest to the point.</summary>
    public static Vector2d? FindRayIntersection(CPath target, Vector2d start, Vector2d end, Vector2d point, bool isInside)
        => target.GetIntersection(start, end, isInside).OrderBy(p => (p - point).Length).Cast<Vector2d?>().FirstOrDefault();

    public void ClearSmooth()
    {
        foreach (var segment in Segments)
            segment.IsSmooth = false;
    }

    public List<CPath> GetSmoothPaths(bool isPicking) => GetPathsOf(Segments.Where(s => s.IsSmooth));

    public List<CPath> GetNonSmoothPaths(bool isPicking) => GetPathsWithout(s => s.IsSmooth);

    /// <summary>Gives each piece cut from the origin the grading rules of the origin's positions.</summary>
    public static void SetArcs(CPath origin, List<Vector2d> intersections, List<CPath> pieces, int sampleIndex)
    {
        foreach (var piece in pieces)
            piece.UpdateGRules(origin, sampleIndex);
    }

    private static bool IntersectsWith(NetTopologySuite.Geometries.Polygon a, NetTopologySuite.Geometries.Polygon b, double tolerance)
        => tolerance > 0 ? a.Buffer(tolerance).Intersects(b) : a.Intersects(b);

    /// <summary>The path trimmed where it first (isStart) or last crosses the other path.</summary>
    public CPath GetSplitPath(CPath other, bool isStart)
    {
        var points = GetIntersection(other, true) ?? [];
        if (points.Count == 0)
            return this;
        var point = isStart ? points.MinBy(p => GetLength(p, true)) : points.MaxBy(p => GetLength(p, true));
        return TrimAt(point, isStart);
    }

    /// <summary>A copy running clockwise (or counter-clockwise when isCCW).</summary>
    public CPath AdjustClockwise(bool isCCW)
    {
        var path = Clone();
        if (path.IsClosed && path.IsCounterClockwise != isCCW)
            path.Reverse();
        return path;
    }

    public List<Vector2d> Interject(CObject obj, bool isInside) => GetIntersection(obj, isInside) ?? [];
    public CPath GetSplitPath(double addLength, bool isStart) => Extend(Length + addLength, isStart) ?? this;

    public void GetClosestPointOnCurve(Vector2d point, ref Vector2d? tangent, ref Vector2d? normal, CSegment? except)
    {
        if (GetNearest(point, double.MaxValue, out _, out var t, out var n, out _, out _, out _, out _, out _))
        {
            tangent = t;
            normal = n;
        }
    }

    /// <summary>The part of the path between the two points.</summary>
    public CPath? GetSegment(List<Vector2d> points) => points.Count == 2 ? GetSubPath((points[0], points[1])) : null;

    /// <summary>The path's parallel line at the distance, to its right.</summary>
    public CPath? Offset(double distance) => Parallel(distance, distance, false).FirstOrDefault();

    public CPath? ExtendToLength(double targetLength, bool isStart) => Extend(targetLength, isStart);
    /// <summary>Rounds the corner at the vertex.</summary>
    public void CreateCurveFillet(CVertex vertex, bool isUpdate, bool isRound)
    {
        vertex.CornerType = CCornerType.Round;
        Invalidate();
    }

    /// <summary>Tries the candidate seam width in place of the offset.</summary>
    public void ComputeMinimumClearance(double offset, double candidate) => OffsetDistance = candidate;
    // Editing sections and grain lines (CPath.Edit).

    private void SetLines(Vector2d point) => InsertVertex(point, true);

    private void SetOutsideLines(Vector2d point) => InsertVertex(point, false);

    private static void SetEmptyEdge(CPath path) => path.Invalidate();

    private static void SetLine(CVertex vertex, Vector2d position) => vertex.Position = position;

    private static void Combine(CPath path) => path.Create();

    public void Combine(Vector2d point, bool isControl) => InsertVertex(point, isControl);

    private IEnumerable<(CVertex, Vector2d)> GetSemiVertices(List<CEdge> edges, Vector2d start, Vector2d end)
        => BuildVertexFrames(edges, start, end).Select(p => (p.Key, p.Value));

    /// <summary>The grain path an edge of this path belongs to: this path.</summary>
    public CPath? GetGrainPath(CEdge edge) => edge.Segment is { } segment && Segments.IndexOf(segment) >= 0 ? this : null;

    private static ArrangeType GetArrangeType(CPath path) => path.IsLinear ? ArrangeType.Polyline : ArrangeType.Curve;

    public static CPath CreatePath(List<Vector2d> points, bool isClosed) => isClosed ? CreatePolyline([.. points], true) : CreateCurve([.. points]);

    private static void Debug(CPath path) => debugLog?.AppendLine($"path: {path}");

    public void SetSectionLineColor(SkiaSharp.SKColor color) => Color = color;

    // Self-intersection (CPath.Intersection).

    /// <summary>The points where two segments of the path that are not neighbours cross or touch.</summary>
    public List<SelfIntersectionHit> FindSelfIntersections()
    {
        var hits = new List<SelfIntersectionHit>();
        var count = Segments.Count;
        for (int i = 0; i < count; i++)
        {
            for (int j = i + 1; j < count; j++)
            {
                var neighbours = j == i + 1 || IsClosed && i == 0 && j == count - 1;
                foreach (var point in Segments[i].GetIntersection(Segments[j], out _, out _, true))
                {
                    var isJoint = Segments[i].Start is { } a && a.IsNear(point, IntConstants.DoubleConstant(9)) || Segments[i].End is { } b && b.IsNear(point, IntConstants.DoubleConstant(9));
                    if (neighbours && isJoint)
                        continue;
                    if (!hits.Any(h => h.Position.IsNear(point, IntConstants.DoubleConstant(9))))
                        hits.Add(new SelfIntersectionHit(Segments[i], Segments[j], point, isJoint ? SelfIntersectionKind.Touch : SelfIntersectionKind.Crossing));
                }
            }
        }
        return hits;
    }

    private IEnumerable<Vector2d> GetApproximatePositions(double epsilon) => AsPositions(epsilon);

    private bool GetEdgePosition(Vector2d position, double maxDistance, out Vector2d? point)
    {
        var found = GetNearest(position, maxDistance, out point);
        return found && point.HasValue;
    }

    private bool GetEdgePosition(Vector2d position, double maxDistance, out Vector2d? point, out Vector2d? tangent, out Vector2d? normal,
        out double? curvature, out bool isStart, out double startLength, out CEdge edge, out CSegment segment)
        => GetNearest(position, maxDistance, out point, out tangent, out normal, out curvature, out isStart, out startLength, out edge, out segment);

    public bool GetValueByEnum(CurveMaskEnum mask) => mask == CurveMaskEnum.IsClosed && IsClosed;

    public void CopyAttribute(CPath source) => EquipTo(source);
    public bool RemoveVertex(CVertex vertex) => Remove(vertex);

    // Seam corners (CPath+Generate).

    /// <summary>A copy lengthened (or shortened) to the length at its end, or at its start when isStart.</summary>
    public CPath Duplicate(double length, bool isStart = false) => Clone().Extend(length, isStart) ?? Clone();

    /// <summary>The gap between this path's end and the other path's start.</summary>
    public double GetDistance(CPath other) => End is { } end && other.Start is { } start ? (start - end).Length : 0;

    /// <summary>Where the two paths, or the lines that continue them, cross nearest to the candidates.</summary>
    private static Vector2d? FindCrossing(CPath first, CPath second, List<Vector2d> candidates, bool isInside)
        => Get.DoesOverlap(first, second, candidates, isInside) ?? first.GetExtendingIntersection(second, candidates, isInside);

    private static List<CPath>? FlipJoin(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel, bool isStart)
        => BuildParallelPaths(prevOrigin, nextOrigin, prevParallel, nextParallel, isStart);

    private static List<CPath> FlipCross(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel)
        => Extend(prevOrigin, nextOrigin, prevParallel, nextParallel);
    // Members other parts of the model call.

    public CPath ResetPosition(Vector2d start, bool isCCW) => Reorder(start, isCCW);

    public bool IsClose { get => IsClosed; set => ChangeClosed(value); }

    public static CPath Create(IEnumerable<Vector2d> points, bool isClosed = false) => CreatePolyline(points.ToArray(), isClosed);

    /// <summary>Gives the start its own vertex, so the path no longer closes on it.</summary>
    public void DetachStart()
    {
        if (Segments.First?.Edges.First is { PrevVertex: { } start } first && IsClosed)
        {
            first.PrevVertex = start.Clone();
            Invalidate();
        }
    }

    /// <summary>Gives the end its own vertex, so the path no longer closes on it.</summary>
    public void DetachEnd()
    {
        if (Segments.Last?.Edges.Last is { NextVertex: { } end } last && IsClosed)
        {
            last.NextVertex = end.Clone();
            Invalidate();
        }
    }

    /// <summary>Removes the edges of no length; the count of edges removed.</summary>
    public int NormalizeZeroLengthSections()
    {
        var before = Edges().Count();
        RemoveSameVertices();
        return before - Edges().Count();
    }

    /// <summary>The outline with its notches drawn in, as nesting reads it; null when it has none.</summary>
    public static CPath? GetNotchConversionPath(CPath path, CPiece piece)
    {
        path.GetNestingPoints(out var nestPath);
        return nestPath;
    }

    public CPath? FitTo(CPiece piece)
    {
        Piece = piece;
        return this;
    }

    public bool GetNearestPointAndDirection(Vector2d point, double maxDistance, out Vector2d? nearest, out Vector2d? direction)
        => GetNearest(point, maxDistance, out nearest, out direction, out _, out _, out _, out _, out _, out _);

    public void UpdateTag() => Invalidate();

    public void UpdateArrowSymbols() => Invalidate();

    public CPath pathPolygon() => IsClosed ? Clone() : CreatePolyline(AsPositions().ToArray(), true);

    public List<CEntity> findChildPaths(List<Vector2d> positions, bool isSelectedOnly) => SplitAt(positions, isSelectedOnly);

    public CVertex? V0 => Segments.First?.Edges.First?.PrevVertex;

    public CVertex? Vn => Segments.Last?.Edges.Last?.NextVertex;

    /// <summary>The vertex in the middle of the path's run.</summary>
    public CVertex? VTransform => Vertices().ElementAtOrDefault(CountVertices() / 2);

    public bool HasNonMathics() => Edges().Any(e => e.IsPoint);

    public CPath ToContourPaths() => Clone();

    public List<CEntity> DividePath(Vector2d position) => SplitAt([position], false);

    public bool IsOverlap(CObject obj, double tolerance) => IsOverlapLine(obj, tolerance);

    public List<Vector2d> IsOverlap(CEntity entity, bool isInside) => GetIntersection(entity, isInside) ?? [];

    public CLayer GetLayer() => Layer;

    public void Flip() => Reverse();

    public void Invert() => Reverse();

    /// <summary>The text when it stands inside the closed path; otherwise it is given back as outside.</summary>
    public List<CEntity> GetInsideText(CText text, out List<CEntity> outsideEntities)
    {
        var inside = ContainsPoint(text.Position);
        outsideEntities = inside ? [] : [text];
        return inside ? [text] : [];
    }

    public List<CEntity> GetInsideCell(CSymbol cell, out List<CEntity> outsideEntities)
    {
        var inside = ContainsPoint(cell.Bounds.Center());
        outsideEntities = inside ? [] : [cell];
        return inside ? [cell] : [];
    }

    /// <summary>Whether a piece of an entity lies inside the closed path: a path by its middle point, anything else by all its positions.</summary>
    public bool IsInsidePoints(CEntity entity)
        => entity is CPath path ? path.GetInnerPoint() is { } middle && ContainsPoint(middle) : entity.Positions().All(p => ContainsPoint(p.Position));

    /// <summary>Where the path crosses the other paths (itself left out); targets and tools collect what was met.</summary>
    public List<Vector2d> difference(List<CPath> paths, ref List<CObject>? targets, ref List<CObject>? tools, bool isInside)
    {
        var result = new List<Vector2d>();
        foreach (var other in paths.Where(p => !ReferenceEquals(p, this)))
        {
            result.AddRange(GetIntersection(other, out var t, out var o, isInside) ?? []);
            (targets ??= []).AddRange(t ?? []);
            (tools ??= []).AddRange(o ?? []);
        }
        return result;
    }

    public bool Closest(Vector2d position, double maxDistance, out Vector2d? nearest, out Vector2d? tangent, out Vector2d? normal,
        out double? curvature, out bool isStart, out double startLength, out CEdge edge, out CSegment segment)
        => GetNearest(position, maxDistance, out nearest, out tangent, out normal, out curvature, out isStart, out startLength, out edge, out segment);

    /// <summary>The point the distance along the path from its start, or from its end.</summary>
    public Vector2d? NearestPoint(double distance, bool isStart) => GetPosition(distance, isStart);

    public CSection[] Seams => Sections.ToArray();

    public double SeamLength => Sections.Sum(s => s.Length);

    public List<List<CEdge>> GetSimilarSeams() => GetEdgeGroup();

    public List<List<CEdge>> ComputeSectionEdges() => GetEdgeGroup();

    public bool HasSection => Sections.Count > 0;

    public void SetParent(CEntity? parent) => Parent = parent;

    /// <summary>The paths chained into one; null when they do not form one chain.</summary>
    public static CPath? Merge(List<CPath> paths, List<CPath> others, bool isClosed)
    {
        var all = paths.Concat(others).ToList();
        var groups = GetGroup(all);
        return groups.Count == 1 ? Join(groups[0].Item1, groups[0].Item2, isClosed || groups[0].Item3) : null;
    }

    /// <summary>The path as a NetTopologySuite geometry: a linear ring when closed, a line string when open, empty without two points.</summary>
    public NetTopologySuite.Geometries.Geometry ToGeometry()
    {
        var factory = NetTopologySuite.NtsGeometryServices.Instance.CreateGeometryFactory();
        var coordinates = AsPositions().Select(p => p.ToCoordinate()).ToList();
        if (coordinates.Count < 2)
            return factory.CreateLineString();
        if (IsClosed && coordinates.Count >= 3)
        {
            if (!coordinates[0].Equals2D(coordinates[^1]))
                coordinates.Add(coordinates[0].Copy());
            return factory.CreateLinearRing(coordinates.ToArray());
        }
        return factory.CreateLineString(coordinates.ToArray());
    }

    public NetTopologySuite.Geometries.Geometry Shape => ToGeometry();

    public CSegment? MirrorLine => MirrorSegment;

    /// <summary>A new path without segments.</summary>
    public static CPath Empty => new();

    /// <summary>A straight line from start to end.</summary>
    public CPath(Vector2d start, Vector2d end) : this(CSegment.CreateLine(start, end)) { }

    /// <summary>A copy of source, as Clone makes it, with source's settings.</summary>
    public CPath(CPath source, bool isPicking) : this(source.Clone(isPicking).Segments.ToList(), source.IsClosed) => EquipTo(source);

    /// <summary>A path chained from the pieces, each forward where isStarts says so.</summary>
    public CPath(List<CPath> paths, List<bool> isStarts, bool isClosed) : this()
    {
        Segments.AddRange(Join(paths, isStarts, isClosed).Segments.ToList());
        Invalidate();
    }

    /// <summary>A path is walked segment by segment.</summary>
    public IEnumerator<CSegment> GetEnumerator() => Segments.GetEnumerator();

    private CStyle? style;

    /// <summary>The path's drawing style; its path type follows the path.</summary>
    public override CStyle Style
    {
        get
        {
            style ??= new CStyle();
            style.PathType = PathType;
            return style;
        }
        set => style = value;
    }
}

/// <summary>How a path is drawn: its line width and the kind of path it is.</summary>
public sealed class CStyle
{
    public CPathType PathType { get; set; }

    public double LineWidth { get; set; } = 1.0;

    public static CStyle FromSettings(CSettings settings) => new() { LineWidth = settings.LineWidth };

    /// <summary>The style of an entity that has none of its own; callers take a clone.</summary>
    public static CStyle Default { get; } = new();

    public CStyle Clone() => (CStyle)MemberwiseClone();
}

/// <summary>The kinds of a grain line's arrangement.</summary>
public enum ArrangeType
{
    Polyline,
    Curve,
}

/// <summary>The flags of a curve that GetValueByEnum reads.</summary>
public enum CurveMaskEnum
{
    IsClosed,
}


/// <summary>Which line of a piece a notch is read from.</summary>
public enum EMarginLine
{
    CUTTING,
    SEWING,
}


public enum VntMode
{
    Geometry,
    Render,
}

