/*
 * Holds an ordered list of edges and derives from them the section's kind, its end vertices and
 * points, and its geometry. Bounds, length and a SkiaSharp path are computed on first read and
 * cached until InvalidateGeometry clears them. Each geometry getter reads the owning path's SKPath
 * before consulting its own cache. The sampling methods walk the edges to produce points: bezier
 * start points, per-edge divide points, evenly spaced points by distance, and points mapped from
 * another section by length ratio.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using SkiaSharp;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CSection : CObject, IDirectionObject
{
    /// <summary>
    /// Edges returns this list itself, so changes made through it are not reflected in the cached
    /// values below until InvalidateGeometry runs.
    /// </summary>
    private readonly List<CEdge> edges = [];
    /// <summary>
    /// These three caches are filled on first read and reset together by InvalidateGeometry.
    /// </summary>
    private BoundsD? boundsCache;
    private double? lengthCache;
    private SKPath? skPathCache;

    public CSection()
    {

    }

    public CSection(IEnumerable<CEdge> edges)
    {
        // The sequence is enumerated once and its edges are copied into the section's own list.
        this.edges.AddRange(edges);
    }

    public override string ToString()
    {
        return $@"{Name}
{SectionType}
{FirstVertex}
{LastVertex}";
    }

    [Category("Attribute")]
    [Display(Order = 11)]
    public CPath? Path
    {
        // Comes from the first edge only, so it is null for a section with no edges.
        get => Edges.FirstOrDefault()?.Path;
    }

    /// <summary>The radius of the circle through the section's start and the points 1 and 2 along it; 0 where it runs straight.</summary>
    [Browsable(false)]
    public double Radius0 => RadiusAt(true);

    /// <summary>The same radius at the section's end.</summary>
    [Browsable(false)]
    public double RadiusN => RadiusAt(false);

    /// <summary>
    /// Samples positions at distances 0, 1 and 2 from the chosen end and returns their circumradius
    /// abc/(2·|cross|). For example, with a=(0,0), b=(1,0) and c=(1,1), the sides are 1, 1 and √2
    /// and the cross product is 1, giving about 0.707. Nearly collinear samples, or any sample that
    /// cannot be found, give 0.
    /// </summary>
    private double RadiusAt(bool isStart)
    {
        if (GetPosition(0, isStart) is not { } a || GetPosition(1, isStart) is not { } b || GetPosition(2, isStart) is not { } c)
        {
            return 0;
        }

        var cross = Math.Abs((b - a).Cross(c - a));
        return cross < 1e-9 ? 0 : (b - a).Length * (c - b).Length * (c - a).Length / (2 * cross);
    }

    [Category("Attribute")]
    [Display(Name = "Section Type", Order = 12)]
    public CSectionType SectionType
    {
        // The checks run in this order, so a section that passes IsCurve is reported as Curve even
        // if it would also pass IsPolyline. A section with no edges falls through to Path.
        get => IsPoint ? CSectionType.Point :
              IsLine ? CSectionType.Line :
              IsCurve ? CSectionType.Curve :
              IsPolyline ? CSectionType.Polyline :
              CSectionType.Path;
    }

    [Browsable(false)]
    public bool IsPoint
    {
        get => Edges.Count == 1 && Edges[0].IsPoint;
    }

    [Browsable(false)]
    public bool IsLine
    {
        get => Edges.Count == 1 && Edges[0].IsLine;
    }

    [Browsable(false)]
    public bool IsCurve
    {
        get => IsClosedLoop();
    }

    /// <summary>
    /// Returns true only when the last edge has an end vertex, no edge is a line, every edge has a
    /// Vertex1, and no Vertex1 other than the last edge's end vertex has IsCenter set. With no
    /// edges, it returns false.
    /// </summary>
    private bool IsClosedLoop()
    {
        if (Edges.LastOrDefault()?.Vertex1 is not { } lastVertex)
        {
            return false;
        }

        foreach (CEdge edge in Edges)
        {
            if (edge.IsLine)
            {
                return false;
            }

            if (edge.Vertex1 is not { } vertex1)
            {
                return false;
            }

            if (!ReferenceEquals(vertex1, lastVertex) && vertex1.IsCenter)
            {
                return false;
            }
        }

        return true;
    }

    [Browsable(false)]
    public bool IsPolyline
    {
        // Needs at least two edges, none of which reports IsCurve.
        get => Edges.Count > 1 && !Edges.Any(static e => e.IsCurve);
    }

    [Browsable(false)]
    public bool IsPath
    {
        // Requires more than one edge, so an empty section is not IsPath even though SectionType
        // reports Path for it.
        get => Edges.Count > 1 && !IsPoint && !IsLine && !IsCurve && !IsPolyline;
    }

    [Category("Attribute")]
    [Display(Name = "First Edge", Order = 14)]
    public CEdge? FirstEdge
    {
        get => Edges.Count > 0 ? Edges[0] : null;
    }

    [Category("Attribute")]
    [Display(Name = "Last Edge", Order = 15)]
    public CEdge? LastEdge
    {
        get => Edges.Count > 0 ? Edges[^1] : null;
    }

    [Category("Attribute")]
    [Display(Name = "First Vertex", Order = 16)]
    public CVertex? FirstVertex
    {
        // Non-null edges can still carry a null Vertex0 or Vertex1, so these can be null even when
        // the section has edges.
        get => Edges.Count > 0 ? Edges[0].Vertex0 : null;
    }

    [Category("Attribute")]
    [Display(Name = "Last Vertex", Order = 17)]
    public CVertex? LastVertex
    {
        get => Edges.Count > 0 ? Edges[^1].Vertex1 : null;
    }

    [Category("Attribute")]
    [Display(Name = "Start Point", Order = 18)]
    public Vector2d? Start
    {
        get => FirstEdge is { } firstEdge ? firstEdge.Start : null;
    }

    [Category("Attribute")]
    [Display(Name = "End Point", Order = 19)]
    public Vector2d? End
    {
        get => LastEdge is { } lastEdge ? lastEdge.End : null;
    }

    [Category("Attribute")]
    [Display(Order = 20)]
    public Vector2d? Mid
    {
        // Measured from the start along the full cached Length.
        get => GetPosition(Length * 0.5, true);
    }

    [Category("Attribute")]
    [Display(Name = nameof(IsMirror), Order = 31)]
    [Editable(false)]
    public bool IsMirror
    {
        // True only for a single line edge whose segment reports IsMirror.
        get => Edges.Count == 1 &&
               Edges[0].IsLine &&
               Edges[0].Segment is { } segment &&
               segment.IsMirror;
    }

    [Browsable(false)]
    public List<CEdge> Edges
    {
        get => edges;
    }

    [Category("Geometry")]
    [Display(Order = 0)]
    public BoundsD Bounds
    {
        get
        {
            if (Path is { } path)
            {
                _ = path.SKPath;
            }

            // An empty section yields BoundsD.Empty, the starting value of the union.
            return boundsCache ??= ComputeBounds();
        }
    }

    private BoundsD ComputeBounds()
    {
        BoundsD bounds = BoundsD.Empty;
        Edges.ForEach(arg =>
        {
            bounds = BoundsD.Union(bounds, arg.Bounds);
        });

        return bounds;
    }

    [Category("Geometry")]
    [Display(Order = 1)]
    public double Length
    {
        get
        {
            if (Path is { } path)
            {
                _ = path.SKPath;
            }

            // The sum of the edge lengths, which is 0 for no edges.
            return lengthCache ??= SumEdgeLengths();
        }
    }

    private double SumEdgeLengths()
    {
        return Edges.Select(static edge => edge.Length).Sum();
    }

    [Browsable(false)]
    public SKPath SKPath
    {
        get
        {
            if (Path is { } path)
            {
                _ = path.SKPath;
            }

            return skPathCache ??= GetSKPath();
        }
    }

    /// <summary>
    /// A single shared empty path that GetSKPath hands to every section with nothing to draw.
    /// InvalidateGeometry never disposes it for that reason.
    /// </summary>
    public static readonly SKPath EmptySKPath;

    static CSection()
    {
        using SKPathBuilder builder = new();
        EmptySKPath = builder.Detach();
    }

    /// <summary>
    /// Returns EmptySKPath when there are no edges, when the first edge has no start vertex, or
    /// when the section is a point. Before building, it reads the owning path's SKPath or, without
    /// a path, each edge segment's SKPath.
    /// </summary>
    public SKPath GetSKPath()
    {
        if (Edges.Count == 0)
        {
            return EmptySKPath;
        }

        if (Path is { } path)
        {
            _ = path.SKPath;
        }
        else
        {
            foreach (var item in Edges)
            {
                if (item.Segment is not { } segment)
                {
                    continue;
                }

                _ = segment.SKPath;
            }
        }

        if (Edges[0].Vertex0 is not { } startVertex)
        {
            return EmptySKPath;
        }

        if (IsPoint)
        {
            return EmptySKPath;
        }

        using SKPathBuilder builder = new();
        // On a grain layer, draws a straight start-to-end line plus one arrow stroke. For a Length
        // of 200 and GetAngle() of 30, Rotate gets an arrow length of 20 and an angle of 180°
        // converted to radians.
        if (Path is not null && Path.Layer.Type == CLayerType.Grain)
        {
            if (Edges[^1].Vertex1 is not { } endVertex)
            {
                return EmptySKPath;
            }

            builder.MoveTo(startVertex.Point.ToSKPoint());
            builder.LineTo(endVertex.Point.ToSKPoint());

            double arrowLength = Length * 0.1;
            double arrowAngle = GetAngle() + 150;
            Vector2d arrowPoint = endVertex.Point.Rotate(arrowLength, double.DegreesToRadians(arrowAngle));
            builder.LineTo(arrowPoint.ToSKPoint());
            return builder.Detach();
        }

        // Only the first vertex is moved to. Each later edge draws from the builder's current
        // point, which relies on the edges being chained end to start.
        builder.MoveTo(startVertex.Point.ToSKPoint());

        // Starts at 1 and counts the edges actually drawn, so n < 2 means only the MoveTo was
        // issued.
        int n = 1;
        foreach (CEdge edge in Edges)
        {
            if (edge.IsPoint)
            {
                continue;
            }

            Vector2d start = edge.Vertex0!.Point;
            Vector2d end = edge.Vertex1!.Point;
            if (edge.IsLine)
            {
                // Lines shorter than 1/64 are skipped and do not count toward n.
                if (start.IsNear(end, 1.0 / 64))
                {
                    continue;
                }

                builder.LineTo(end.ToSKPoint());
            }
            else
            {
                // Curved edges become one cubic, with the edge's previous and next knobs as
                // control points.
                Vector2d c0 = edge.PrevKnob!.Position;
                Vector2d c1 = edge.NextKnob!.Position;
                builder.CubicTo(c0.ToSKPoint(), c1.ToSKPoint(), end.ToSKPoint());
            }

            n++;
        }

        if (n < 2)
        {
            return EmptySKPath;
        }

        return builder.Detach();
    }

    protected internal void InvalidateGeometry()
    {
        boundsCache = null;
        lengthCache = null;
        // The shared empty path must survive, because other sections may still be holding it.
        if (skPathCache is not null && skPathCache != EmptySKPath)
        {
            skPathCache.Dispose();
        }

        skPathCache = null;
    }

    /// <summary>
    /// Keeps each bezier's p0 and adds p3 of the last bezier. Each point is then compared with the
    /// previous point of the unfiltered list, not the last one kept, so a run of tiny steps can all
    /// be dropped.
    /// </summary>
    public IEnumerable<Vector2d> GetFlattenPoints(double appScale = 10)
    {
        List<Vector2d> points = [];
        List<CBezier> beziers = [];
        foreach (CEdge edge in Edges)
        {
            beziers.AddRange(edge.GetBeziers(appScale).ToList());
        }

        foreach (CBezier bezier in beziers)
        {
            points.Add(bezier.p0);
            if (bezier == beziers[^1])
            {
                points.Add(bezier.p3);
            }
        }

        return points.Where((p, i) => i == 0 || !p.IsNear(points[i - 1])).ToList();
    }

    /// <summary>
    /// A lazy concatenation of each edge's own divide points, in edge order.
    /// </summary>
    public IEnumerable<Vector2d> GetEdgeDividePoints(int n = 32)
    {
        foreach (CEdge edge in Edges)
        {
            foreach (Vector2d point in edge.GetDividePoints(n))
            {
                yield return point;
            }
        }
    }

    /// <summary>
    /// A lazy iterator. It yields Start (or a default vector when there is none), then n−1 points
    /// spaced at SumEdgeLengths()/n, then the last divide point. For n=4 and a length of 100, the
    /// targets are 25, 50 and 75, giving 5 points in total. Each target is located by subtracting
    /// segment lengths along the divide-point polyline and interpolating linearly. A target beyond
    /// that polyline's length yields nothing. For n ≤ 1, only the start and end are yielded.
    /// </summary>
    public IEnumerable<Vector2d> GetDividePoints(int n)
    {
        Vector2d p0 = Start.GetValueOrDefault();
        yield return p0;

        List<Vector2d> points = GetEdgeDividePoints(n).ToList();
        if (points.Count == 0)
        {
            yield break;
        }

        double mm = SumEdgeLengths() / n;
        for (int m = 0; m < n - 1; m++)
        {
            double x;
            double length = mm * (m + 1);
            switch (length)
            {
                case 0:
                    yield return p0;
                    continue;
                // Targets within 1/64 of Length snap to the final divide point.
                case var _ when length + 1.0 / 64 > Length:
                    yield return points[^1];
                    continue;
            }

            x = length;
            double t = x;
            for (int m1 = 0; m1 < points.Count - 1; m1++)
            {
                Vector2d p1 = points[m1];
                Vector2d p2 = points[m1 + 1];
                double num = p1.DistanceTo(p2);
                if (t > num)
                {
                    t -= num;
                    continue;
                }

                yield return p1 + (t / num * (p2 - p1));
                break;
            }
        }

        yield return points[^1];
    }

    /// <summary>
    /// Same collection as GetFlattenPoints, but with a fixed scale of 10 and a caller-chosen
    /// near-point tolerance. A point section gives an empty list.
    /// </summary>
    public List<Vector2d> GetDivideBezierPoints(double tolerance = 1e-2)
    {
        if (IsPoint)
        {
            return [];
        }

        List<CBezier> beziers = [];
        foreach (CEdge edge in Edges)
        {
            beziers.AddRange(edge.GetBeziers([], 10).ToList());
        }

        List<Vector2d> points = [];
        foreach (CBezier bezier in beziers)
        {
            points.Add(bezier.p0);
            if (bezier == beziers[^1])
            {
                points.Add(bezier.p3);
            }
        }

        return points.Where((p, i) => i == 0 || !p.IsNear(points[i - 1], tolerance)).ToList();
    }

    /// <summary>
    /// Maps each point by relative distance. Its distance along the other section is divided by
    /// that section's length, and the result is scaled to this section's Length. For example, 10
    /// along a section of length 50 gives a ratio of 0.2, which becomes 40 along a section of
    /// length 200. Points whose position is not found are skipped, so the result can be shorter
    /// than the input.
    /// </summary>
    public List<Vector2d> GetRatioPoints(CSection section, List<Vector2d> sectionPoints)
    {
        if (IsPoint || section.IsPoint)
        {
            return [];
        }

        if (Length < double.Epsilon || section.Length < double.Epsilon)
        {
            return [];
        }

        double secLength = section.Length;
        List<Vector2d> ratioPoints = [];
        for (int m = 0; m < sectionPoints.Count; m++)
        {
            double ratio = GetRatioF(sectionPoints[m]) / secLength;
            double p = Length * ratio;

            Vector2d? result = GetPosition(p, out Vector2d? _, out Vector2d? _, out double? _, out CEdge? _, true);
            if (result is not null)
            {
                ratioPoints.Add(result.Value);
            }
        }

        return ratioPoints;

        double GetRatioF(Vector2d p)
        {
            double d = section.GetLength(p, true);
            return d;
        }
    }

    /// <summary>
    /// Compares vertex identity, not coordinates.
    /// </summary>
    [Browsable(false)]
    public bool IsClosed => FirstVertex is not null && ReferenceEquals(FirstVertex, LastVertex);

    /// <summary>
    /// The drawing attributes a section carries over to its copies.
    /// </summary>
    [Browsable(false)]
    public object? Lineament { get; set; }

    [Browsable(false)]
    public SKColor? Color { get; set; }

    public CPath? TakePath() => Path;

    public IEnumerable<CVertex> TakeVertex() => Vertices();

    /// <summary>
    /// These aliases return the same cached Bounds and Length.
    /// </summary>
    [Browsable(false)]
    public BoundsD SectionBounds => Bounds;

    [Browsable(false)]
    public double SectionLength => Length;

    [Browsable(false)]
    public List<CSegment> Segments => GetSegments();

    public CVertex? GetStartVertex() => FirstVertex;

    public CVertex? GetEndVertex() => LastVertex;

    public IEnumerable<CVertex> GetVertices() => Vertices();

    /// <summary>
    /// Returns the live edge list, not a copy.
    /// </summary>
    public List<CEdge> OldEdges() => Edges;

    public bool IsSpline() => Edges.Any(static e => e.IsCurve);

    /// <summary>
    /// Closed, with at least one curved edge.
    /// </summary>
    public bool IsEllipse() => IsClosed && IsSpline();

    /// <summary>A section of an excluded piece is left out with it.</summary>
    [Browsable(false)]
    public bool IsExcluded => Path?.IsExcluded == true;

    public bool IsDummy() => IsPoint;
}
