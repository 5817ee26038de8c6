/*
 * Resolves a path's self-intersections by smoothing, splitting and regrouping its segments.
 * SplitSelfIntersections first marks vertices near each hit on a clone and keeps the clone if that
 * removes every crossing. Otherwise it splits at de-duplicated hit points and, for closed paths,
 * groups the pieces by recurring start points. ChainPaths then joins each group into a closed
 * loop, and AreConnected fuses neighbouring vertices as it goes. On cutting layers, one loop is
 * chosen as the outer path and the others are marked inner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
    public partial class CPath : CCurve, IDirectionObject
    {
        /// <summary>
        /// Uses a strict straddle test. Each cross product is a signed side of a point relative to
        /// the other segment's line. Both segments must have their ends on opposite sides of the
        /// other line. A zero product (an endpoint touching a line, or collinear segments) makes it
        /// return false. Indexes n+1 and p+1 must exist in m.Points.
        /// </summary>
        private static bool TryFindCrossing(GradingContext m, int n, int p, out Vector2d r)
        {
            r = default(Vector2d);
            Vector2d firstStart = m.Points[n];
            Vector2d firstEnd = m.Points[n + 1];
            Vector2d secondStart = m.Points[p];
            Vector2d secondEnd = m.Points[p + 1];
            double secondStartSide = Vector2d.Cross(firstEnd - firstStart, secondStart - firstStart);
            double secondEndSide = Vector2d.Cross(firstEnd - firstStart, secondEnd - firstStart);
            double firstStartSide = Vector2d.Cross(secondEnd - secondStart, firstStart - secondStart);
            double firstEndSide = Vector2d.Cross(secondEnd - secondStart, firstEnd - secondStart);
            bool secondStraddles = (secondStartSide > 0 && secondEndSide < 0) || (secondStartSide < 0 && secondEndSide > 0);
            bool firstStraddles = (firstStartSide > 0 && firstEndSide < 0) || (firstStartSide < 0 && firstEndSide > 0);
            if (!firstStraddles || !secondStraddles)
            {
                return false;
            }
            // The ratio is the parameter along the first segment, from the signed distances of its
            // two ends to the second line. For example, sides 2 and -6 give 2 / (2 - (-6)) = 0.25,
            // a quarter of the way from firstStart.
            double ratio = firstStartSide / (firstStartSide - firstEndSide);
            r = firstStart + (firstEnd - firstStart) * ratio;
            return true;
        }

        /// <summary>
        /// Projects n onto segment p and clamps the parameter to [0, 1], so points past either end
        /// measure to that endpoint. With start (0,0), end (4,0) and n = (6,3), the parameter is
        /// 24/16 = 1.5, which clamps to 1. The distance is then sqrt(4+9) ≈ 3.61.
        /// </summary>
        private static double SegmentDistance(GradingContext m, Vector2d n, int p)
        {
            Vector2d start = m.Points[p];
            Vector2d direction = m.Points[p + 1] - start;
            double lengthSquared = direction.X * direction.X + direction.Y * direction.Y;
            // A zero-length segment would divide by zero below, so it falls back to the distance
            // to its start.
            if (lengthSquared <= 0)
            {
                return (n - start).Length;
            }
            double position = Math.Clamp(((n.X - start.X) * direction.X + (n.Y - start.Y) * direction.Y) / lengthSquared, 0.0, 1.0);
            return (n - (start + direction * position)).Length;
        }

        /// <summary>
        /// Returns the count reported by ProcessMarkedVertices, or 0 when fewer than two vertices
        /// lie near hit points. Each delegate is created once and stored in a static slot of
        /// DelegateCache, so later calls reuse it.
        /// </summary>
        private int ApplyIntersectionHits(List<SelfIntersectionHit> m)
        {
            List<CVertex> vertices = Vertices.ToList();
            Action<CVertex> resetAction = DelegateCache.VertexActionC;
            if (resetAction == null)
            {
                resetAction = new Action<CVertex>(DelegateCache.Instance.SetVertexSmooth);
                DelegateCache.VertexActionC = resetAction;
            }
            vertices.ForEach(resetAction);
            int marked = 0;
            // Only vertices flipped from not smooth to smooth are counted. A vertex near two hits
            // is therefore counted once.
            foreach (SelfIntersectionHit hit in m)
            {
                foreach (CVertex vertex in vertices)
                {
                    Vector2d offset = vertex.Position - hit.Point;
                    if (offset.Length > IndexConstants.DoubleConstant(6))
                    {
                        continue;
                    }
                    if (!vertex.IsSmooth)
                    {
                        vertex.IsSmooth = true;
                        marked += 1;
                    }
                }
            }
            // A single marked vertex is not processed; the restore delegate is run over the
            // snapshot instead.
            if (marked < 2)
            {
                Action<CVertex> restoreAction = DelegateCache.VertexActionD;
                if (restoreAction == null)
                {
                    restoreAction = new Action<CVertex>(DelegateCache.Instance.SetVertexSmoothAlt);
                    DelegateCache.VertexActionD = restoreAction;
                }
                vertices.ForEach(restoreAction);
                return 0;
            }
            int changed = ProcessMarkedVertices(IndexConstants.DoubleConstant(6));
            // Vertices is read again here instead of reusing the earlier list, so the finish pass
            // sees the vertices as they are after processing.
            IEnumerable<CVertex> currentVertices = Vertices;
            Action<CVertex> finishAction = DelegateCache.VertexActionE;
            if (finishAction == null)
            {
                finishAction = new Action<CVertex>(DelegateCache.Instance.SetVertexSmoothAltB);
                DelegateCache.VertexActionE = finishAction;
            }
            currentVertices.ForEach(finishAction);
            if (changed > 0)
            {
                InvalidateCache();
            }
            return changed;
        }

        /// <summary>
        /// The results list is only filled on Split; every Failed and NoIntersections return leaves
        /// it empty.
        /// </summary>
        public SelfIntersectionSplitStatus SplitSelfIntersections(out List<CPath> results)
        {
            results = new List<CPath>();
            List<SelfIntersectionHit> hits = FindSelfIntersections();
            if (hits.Count == 0)
            {
                return SelfIntersectionSplitStatus.NoIntersections;
            }
            // Work happens on a clone so that this path is not changed while smoothing is tried.
            // The clone takes the same Parent.
            CPath source = this;
            CPath smoothed = Clone(false);
            smoothed.Parent = Parent;
            if (smoothed.ApplyIntersectionHits(hits) > 0)
            {
                source = smoothed;
                // If smoothing changed vertices, the clone is scanned again. When no hits remain,
                // the clone alone is the result.
                hits = source.FindSelfIntersections();
                if (hits.Count == 0)
                {
                    CopyAttributesTo(source);
                    results.Add(source);
                    return SelfIntersectionSplitStatus.Split;
                }
            }
            // When smoothing changed vertices but hits remain, the smoothed clone is what gets
            // split, not this path.
            List<CPath> pieces = source.SplitAtPoints(CollectHitPoints(hits));
            if (pieces.Count == 0)
            {
                return SelfIntersectionSplitStatus.Failed;
            }
            // Closedness is taken from this path, not from source.
            if (!IsClosed)
            {
                foreach (CPath piece in pieces)
                {
                    piece.Refresh();
                    // Pieces no longer than the length threshold are dropped as slivers.
                    if (piece.Length <= IndexConstants.DoubleConstant(2))
                    {
                        continue;
                    }
                    CopyAttributesTo(piece);
                    results.Add(piece);
                }
                if (results.Count != 0)
                {
                    return SelfIntersectionSplitStatus.Split;
                }
                return SelfIntersectionSplitStatus.Failed;
            }
            List<CPath> loops = new List<CPath>();
            foreach (List<CPath> group in GroupByIntersections(pieces))
            {
                CPath loop = ChainPaths(group);
                if (loop != null && !(loop.Length <= IndexConstants.DoubleConstant(2)))
                {
                    CopyAttributesTo(loop);
                    loops.Add(loop);
                }
            }
            if (loops.Count == 0)
            {
                return SelfIntersectionSplitStatus.Failed;
            }
            CLayerType layerType = Layer.Type;
            bool isCutting = layerType == CLayerType.Cutting || layerType == CLayerType.CuttingExtension;
            if (!isCutting)
            {
                results.AddRange(loops);
                return SelfIntersectionSplitStatus.Split;
            }
            // This assumes the path has at least one segment with one edge. The original start
            // vertex guides which loop is picked as outer and where it restarts.
            CVertex firstVertex = Segments[0].Edges[0].StartVertex;
            Vector2d? start = firstVertex?.Position;
            CPath outer = SelectOuterPath(loops, start);
            loops.Remove(outer);
            if (start.HasValue)
            {
                outer = outer.WithStartPoint(start.Value, false);
            }
            outer.Refresh();
            // If the outer loop still crosses itself, the split fails and no results are added.
            if (outer.FindSelfIntersections().Count > 0)
            {
                return SelfIntersectionSplitStatus.Failed;
            }
            CopyAttributesTo(outer);
            results.Add(outer);
            foreach (CPath inner in loops)
            {
                // Inner loops already received attributes when they were built, so here they are
                // only marked.
                inner.MarkAsInner();
                results.Add(inner);
            }
            return SelfIntersectionSplitStatus.Split;
        }

        /// <summary>
        /// An overlap contributes both of its ends and a crossing contributes its point. The same
        /// crossing found for two segment pairs yields one split point.
        /// </summary>
        private static List<Vector2d> CollectHitPoints(List<SelfIntersectionHit> m)
        {
            List<Vector2d> points = new List<Vector2d>();
            foreach (SelfIntersectionHit hit in m)
            {
                if (hit.Kind == SelfIntersectionKind.Overlap)
                {
                    AddDistinctPoint(points, hit.OverlapStart);
                    AddDistinctPoint(points, hit.OverlapEnd);
                    continue;
                }
                AddDistinctPoint(points, hit.Point);
            }
            return points;
        }

        /// <summary>
        /// Mirrors the closed branch of SplitSelfIntersections but only returns the outer loop. It
        /// copies no attributes, ignores the layer type, and returns null when splitting or
        /// chaining yields nothing.
        /// </summary>
        private CPath BuildLoopPath(List<SelfIntersectionHit> m)
        {
            List<CPath> pieces = SplitAtPoints(CollectHitPoints(m));
            if (pieces.Count == 0)
            {
                return null;
            }
            List<CPath> loops = new List<CPath>();
            foreach (List<CPath> group in GroupByIntersections(pieces))
            {
                CPath loop = ChainPaths(group);
                if (loop == null)
                {
                    continue;
                }
                if (loop.Length <= IndexConstants.DoubleConstant(2))
                {
                    continue;
                }
                loop.Refresh();
                loops.Add(loop);
            }
            if (loops.Count == 0)
            {
                return null;
            }
            CVertex firstVertex = Segments[0].Edges[0].StartVertex;
            return SelectOuterPath(loops, firstVertex?.Position);
        }

        /// <summary>
        /// Scans the list linearly and keeps the first point found near a location. Later
        /// near-duplicates are dropped.
        /// </summary>
        private static void AddDistinctPoint(List<Vector2d> m, Vector2d n)
        {
            PointMatcher matcher = new PointMatcher();
            matcher.Target = n;
            if (m.Any(new Func<Vector2d, bool>(matcher.IsNearTarget)))
            {
                return;
            }
            m.Add(matcher.Target);
        }

        /// <summary>
        /// Links m to this path, gives it this path's Parent, and refreshes it.
        /// </summary>
        private void JoinWith(CPath m)
        {
            m.LinkTo(this);
            m.Parent = Parent;
            m.Refresh();
        }

        /// <summary>
        /// Walks the pieces in order, remembering each start point with the position it had in
        /// current. When a piece starts at an already recorded point, the pieces from that position
        /// onward close a loop and move into their own group. For example, with starts P0, X, Y, X
        /// for pieces A to D, D yields group [B, C], leaving [A, D] as the final group.
        /// </summary>
        private static List<List<CPath>> GroupByIntersections(List<CPath> m)
        {
            List<List<CPath>> groups = new List<List<CPath>>();
            List<CPath> current = new List<CPath>();
            List<(Vector2d, int)> openPoints = new List<(Vector2d, int)>();
            foreach (CPath path in m)
            {
                IndexedPointFilter pointFilter = new IndexedPointFilter();
                // Pieces with no segments or no start vertex are skipped and belong to no group.
                if (path.Segments.Count == 0)
                {
                    continue;
                }
                CVertex firstVertex = path.Segments[0].Edges[0].StartVertex;
                Vector2d? start = firstVertex?.Position;
                if (!start.HasValue)
                {
                    continue;
                }
                pointFilter.Center = start.Value;
                int found = openPoints.FindIndex(new Predicate<(Vector2d, int)>(pointFilter.IsNearCenter));
                if (found < 0)
                {
                    openPoints.Add((pointFilter.Center, current.Count));
                }
                else
                {
                    IndexThresholdFilter indexFilter = new IndexThresholdFilter();
                    indexFilter.MinIndex = openPoints[found].Item2;
                    // The matched start is not recorded again, so a later return to it is compared
                    // against the original entry.
                    if (indexFilter.MinIndex < current.Count)
                    {
                        groups.Add(current.GetRange(indexFilter.MinIndex, current.Count - indexFilter.MinIndex));
                        current.RemoveRange(indexFilter.MinIndex, current.Count - indexFilter.MinIndex);
                        openPoints.RemoveAll(new Predicate<(Vector2d, int)>(indexFilter.IsAboveMinIndex));
                    }
                }
                current.Add(path);
            }
            if (current.Count > 0)
            {
                groups.Add(current);
            }
            return groups;
        }

        /// <summary>
        /// Concatenates segments in list order and returns null on any gap between neighbours.
        /// AreConnected may rebind vertices while checking, so inputs can be changed even when null
        /// is returned.
        /// </summary>
        private static CPath ChainPaths(List<CPath> m)
        {
            List<CSegment> segments = new List<CSegment>();
            foreach (CPath path in m)
            {
                if (path.Segments.Count == 0)
                {
                    continue;
                }
                if (segments.Count > 0)
                {
                    if (!AreConnected(segments[segments.Count - 1], path.Segments[0]))
                    {
                        return null;
                    }
                }
                segments.AddRange(path.Segments);
            }
            if (segments.Count == 0)
            {
                return null;
            }
            CVertex first = segments[0].Edges[0].StartVertex;
            EdgeCollection lastEdges = segments[segments.Count - 1].Edges;
            CVertex last = lastEdges[lastEdges.Count - 1].EndVertex;
            if (first == null || last == null)
            {
                return null;
            }
            // Ends that are distinct vertices but close enough are fused. If only the last one is
            // a notch, it replaces the first, so the notch survives the join.
            if (!ReferenceEquals(first, last))
            {
                if (!first.Position.IsNear(last.Position, IndexConstants.DoubleConstant(43)))
                {
                    return null;
                }
                if (!(first is CNotch))
                {
                    CNotch notch = last as CNotch;
                    if (notch != null)
                    {
                        first.ReplaceWith(notch);
                    }
                }
                EdgeCollection closingEdges = segments[segments.Count - 1].Edges;
                // The start vertex is read again rather than reusing first, so the closing edge
                // ends at whatever vertex now starts the chain.
                closingEdges[closingEdges.Count - 1].EndVertex = segments[0].Edges[0].StartVertex;
            }
            CPath chained = new CPath(segments, true);
            // The chain is rejected if the new path does not report itself closed.
            if (!chained.IsClosed)
            {
                return null;
            }
            return chained;
        }

        /// <summary>
        /// Checks and also mutates the segments. If the two vertices are distinct but near each
        /// other, they are merged into one shared vertex. A notch at the end of m is kept; in every
        /// other case the start vertex of n replaces the end of m.
        /// </summary>
        private static bool AreConnected(CSegment m, CSegment n)
        {
            EdgeCollection edges = m.Edges;
            CVertex end = edges[edges.Count - 1].EndVertex;
            CVertex start = n.Edges[0].StartVertex;
            if (end == null || start == null)
            {
                return false;
            }
            if (ReferenceEquals(end, start))
            {
                return true;
            }
            if (!end.Position.IsNear(start.Position, IndexConstants.DoubleConstant(43)))
            {
                return false;
            }
            if (end is CNotch && !(start is CNotch))
            {
                n.Edges[0].StartVertex = end;
                return true;
            }
            EdgeCollection closingEdges = m.Edges;
            closingEdges[closingEdges.Count - 1].EndVertex = start;
            return true;
        }
    }
}
