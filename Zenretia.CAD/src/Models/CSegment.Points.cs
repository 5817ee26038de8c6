/*
 * Derives sample points and smooth handle offsets for a segment built from a chain of edges, and
 * also compares, reverses and copies such segments. RebuildEdges gathers the chain's vertex
 * positions. ReducePointsWithIndices drops repeated points while recording which edges survive,
 * and offs turns the remaining points into per-edge handle offsets that are written back to knobs
 * or edges. The sampling methods walk EdgeCollection in order, emitting the first start point and
 * then each edge's interior points and end, so shared joints appear once. IsDuplicate works on a
 * clone, so reversing it to align directions leaves the caller's segment untouched.
 */
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CSegment
{
    /// <summary>
    /// Point i of s is the end of edge i-1, so each kept point records i-1, naming the edges whose
    /// end differs from the last kept point. For a closed chain the repeated closing point is
    /// dropped, which leaves as many points as recorded edges. Offsets are built only when more
    /// than two distinct points remain; otherwise off is null. Example: s = A, A, B, C keeps A, B,
    /// C and records indexes 1 and 2.
    /// </summary>
    internal static (List<int> indexes, Vector2d[]? off) ReducePointsWithIndices(IReadOnlyList<Vector2d> s, bool im)
    {
        List<Vector2d> ss = [s[0]];
        var flags = new List<int>();

        for (int i = 1; i < s.Count; i++)
        {
            if (ss[^1].IsEquals(s[i]) is false)
            {
                ss.Add(s[i]);
                flags.Add(i - 1);
            }
        }

        if (im)
        {
            if (ss[0].IsEquals(ss[^1]))
            {
                ss.RemoveAt(ss.Count - 1);
            }
        }

        if (ss.Count > 2)
        {
            // offs yields four entries per recorded edge, so the entries for indexes[k] start at
            // 4k.
            return (flags, offs(ss.ToArray(), im).ToArray());
        }
        return (flags, default);
    }

    /// <summary>
    /// Four entries per edge of the polyline (or ring): its start, the offsets of its two handles
    /// from its ends, a sixth of the chord between its neighbours, and its end.
    /// </summary>
    private static IEnumerable<Vector2d> offs(Vector2d[] p, bool closed)
    {
        int n = p.Length;
        // These are the Catmull-Rom tangents divided by six: a plus the first offset and b plus
        // the second give the inner cubic Bezier control points. At open ends the edge's own
        // endpoint stands in for the missing neighbour, and closed chains wrap with modulo n.
        // Example: open points (0,0),(3,0),(6,3) give edge 0 offsets (0.5,0) and (-1,-0.5), and
        // edge 1 offsets (1,0.5) and (-0.5,-0.5).
        for (int i = 0; i < (closed ? n : n - 1); i++)
        {
            Vector2d a = p[i], b = p[(i + 1) % n];
            Vector2d prev = closed || i > 0 ? p[(i - 1 + n) % n] : a;
            Vector2d next = closed || i + 2 < n ? p[(i + 2) % n] : b;
            yield return a;
            yield return (b - prev) / 6;
            yield return (a - next) / 6;
            yield return b;
        }
    }

    private void RebuildEdges()
    {
        if (EdgeCollection.Count == 0)
        {
            return;
        }

        // A single edge has no neighbours to derive handles from, so its offsets are cleared;
        // knobs are not touched here.
        if (EdgeCollection.Count == 1)
        {
            var edge = EdgeCollection[0];
            edge.P0Offset = null;
            edge.P1Offset = null;
            return;
        }

        // Holds the first start point followed by every edge end, so for a closed chain the last
        // entry repeats the first position.
        var ss = new List<Vector2d>(EdgeCollection.Count + 1);
        ss.Add(EdgeCollection[0].P0!.Position);
        foreach (var edge in EdgeCollection)
        {
            ss.Add(edge.P1!.Position);
        }

        var iii = ReducePointsWithIndices(ss, IsClosed);
        var indexes = iii.indexes;
        var ooo = iii.off;

        // With two or fewer distinct points, existing handles stay as they were.
        if (ooo is null)
        {
            return;
        }

        // Edges skipped as zero-length keep their handles. Each surviving edge reads its pair at
        // 4i+1 and 4i+2; a knob, when present, takes the vector, otherwise the edge stores it as
        // angle and magnitude.
        for (int i = 0; i < indexes.Count; i++)
        {
            var oi = i * 4;
            var p1 = ooo[oi + 1];
            var p2 = ooo[oi + 2];
            var e = EdgeCollection[indexes[i]];

            var k1 = e.P0Knob;
            if (k1 is not null)
            {
                k1.OffsetFromSegment = p1;
            }
            else
            {
                e.P0Offset = p1.ToAngleWithMagnitude();
            }

            var k2 = e.P1Knob;
            if (k2 is not null)
            {
                k2.OffsetFromSegment = p2;
            }
            else
            {
                e.P1Offset = p2.ToAngleWithMagnitude();
            }
        }
    }

    /// <summary>
    /// Each edge's flattened output includes its endpoints, so those are skipped and the vertex
    /// positions emitted instead. First() throws on an empty collection once enumeration begins.
    /// For a closed chain the start position appears again at the end.
    /// </summary>
    public IEnumerable<Vector2d> GetFlattenPoints(double appScale = 10)
    {
        var v = EdgeCollection.First();
        yield return v.P0!.Position;

        foreach (var edge in EdgeCollection)
        {
            var n = edge.GetFlattenPoints(appScale).ToArray();
            if (n.Length > 2)
            {
                foreach (var item in n.Skip(1).SkipLast(1))
                {
                    yield return item;
                }
            }
            yield return edge.P1!.Position;
        }
    }

    /// <summary>
    /// Same stitching as GetFlattenPoints, with n passed to every edge's GetDividePoints.
    /// </summary>
    public IEnumerable<Vector2d> GetEdgeDividePoints(int n = 32)
    {
        var v = EdgeCollection.First();
        yield return v.P0!.Position;

        foreach (var edge in EdgeCollection)
        {
            var pts = edge.GetDividePoints(n).ToArray();
            if (pts.Length > 2)
            {
                foreach (var item in pts.Skip(1).SkipLast(1))
                {
                    yield return item;
                }
            }
            yield return edge.P1!.Position;
        }
    }

    /// <summary>
    /// A second pass asks each edge for n plus the first pass's total count. Points are yielded
    /// only when both passes return the same number; otherwise the sequence is empty. For a closed
    /// segment the repeated start point is removed before Distribute is applied with n.
    /// </summary>
    public IEnumerable<Vector2d> GetDividePoints(int n)
    {
        var vs = GetEdgeDividePoints(n).ToList();
        var v = GetEdgeDividePoints(n + vs.Count).ToList();
        if (v.Count == vs.Count)
        {
            if (IsClosed)
            {
                if (v[0].IsEquals(v[^1]))
                {
                    v.RemoveAt(v.Count - 1);
                }
            }
            v.Distribute(n);
            foreach (var item in v)
            {
                yield return item;
            }
        }
    }

    public List<Vector2d> GetDivideBezierPoints(double tolerance = 0.01)
    {
        if (ExistPattern)
        {
            return [];
        }

        var p = new List<CBezier>();
        foreach (var edge in EdgeCollection)
        {
            var edges = edge.GetBeziers().ToList();
            p.AddRange(edges);
        }

        var points = new List<Vector2d>();
        // Each curve contributes its start, and only the final curve also adds its end, since
        // consecutive curves are taken to share ends. The list is then simplified with tolerance.
        for (int i = 0; i < p.Count; i++)
        {
            var b = p[i];
            points.Add(b.p0);
            if (ReferenceEquals(b, p[^1]))
            {
                points.Add(b.p3);
            }
        }

        var cc = points.GetSimplifyPoints(tolerance);
        return cc;
    }

    /// <summary>
    /// Maps each point of segmentPoints to the same arc-length fraction along this segment.
    /// Example: at length 5 on a 20-long segment the ratio is 0.25, which lands at length 2 on an
    /// 8-long segment. Points for which GetPointAtLength gives no value are dropped, so the result
    /// can be shorter than the input.
    /// </summary>
    public List<Vector2d> GetRatioPoints(CSegment segment, List<Vector2d> segmentPoints)
    {
        if (ExistPattern || segment.ExistPattern)
        {
            return [];
        }

        if (Length < IntConstants.DoubleConstant(2) || segment.Length < IntConstants.DoubleConstant(2))
        {
            return [];
        }

        var totalLength = segment.Length;

        var points = new List<Vector2d>();
        for (int i = 0; i < segmentPoints.Count; i++)
        {
            var ratio = segment.GetLength(segmentPoints[i], true) / totalLength;
            var v = Length * ratio;
            var vp = GetPointAtLength(v, true);
            if (vp.HasValue)
            {
                points.Add(vp.GetValueOrDefault());
            }
        }
        return points;
    }

    public List<Vector2d> GetSimplifyPoints(int n = 32)
    {
        return GetDividePoints(n).ToList().GetSimplifyPoints();
    }

    /// <summary>
    /// Angle in degrees of the straight chord from the first edge's start to the last edge's end,
    /// ignoring the path between. The method returns 0 when either vertex is missing, and
    /// First()/Last() throw when there are no edges.
    /// </summary>
    public double GetAngle()
    {
        var a = EdgeCollection.First().P0;
        var b = EdgeCollection.Last().P1;
        if (a is null || b is null)
        {
            return 0;
        }
        var line = b.Position - a.Position;
        return line.Angle().ToDegree();
    }

    /// <summary>
    /// Compares the end vertex objects themselves rather than their Position values. Returns false
    /// when there are no edges or either end is missing.
    /// </summary>
    internal bool IsOpen()
    {
        if (EdgeCollection.Count == 0)
        {
            return false;
        }

        var b = EdgeCollection.First().P0;
        var e = EdgeCollection.Last().P1;
        if (b is not null && e is not null)
        {
            return b != e;
        }
        return false;
    }

    /// <summary>
    /// Counterpart of IsOpen using ==, with the same false results for an empty chain or a missing
    /// end.
    /// </summary>
    bool IsClosed3()
    {
        if (EdgeCollection.Count == 0)
        {
            return false;
        }
        if (EdgeCollection.First().P0 is null)
        {
            return false;
        }
        if (EdgeCollection.Last().P1 is null)
        {
            return false;
        }

        var b = EdgeCollection.First().P0;
        var e = EdgeCollection.Last().P1;
        return b == e;
    }

    public void Reverse()
    {
        if (ExistPattern)
        {
            return;
        }
        if (EdgeCollection.Count == 0)
        {
            return;
        }

        var edges = new List<CEdge>();

        // Edges are collected back to front and each is reversed in place first, so the rewiring
        // below reads every edge's already-reversed P0 and P1.
        for (int i = EdgeCollection.Count - 1; i >= 0; i--)
        {
            var edge = EdgeCollection[i];
            edges.Add(edge);
            edge.ReverseImpl();
        }
        EdgeCollection.Clear();
        // Points each vertex and knob back at the edge it now belongs to: the start vertex's
        // NextEdge, the end vertex's PrevEdge, and both knobs' Edge.
        for (var i = 0; i < edges.Count; i++)
        {
            var temp = edges[i];
            var p0 = temp.P0;
            if (p0 is not null)
            {
                p0.NextEdge = temp;
            }
            var p1 = temp.P1;
            if (p1 is not null)
            {
                p1.PrevEdge = temp;
            }
            var p0k = temp.P0Knob;
            if (p0k is not null)
            {
                p0k.Edge = temp;
            }
            var p1k = temp.P1Knob;
            if (p1k is not null)
            {
                p1k.Edge = temp;
            }
        }
        EdgeCollection.AddRange(edges);
        InvalidateGeometry();
    }

    public CSegment Clone(bool isPicking = false, CVertex? firstVertex = null)
    {
        var line = new CSegment()
        {
            IsVisible = this._isVisible,
            IsLocked = this._isLocked,
            CanSelect = this.CanSelect,
            CanTransform = this.CanTransform,
            EnableDynamicDuplicate = this.EnableDynamicDuplicate,
            HighlightFillBrush = this.HighlightFillBrush,
            SelectedOutlineBrush = this.SelectedOutlineBrush,
            SelectedFillBrush = this.SelectedFillBrush
        };
        if (isPicking)
        {
            // Picking clones share these objects with the source instead of getting their own.
            line.ctLineSegment = this.ctLineSegment;
            line.segmentKnob = this.segmentKnob;
        }

        var vv = firstVertex;
        var edges = new List<CEdge>();
        // Each edge clone receives the previous clone's P1 (firstVertex for the first), so
        // consecutive clones can share joint vertices.
        foreach (var edge1 in EdgeCollection)
        {
            var edge = edge1.Clone(isPicking, vv);
            edges.Add(edge);
            vv = edges[^1].P1;
        }

        line.EdgeCollection.AddRange(edges);

        line.TransformProperty = TransformProperty;

        // For a closed source, the last end is set to the first start so the ring closes on one
        // vertex, and then the offsets are recomputed.
        if (IsClosed)
        {
            line.EdgeCollection.Last().P1 = line.EdgeCollection.First().P0;
            line.UpdateOffset();
        }
        return line;
    }

    /// <summary>
    /// Copies the pattern of origin's first and last vertices onto this segment's matching ends,
    /// together with IsMirror. Nothing changes when any end vertex is null, and First() throws if
    /// either segment has no edges.
    /// </summary>
    public void CopyPattern(CSegment origin)
    {
        var p3 = origin.EdgeCollection.First().P0;
        var p = EdgeCollection.First().P0;
        var p2 = origin.EdgeCollection.Last().P1;
        var p4 = EdgeCollection.Last().P1;

        if (p3 is null || p2 is null || p is null || p4 is null)
        {
            return;
        }

        p.CopyPattern(p3);
        p4.CopyPattern(p2);
        IsMirror = origin.IsMirror;
    }

    public bool IsDuplicate(CSegment segment, double tolerance = 0.0001)
    {
        if ((this is not null && segment is not null) is false)
        {
            return false;
        }

        if (VertexCount != segment.VertexCount)
        {
            return false;
        }

        var s2 = segment.Clone();

        // Two single edges of the same type are compared directly; otherwise the general path
        // below decides.
        if (s2.EdgeCollection.Count == 1
            && EdgeCollection.Count == 1
            && EdgeCollection[0].Type == s2.EdgeCollection[0].Type)
        {
            return EdgeCollection[0].IsDuplicate(s2.EdgeCollection[0], tolerance);
        }

        var isReserve = false;
        var pp0 = EdgeCollection.First().P0;
        var ps1 = EdgeCollection.Last().P1;
        var ps0 = s2.EdgeCollection.First().P0;
        var s20 = s2.EdgeCollection.Last().P1;

        if (pp0 is null || ps1 is null || ps0 is null || s20 is null)
        {
            return false;
        }

        // The ends must match within tolerance, either in the same direction or swapped. In the
        // swapped case the clone is reversed so that edges line up index by index.
        if (pp0.Position.IsNear(ps0.Position, tolerance) && ps1.Position.IsNear(s20.Position, tolerance))
        {
            isReserve = true;
        }
        else if (pp0.Position.IsNear(s20.Position, tolerance) && ps1.Position.IsNear(ps0.Position, tolerance))
        {
            s2.Reverse();
            isReserve = true;
        }

        if (isReserve is false)
        {
            return false;
        }

        if (Math.Abs(Length - s2.Length) > IntConstants.DoubleConstant(2))
        {
            return false;
        }

        // If the edge counts differ, or any edge pair differs, the flattened outlines decide
        // instead.
        var flag = EdgeCollection.Count == s2.EdgeCollection.Count;
        if (EdgeCollection.Count == s2.EdgeCollection.Count)
        {
            for (var xx = 0; xx < EdgeCollection.Count; xx += 1)
            {
                if (EdgeCollection[xx].IsDuplicate(s2.EdgeCollection[xx], tolerance) is false)
                {
                    flag = false;
                    break;
                }
            }
        }

        if (flag is false)
        {
            flag = IsDuplicateIntoPoints(s2);
        }

        return flag;
    }

    /// <summary>
    /// Compares the flattened outlines point by point.
    /// </summary>
    private bool IsDuplicateIntoPoints(CSegment segment, double tolerance = 0.0001)
    {
        var p0 = GetFlattenPoints().ToList();
        var p1 = segment.GetFlattenPoints().ToList();
        // Unequal point counts give false without comparing any points.
        return p0.Count == p1.Count && p0.Zip(p1).All(p => p.First.IsNear(p.Second, tolerance));
    }

    /// <summary>
    /// Returns false for an empty list.
    /// </summary>
    public bool IsDuplicates(List<CSegment> segments, double tolerance = 0.0001)
    {
        return segments.Any(n => IsDuplicate(n, tolerance));
    }
}
