/*
 * Closes, reverses, re-starts, clones and compares paths that are stored as a list of segments,
 * each holding an ordered list of edges joined by vertices. Closed, Reorder and Reverse call into
 * one another: closing a counter-clockwise path re-anchors it at its first vertex through Reorder,
 * and Reorder may call Reverse, Split and Closed. Each method that rebuilds the segment or edge
 * lists ends by calling UpdatePositions, so cached positions follow the new order. Clone and
 * IsDuplicate rely on the same rule: a closed path's last edge ends on the first edge's start
 * vertex object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Zenretia.CAD;

using Zenretia.Numerics;
using Zenretia.Geometrics;
using Zenretia.Dxf;

namespace Zenretia.CAD.Models
{
    public partial class CPath : CCurve, IDirectionObject
    {
        /// <summary>
        /// Joins the last end vertex back to the first start vertex, either by sharing the vertex
        /// or by adding a closing edge. It returns false without changes when there are fewer than
        /// two edges or either end vertex is null. Otherwise it returns true, even when the path
        /// was already closed.
        /// </summary>
        public bool Closed(bool isControl = false)
        {
            if (!(this is CPath s))
            {
                return false;
            }
            // Two edges is the smallest count that can be closed by this method.
            if (s.Edges().ToList().Count < 2)
            {
                return false;
            }
            CVertex m = s.Segments[0].EdgeGroups[0].StartVertex;
            SegmentCollection segments = s.Segments;
            EdgeCollection np = segments[segments.Count - 1].EdgeGroups;
            CVertex n = np[np.Count - 1].EndVertex;
            if (m is null || n is null)
            {
                return false;
            }
            // If the ends already meet, no edge is added. The last edge is given the first start
            // vertex, so both ends share one vertex object. A notch on the end is first carried
            // over by turning the start into a notch, unless the start is itself a notch.
            if (m.Position.Equals(n.Position, Tolerance.SmallTolerance))
            {
                if (m is not CNotch)
                {
                    if (n is CNotch nc)
                    {
                        m.ToNotch(nc);
                    }
                }
                SegmentCollection se = s.Segments;
                EdgeCollection ne = se[se.Count - 1].EdgeGroups;
                ne[ne.Count - 1].EndVertex = s.Segments[0].EdgeGroups[0].StartVertex;
            }
            else
            {
                // The gap edge runs from the last end n back to the first start m. With isControl
                // it is appended to the last segment; otherwise it becomes a segment of its own.
                CEdge p = CPath.CreateEdge(n, m);
                if (isControl)
                {
                    SegmentCollection sc = s.Segments;
                    sc[sc.Count - 1].EdgeGroups.Add(p);
                }
                else
                {
                    s.Segments.Add(new CSegment(p));
                }
            }
            // With fewer than two positions, or a counter-clockwise path of exactly two, the path
            // goes through ProcessOrEdges instead of a plain position refresh.
            List<CPosition> l = s.Positions().ToList();
            if (l.Count < 2 || (s.IsCCW && l.Count == 2))
            {
                CPath.ProcessOrEdges(s);
            }
            else
            {
                s.UpdatePositions();
            }
            // A closed counter-clockwise path is re-anchored at its own first vertex with isCCW
            // false. Reorder then takes its same-start branch, which only reverses the path, so it
            // ends clockwise. This happens only when exactly one vertex sits at that position.
            if (s.IsClosed)
            {
                if (s.IsCCW)
                {
                    CVertex v = s.Segments[0].EdgeGroups[0].StartVertex;
                    if (v is not null)
                    {
                        s.Reorder(v.Position, false);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reverses the path in place by reversing the segment order, the edge order inside each
        /// segment, and each edge itself. Each segment object stays at its index but is refilled.
        /// </summary>
        public void Reverse()
        {
            if (IsEmpty)
            {
                return;
            }
            if (Segments.Count == 0)
            {
                return;
            }
            // Each inner list holds one original segment's edges, already reversed and in reverse
            // order. The outer list runs from the last segment to the first, and sres keeps each
            // segment's IsFirstLine flag in the same order.
            List<List<CEdge>> lres = new();
            List<bool> sres = new();
            for (int i = Segments.Count - 1; i >= 0; i -= 1)
            {
                CSegment currentSegment = Segments[i];
                List<CEdge> newlineList = new();
                for (int k = currentSegment.EdgeGroups.Count - 1; k >= 0; k -= 1)
                {
                    CEdge currentEdge = currentSegment.EdgeGroups[k];
                    newlineList.Add(currentEdge);
                    currentEdge.Reverse();
                }
                lres.Add(newlineList);
                sres.Add(currentSegment.IsFirstLine);
                // The edge lists are emptied while collecting, so the second loop can refill each
                // segment object.
                currentSegment.EdgeGroups.Clear();
            }
            // Segment object i takes the edges of the original segment Count-1-i together with
            // that segment's flag. For example, [A(e1,e2), B(e3)] becomes A holding e3' with B's
            // flag, and B holding e2', e1' with A's flag.
            for (int i = 0; i < lres.Count; i += 1)
            {
                for (int m = 0; m < lres[i].Count; m += 1)
                {
                    CEdge bk = lres[i][m];
                    // After each edge is reversed, its vertices' edge references are reset to it.
                    CVertex? v = bk.StartVertex;
                    if (v is not null)
                    {
                        v.EndEdge = bk;
                    }
                    CVertex? vs = bk.EndVertex;
                    if (vs is not null)
                    {
                        vs.StartEdge = bk;
                    }
                    Knob? k = bk.StartKnob;
                    if (k is not null)
                    {
                        k.EndEdge = bk;
                    }
                    Knob? ks = bk.EndKnob;
                    if (ks is not null)
                    {
                        ks.EndEdge = bk;
                    }
                }
                Segments[i].EdgeGroups.AddRange(lres[i]);
                Segments[i].IsFirstLine = sres[i];
            }
            IEnumerable<CVertex> v1 = this.GetVertexs();
            v1.ForEach(v =>
            {
            });
            this.UpdatePositions();
        }

        /// <summary>
        /// Moves the start of a closed path to the single vertex found at position, then sets the
        /// orientation to isCCW. The result can be a new path from Split rather than this path, so
        /// callers must use the return value. Open paths, a null start vertex, and zero or several
        /// matching vertices all return the path unchanged.
        /// </summary>
        public CPath Reorder(Vector2d position, bool isCCW = false)
        {
            if (!IsClosed)
            {
                return this;
            }
            // The first-line segment is found by its midpoint rather than by reference, because
            // the segments are rebuilt below. The midpoint is captured now so the flag can be set
            // again at the end.
            CSegment? l = this.GetFirstLine();
            Vector2d? lp = null;
            if (l is not null)
            {
                lp = l.Mid;
            }
            if (Segments[0].EdgeGroups[0].StartVertex is not CVertex sv)
            {
                return this;
            }
            List<CVertex> vs = new();
            foreach (CVertex v in this.GetVertexs())
            {
                if (v.Position.Equals(position, Tolerance.SmallTolerance))
                {
                    vs.Add(v);
                }
            }
            if (vs.Count != 1)
            {
                return this;
            }
            CVertex rv = vs[0];
            // When the path already starts there, only the direction may change.
            if (sv == rv)
            {
                if (this.IsCCW != isCCW)
                {
                    this.Reverse();
                }
                return this;
            }
            List<CEdge> le = this.Edges().ToList();
            int index = le.FindIndex(e => e.StartVertex == rv);
            // This branch runs when no edge starts at the vertex, or when that edge is first in
            // the list. The path is split at position instead, must yield exactly one piece, and
            // that piece is closed and oriented.
            if (index <= 0)
            {
                List<CPath> ss = this.Split(position, false).Cast<CPath>().ToList();
                if (ss.Count != 1)
                {
                    return this;
                }
                CPath sp = ss[0];
                if (sp is null)
                {
                    return this;
                }
                if (!sp.IsClosed)
                {
                    sp.Closed(false);
                }
                if (sp.IsCCW != isCCW)
                {
                    sp.Reverse();
                }
                if (l is not null && lp.HasValue)
                {
                    CSegment? fs = sp.FindSegment(lp.Value);
                    if (fs is not null && fs.IsLine)
                    {
                        fs.IsFirstLine = true;
                    }
                }
                return sp;
            }
            // The old segment starts, plus the new start rv, mark where segments break.
            HashSet<CVertex> starts = new();
            foreach (CVertex v in Segments.Select(s => s.StartVertex))
            {
                starts.Add(v);
            }
            starts.Add(rv);
            // Rotates the edge list so it begins at rv and then regroups it. For example, with
            // segments [e0,e1] and [e2,e3,e4] and rv at the start of e1, the rotated list
            // e1,e2,e3,e4,e0 regroups into [e1], [e2,e3,e4] and [e0].
            List<CEdge> el = new(le.Count);
            el.AddRange(le.GetRange(index, le.Count - index));
            el.AddRange(le.GetRange(0, index));
            List<CSegment> selectedss = new();
            List<CEdge> lEdge = new();
            foreach (CEdge edge in el)
            {
                if (lEdge.Count > 0)
                {
                    CVertex? ev = edge.StartVertex;
                    if (ev is not null && starts.Contains(ev))
                    {
                        selectedss.Add(new CSegment(lEdge));
                        lEdge = new();
                    }
                }
                lEdge.Add(edge);
            }
            if (lEdge.Count > 0)
            {
                selectedss.Add(new CSegment(lEdge));
            }
            // The rebuilt segments are new objects without the IsFirstLine flag. The flag is given
            // back below to the segment at the remembered midpoint, but only if that segment is a
            // line.
            Segments.Clear();
            Segments.AddRange(selectedss);
            this.UpdatePositions();
            if (this.IsCCW != isCCW)
            {
                this.Reverse();
            }
            if (l is not null && lp.HasValue)
            {
                CSegment? fs = this.FindSegment(lp.Value);
                if (fs is not null && fs.IsLine)
                {
                    fs.IsFirstLine = true;
                }
            }
            return this;
        }

        /// <summary>
        /// Builds a new path with copied display and geometry properties, cloning each segment in
        /// order. Hover and highlight state is copied only when isPicking is true.
        /// </summary>
        public override CPath Clone(bool isPicking = false)
        {
            CPath sr = new()
            {
                Layer = Layer,
                LineType = LineType,
                IsVisible = _isVisible,
                IsLocked = _isLocked,
                IsCCW = IsCCW,
                HashIsCCW = HashIsCCW,
                IsSelected = IsSelected,
                PositionQuadrant = PositionQuadrant,
                LtRightTangent = LtRightTangent,
                RtLeftTangent = RtLeftTangent,
                LtCrossPoint = LtCrossPoint,
                RtCrossPoint = RtCrossPoint,
                MaxX = MaxX,
                MaxY = MaxY
            };
            if (isPicking)
            {
                sr.IsHighlighted = IsHighlighted;
                sr.IsHovered = IsHovered;
            }
            CVertex? bv = null;
            using (IEnumerator<CSegment> segementEnumerator = this.Segments.GetEnumerator())
            {
                while (segementEnumerator.MoveNext())
                {
                    CSegment segement = segementEnumerator.Current;
                    // Each segment after the first is cloned with the end vertex of the previously
                    // cloned segment. The first segment gets null.
                    if (sr.Segments.Count > 0)
                    {
                        SegmentCollection segemts = sr.Segments;
                        EdgeCollection lasts = segemts[segemts.Count - 1].EdgeGroups;
                        bv = lasts[lasts.Count - 1].EndVertex;
                    }
                    sr.Segments.Add(segement.Clone(isPicking, bv));
                }
            }
            // As in Closed, the clone's last edge is made to end on its own first start vertex.
            if (IsClosed)
            {
                SegmentCollection las = sr.Segments;
                EdgeCollection edges = las[las.Count - 1].EdgeGroups;
                edges[edges.Count - 1].EndVertex = sr.Segments[0].EdgeGroups[0].StartVertex;
            }
            sr.UpdateBounding();
            if (!this.IsNotchKnobSectionCollectionEmpty)
            {
                // Notch, knob and section data is copied only when every vertex of every segment
                // is linked.
                if (this.Segments.All(p => p.Vertices.All(v => v.IsLinked)))
                {
                    sr.CopyNotchKnobSectionCollection(this);
                }
            }
            if (isPicking)
            {
                // Notch hover and highlight flags are matched by index, only when both notch lists
                // have the same count, and only true values are carried over.
                if (this.Notches.Count == sr.Notches.Count)
                {
                    for (int i = 0; i < sr.Notches.Count; i++)
                    {
                        CNotch n = this.Notches[i];
                        CNotch k = sr.Notches[i];
                        if (n.IsHighlighted)
                            k.IsHighlighted = n.IsHighlighted;
                        if (n.IsHovered)
                            k.IsHovered = n.IsHovered;
                    }
                }
            }
            return sr;
        }

        /// <summary>
        /// Copies the pattern of originPath's first start vertex onto this path's first start
        /// vertex, and its last end vertex onto this path's last end vertex. If any of the four
        /// vertices is null, nothing changes. Both paths need at least one segment with an edge.
        /// </summary>
        public void CopyPatternEitherEnd(CPath originPath)
        {
            CVertex origin = originPath.Segments[0].EdgeGroups[0].StartVertex;
            SegmentCollection ol = originPath.Segments;
            EdgeCollection oc = ol[ol.Count - 1].EdgeGroups;
            CVertex? ov = oc[oc.Count - 1].EndVertex;
            CVertex? op = this.Segments[0].EdgeGroups[0].StartVertex;
            SegmentCollection sl = this.Segments;
            EdgeCollection sc = sl[sl.Count - 1].EdgeGroups;
            CVertex? vs = sc[sc.Count - 1].EndVertex;
            if (origin == null || ov == null || op == null || vs == null)
            {
                return;
            }
            op.CopyPattern(origin);
            vs.CopyPattern(ov);
            this.UpdatePositions();
        }

        /// <summary>
        /// Paths with no segments are never duplicates, not even of each other.
        /// </summary>
        public override bool IsDuplicate(CEntity entity, double tolerance = 0.0001)
        {
            if (entity is not CPath target) return false;
            if (this == null || target == null) return false;

            // 快速判定基本属性
            if (IsCCW != target.IsCCW) return false;
            if (Segments.Count != target.Segments.Count) return false;
            if (Segments.Count == 0) return false;
            if (IsClosed != target.IsClosed) return false;

            // The target is cloned so that reversing it during the direction check leaves the
            // caller's path untouched.
            CPath t = target.Clone();

            // 单线段情况
            if (Segments.Count == 1)
            {
                return Segments[0].IsDuplicate(t.Segments[0], tolerance);
            }

            // 非闭合曲线：只做一次方向统一
            if (!IsClosed)
            {
                // For example, if this path runs A to B and the target runs B to A, only the
                // crossed ends match. The clone is then reversed, and any other end pairing
                // returns false.
                Vector2d sStart = Segments[0].EdgeGroups[0].StartVertex.Position;
                EdgeCollection sl = Segments[Segments.Count - 1].EdgeGroups;
                Vector2d sEnd = sl[sl.Count - 1].EndVertex.Position;
                Vector2d tStart = t.Segments[0].EdgeGroups[0].StartVertex.Position;
                EdgeCollection tl = t.Segments[t.Segments.Count - 1].EdgeGroups;
                Vector2d tEnd = tl[tl.Count - 1].EndVertex.Position;

                // 方向不一致则反转目标路径
                if (!(sStart.Equals(tStart, tolerance) && sEnd.Equals(tEnd, tolerance)))
                {
                    if (sStart.Equals(tEnd, tolerance) && sEnd.Equals(tStart, tolerance))
                        t.Reverse();
                    else
                        return false;
                }
            }

            // 逐段比较
            for (int i = 0; i < Segments.Count; i++)
            {
                if (!Segments[i].IsDuplicate(t.Segments[i], tolerance))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The comparison is delegated to the segment, which is checked against this path's
        /// segments.
        /// </summary>
        public bool IsDuplicates(CSegment segment, double tolerance = 0.0001)
        {
            return segment.IsDuplicates(this.Segments.ToList(), tolerance);
        }

        /// <summary>
        /// True when any path in the list is a duplicate of this one; an empty list gives false.
        /// </summary>
        public bool IsDuplicates(List<CPath> paths, double tolerance = 0.0001)
        {
            CPath path = this;

            return paths.Any(p => path.IsDuplicate(p, tolerance));
        }
    }
}
