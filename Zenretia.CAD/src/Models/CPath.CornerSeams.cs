/*
 * Chooses how grading seams meet at the corners between path sections and sets insert-seam widths
 * from neighbouring sections. ApplyCornerSeams builds one grading offset per section, then scores
 * candidate corner shapes at each section end against a reference path using FindClosestVertex and
 * MeasureSeamSpan. UpdateInsertGradingSeam interpolates a width from the surrounding seam values,
 * and DeleteSeam clears every seam flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
    /// <summary>
    /// Rounds the FromX of present, connector-free entries above the DoubleConstant(0) bound to one
    /// decimal and returns the most frequent value. It must occur at least twice, ties go to the
    /// smaller value, and otherwise the result is null. Example: 2.04, 1.96 and 3.0 round to 2.0,
    /// 2.0 and 3.0, giving 2.0.
    /// </summary>
    internal static double? FindMostCommonGradient((double FromX, double ToX, bool HasConnector)?[] m)
    {
        var list = new List<double>();
        for (var i = 0; i < m.Length; i += 1) {
            var t = m[i];
            if (t.HasValue && !t.Value.HasConnector && !(t.Value.FromX <= IntConstants.DoubleConstant(0)))
                list.Add(Math.Round(t.Value.FromX, 1));
        }

        var arg = list.GroupBy(n => n).Where(n => n.Count() > 1).OrderByDescending(n => n.Count())
            .ThenBy(n => n.Key).ToList();
        return arg.Count <= 0 ? null : arg[0].Key;
    }

    /// <summary>
    /// Snaps m to n when they differ by less than DoubleConstant(44), zeroes results below
    /// DoubleConstant(4), then rounds to one decimal; a null n skips the snap.
    /// </summary>
    internal static double ClampGradingValue(double m, double? n)
    {
        if (n.HasValue && Math.Abs(m - n.Value) < IntConstants.DoubleConstant(44))
            m = n.Value;
        if (m < IntConstants.DoubleConstant(4))
            m = IntConstants.DoubleConstant(0);
        return Math.Round(m, 1);
    }

    /// <summary>
    /// Slopes come from pairs whose X gap, later-listed minus earlier-listed point, exceeds
    /// DoubleConstant(51), so pairs listed out of X order are dropped; with no such pair the zero
    /// constant is returned.
    /// </summary>
    private static double MedianPairwiseSlope(List<(double X, double Y)> m)
    {
        var list = new List<double>();
        for (var num = 0; num < m.Count; num += 1)
        for (var i = num + 1; i < m.Count; i += 1) {
            var num2 = m[i].X - m[num].X;
            if (!(num2 <= IntConstants.DoubleConstant(51))) list.Add((m[i].Y - m[num].Y) / num2);
        }

        if (list.Count <= 0) return IntConstants.DoubleConstant(0);
        return ComputeMedian(list);
    }

    private static double ComputeMedian(IEnumerable<double> m)
    {
        var list = m.OrderBy(n => n).ToList();
        if (list.Count == 0) return IntConstants.DoubleConstant(0);
        var num = list.Count / 2;
        // Even counts combine the two middle values scaled by DoubleConstant(6); odd counts return
        // the middle, e.g. 5, 1, 3 sorts to 1, 3, 5 and gives 3.
        if (list.Count % 2 != 1)
            return (list[num - 1] + list[num]) * IntConstants.DoubleConstant(6);
        return list[num];
    }

    internal void ApplyCornerSeams(CPath m)
    {
        // Passed by ref to every section's CreateGradingOffsets, so this cache is shared across
        // sections.
        List<List<Vector2d>>? cache = null;
        CVertex? end = null;
        CSegment? segment = null;
        Vector2d? hit = null, hit2 = null, hit3 = null, hit4 = null;
        double? parameter = null;
        var inside = false;
        double distance = 0;
        CEdge? edge = null;
        var num = Sections.Count;
        var array = new CPath[num];
        var array2 = new CPath[num];
        // Sections with a missing end vertex, no path, or an offset count other than one leave
        // null slots that the corner loop skips.
        for (var i = 0; i < num; i += 1) {
            var section = Sections[i];
            var a = section.Edges[0].StartVertex;
            var b = section.Edges[section.Edges.Count - 1].EndVertex;
            if (a == null || b == null) continue;
            var path = section.GetPath();
            if (path == null) continue;
            var tuple = path.CreateGradingOffsets(a.SeamOut, b.SeamIn, !IsClosed, ref cache);
            if (tuple.Count == 1) {
                array[i] = path;
                array2[i] = tuple[0];
            }
        }

        for (var num2 = 0; num2 < num; num2 += 1) {
            // The modulo pairs the last section with the first, so every section end, even on an
            // open path, is treated as a corner.
            var num3 = (num2 + 1) % num;
            var path2 = array[num2];
            var path3 = array[num3];
            var path4 = array2[num2];
            var path5 = array2[num3];
            var sectionEdges = Sections[num2].Edges;
            var d = sectionEdges[sectionEdges.Count - 1].EndVertex;
            if (path2 == null || path3 == null || path4 == null || path5 == null || d == null) continue;
            var segments = path4.Segments;
            var edges = segments[segments.Count - 1].Edges;
            var d3 = edges[edges.Count - 1].EndVertex;
            var d4 = path5.Segments[0].Edges[0].StartVertex;
            if (d3 == null || d4 == null) continue;
            // Set before any test, so each later continue leaves the corner Custom with clamping
            // on.
            d.SeamCornerType = CCornerType.Custom;
            d.Clamp = true;
            var list = CreateCornerPaths(path2, path3, path4, path5);
            if (list.Count == 0) continue;
            var segments2 = list[0].Segments;
            var edges2 = segments2[segments2.Count - 1].Edges;
            var d7 = edges2[edges2.Count - 1].EndVertex;
            if (d7 == null) continue;
            var num4 = m.FindClosestVertex(d7.Position, out end);
            var d11 = d3.Position - d4.Position;
            var num5 = d11.Length;
            var flag = end?.PreviousSegment != null && end.Segment != null &&
                       end.PreviousSegment.Length > num5 && end.Segment.Length > num5;
            // The corner keeps its defaults when the reference vertex nearest the corner path's
            // end lies within DoubleConstant(28) and both its adjacent segments are longer than
            // the gap between the offsets.
            if (num4 < IntConstants.DoubleConstant(28) && flag) continue;

            d11 = d3.Position - d4.Position;
            if (d11.Length > IntConstants.DoubleConstant(13)) {
                // Points at 0, 1/3, 2/3 and 1 along the gap; if the 1/3 point hits an open
                // reference segment whose nearest point to the 2/3 point lies within tolerance,
                // the corner becomes Straight.
                var list2 = Enumerable.Range(0, 4).Select(k => d3.Position + (d4.Position - d3.Position) * (k / 3.0)).ToList();
                if (m.HitTest(list2[1], IntConstants.DoubleConstant(1), out hit, out hit2, out hit3, out parameter,
                        out inside, out distance, out edge, out segment) &&
                    segment != null && !segment.IsClosed &&
                    segment.GetNearest(list2[2], IntConstants.DoubleConstant(1), out hit4, out hit3, out hit2,
                        out parameter, out inside, out distance, out edge) &&
                    hit4.HasValue && hit4.Value.IsNear(list2[2], IntConstants.DoubleConstant(2))) {
                    d.SeamCornerType = CCornerType.Straight;
                    continue;
                }
            }

            // A candidate replaces the best only with a strictly smaller span, so the earlier
            // entry wins ties.
            var array4 = new (CCornerType, bool)[4];
            array4[0] = (CCornerType.Linear, true);
            array4[1] = (CCornerType.Linear, false);
            array4[2] = (CCornerType.Point, true);
            array4[3] = (CCornerType.Point, false);
            // The bound starts at DoubleConstant(17), lowered to the closest-vertex distance when
            // the neighbour test held.
            var num8 = flag ? Math.Min(IntConstants.DoubleConstant(17), num4) : IntConstants.DoubleConstant(17);
            (CCornerType, bool)? point = null;
            var array5 = array4;
            for (var k = 0; k < array5.Length; k += 1) {
                var (cCornerType, right) = array5[k];
                var list3 = cCornerType == CCornerType.Linear
                    ? CreateLinearCornerPaths(path2, path3, path4, path5, right)
                    : CreatePointCornerPaths(path2, path3, path4, path5, right);
                if (list3.Count <= 2) continue;
                var d14 = list3[2].Segments[0].Edges[0].StartVertex;
                var segments3 = list3[2].Segments;
                var edges3 = segments3[segments3.Count - 1].Edges;
                var d15 = edges3[edges3.Count - 1].EndVertex;
                if (d14 == null || d15 == null)
                    continue;
                var d16 = d14.Position - d15.Position;
                // A candidate's third path must span at least DoubleConstant(17) before
                // MeasureSeamSpan scores it against the reference.
                if (d16.Length < IntConstants.DoubleConstant(17)) continue;
                var num9 = m.MeasureSeamSpan(d14.Position, d15.Position);
                if (!(num9 < num8)) continue;
                num8 = num9;
                point = (cCornerType, right);
            }

            if (!point.HasValue) continue;
            d.SeamCornerType = point.Value.Item1;
            d.Clamp = point.Value.Item2;
        }
    }

    private double FindClosestVertex(Vector2d m, out CVertex? n)
    {
        Vector2d b = default;
        var num = IntConstants.DoubleConstant(18);
        n = null;
        // A linear scan; if no vertex is closer than DoubleConstant(18), n stays null and that
        // constant is returned.
        IEnumerator<CVertex> enumerator = Vertices().GetEnumerator();
        try {
            while (enumerator.MoveNext()) {
                CVertex current = enumerator.Current;
                b = current.Position - m;
                var num2 = b.Length;
                if (!(num2 < num)) continue;
                num = num2;
                n = current;
            }
        } finally {
            if (enumerator != null) enumerator.Dispose();
        }

        return num;
    }

    private double MeasureSeamSpan(Vector2d m, Vector2d n)
    {
        // Each vertex whose segment ends at a different vertex is scored against the m–n span as
        // the worst of the endpoint distances and chord-length difference, under the better of
        // both endpoint pairings; the lowest score wins, capped at DoubleConstant(18).
        var d = m - n;
        var num = d.Length;
        var num2 = IntConstants.DoubleConstant(18);
        foreach (var cVertex in Vertices()) {
            var segment = cVertex.Segment;
            CVertex? cVertex2;
            if (segment == null) {
                cVertex2 = null;
            } else {
                var edgeCollection = segment.Edges;
                cVertex2 = edgeCollection[edgeCollection.Count - 1].EndVertex;
            }

            var cVertex3 = cVertex2;
            if (cVertex3 == null || ReferenceEquals(cVertex3, cVertex))
                continue;
            d = cVertex.Position - cVertex3.Position;
            var num3 = Math.Abs(d.Length - num);
            d = cVertex.Position - m;
            var num4 = d.Length;
            d = cVertex3.Position - n;
            var num5 = Math.Max(Math.Max(num4, d.Length), num3);
            d = cVertex.Position - n;
            var num6 = d.Length;
            d = cVertex3.Position - m;
            var num7 = Math.Max(Math.Max(num6, d.Length), num3);
            var num8 = Math.Min(num5, num7);
            if (!(num8 < num2)) continue;
            num2 = num8;
        }

        return num2;
    }

    public void UpdateInsertGradingSeam(CVertex? vertex)
    {
        if (vertex == null || !vertex.SeamInsert) return;
        var path = vertex.PrevEdge;
        var path2 = vertex.NextEdge;
        if (path == null || path2 == null) return;
        var d = GetSection(path);
        var d2 = GetSection(path2);
        if (d == null || d2 == null) return;
        var d3 = d.Edges[0].StartVertex;
        var list = d2.Edges;
        var d4 = list[list.Count - 1].EndVertex;
        if (d3 == null || d4 == null) return;
        var num = d3.SeamOut;
        var num2 = d4.SeamIn;
        var num5 = num;
        // Differing seams are interpolated by section length, except that a path of exactly two
        // distinct sections takes the larger. Example: SeamOut 2, SeamIn 6 and lengths 30 and 10
        // give ratio 0.75 and width 2 + 0.75 × 4 = 5; one shared section gives ratio one half.
        if (num != num2) {
            if (Sections.Count != 2 || ReferenceEquals(d, d2)) {
                var num3 = d.Length;
                var num4 = d.Length + d2.Length;
                var ratio = num3 / num4;
                num5 = num + ratio * (num2 - num);
            } else if (num2 > num) {
                num5 = num2;
            }
        }

        vertex.SeamWidth = num5;
    }

    public CPath DeleteSeam()
    {
        // Resets every vertex, then invalidates and returns this path so calls can chain.
        Vertices().ForEach(m => {
            m.SeamInsert = false;
            m.IsGradingChangeVertex = false;
            m.SeamCornerType = CCornerType.Linear;
        });
        Invalidate();
        return this;
    }
}
