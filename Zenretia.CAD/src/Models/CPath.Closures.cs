/*
 * Gathers candidate indices from a uniform spatial grid and supplies the small predicates,
 * selectors, comparers and actions that path-editing code passes to LINQ and list methods over
 * vertices, edges, segments, sections and samples. The grid lookup clears and refills a list the
 * caller owns, and stamps each call so an index appears once even when it sits in several cells.
 * DelegateCache offers one shared instance, whose methods read only their arguments, and static
 * delegate slots that can be filled lazily from that instance. The other helper classes keep
 * public fields that a caller must set before passing one of their methods on as a delegate,
 * because each method reads those fields when it runs.
 */
#region Using directives

using NetTopologySuite.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenretia.CAD;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Numerics;

#endregion

namespace Zenretia.CAD.Models
{
    public partial class CPath : CCurve, IDirectionObject
    {
        internal sealed partial class SegmentGrid
        {
            /// <summary>
            /// Collects every stored index whose grid cell overlaps the segment's bounding box,
            /// widened by margin on all sides. The box becomes an inclusive range of cell
            /// coordinates, and each existing bucket in that range is scanned. Example with cell
            /// size 10, start (3, 4), end (25, -7) and margin 2: x spans 1..27, giving cells 0..2,
            /// and y spans -9..6, giving cells -1..0, so six cells are visited.
            /// </summary>
            public void FillGridCells(Vector2d start, Vector2d end, double margin, List<int> result)
            {
                // The list is reused across calls, so old results must be removed before any new
                // index is appended.
                result.Clear();
                // Min and max are taken per axis so the box is correct whichever endpoint lies
                // further left or lower.
                int minX = ToCellIndex(Math.Min(start.X, end.X) - margin);
                int maxX = ToCellIndex(Math.Max(start.X, end.X) + margin);
                int minY = ToCellIndex(Math.Min(start.Y, end.Y) - margin);
                int maxY = ToCellIndex(Math.Max(start.Y, end.Y) + margin);
                // Each call gets a new stamp that marks the indices it has already added. Indices
                // tagged with an earlier stamp count as unseen again, so the array never needs
                // clearing.
                cellTotal += 1;
                for (int x = minX; x <= maxX; x += 1)
                {
                    for (int y = minY; y <= maxY; y += 1)
                    {
                        // Cells with no bucket are skipped, so empty regions of the box cost only
                        // a dictionary lookup.
                        if (cellBuckets.TryGetValue((x, y), out List<int> bucket))
                        {
                            foreach (int index in bucket)
                            {
                                // After its first hit in this call, an index stored in several
                                // overlapping cells carries the current stamp. It is therefore
                                // added once, in the order it was first met.
                                if (cellCounts[index] == cellTotal) { continue; }
                                cellCounts[index] = cellTotal;
                                result.Add(index);
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Maps one coordinate to its cell by dividing by the cell size and flooring the
            /// result.
            /// </summary>
            int ToCellIndex(double value)
            {
                // Floor rather than a cast keeps negative coordinates in the right cell: -0.9
                // becomes -1, while truncation would give 0 and merge cells -1 and 0.
                return (int)Math.Floor(value / cellSize);
            }
        }
        /// <summary>
        /// Keeps one shared instance and a set of static delegate slots. The instance methods look
        /// only at their arguments, so the same instance serves every caller.
        /// </summary>
        [Serializable]
        internal sealed class DelegateCache
        {
            /// <summary>
            /// Shared instance whose methods are bound into the static delegate slots.
            /// </summary>
            public static readonly DelegateCache Instance = new();
            /// <summary>
            /// The static slots start out null. A caller fills a slot on first use with ??= from an
            /// Instance method, as CollectPathPositions does, and later calls reuse that delegate
            /// object instead of creating a new one.
            /// </summary>
            public static Func<CEdge, bool> EdgeFilter; public static Func<CVertex, bool> VertexFilter;
            public static Func<CSegment, bool> SegmentFilter; public static Action<CSection> SectionAction; public static Action<CSegment> SegmentAction;
            public static Action<CSegment> SegmentRemover; public static Action<CNotch> NotchAction; public static Action<CSection> SectionResetter;
            public static Func<CNotch, bool> NotchFilter; public static Func<CSegment, double> SegmentLengthSelector; public static Action<CVertex> VertexAction;
            public static Func<CSegment, CVertex> SegmentStartSelector; public static Func<CSegment, bool> SegmentLinkCheck; public static Func<CSegment, bool> SegmentValidCheck;
            public static Func<CVertex, bool> VertexLinkCheck; public static Func<CVertex, bool> VertexValidCheck; public static Func<CPosition, bool> PositionFilter;
            public static Predicate<CurveSegment> PathSampleFilter; public static Comparison<CrossingPoint> PathSampleComparer; public static Comparison<CrossingPoint> PathSampleOrder;
            public static Func<CEdge, bool> EdgeSelector; public static Func<CBezier, bool> BezierFilter; public static Comparison<Tuple<double, CSegment, Vector2d>> SegmentDistanceComparer;
            public static Func<KeyValuePair<CSegment, List<Vector2d>>, bool> SegmentEntryFilter; public static Func<KeyValuePair<CSegment, List<Vector2d>>, CSegment> SegmentEntrySelector;
            public static Func<KeyValuePair<CSegment, List<Vector2d>>, List<Vector2d>> SegmentEntryPoints; public static Func<KeyValuePair<CSegment, List<Vector2d>>, bool> SegmentEntryPredicate;
            public static Func<KeyValuePair<CSegment, List<Vector2d>>, CSegment> SegmentEntryKeySelector; public static Func<KeyValuePair<CSegment, List<Vector2d>>, List<Vector2d>> SegmentEntryPointList;
            public static Comparison<Tuple<double, Vector2d>> DistanceVertexComparer; public static Func<CVertex, bool> VertexCornerFilter; public static Func<CVertex, bool> VertexSmoothFilter;
            public static Func<CVertex, Vector2d> VertexPositionSelector; public static Func<CVertex, Vector2d> VertexPositionKey; public static Func<CEdge, bool> EdgeLinkFilter;
            public static Func<CEdge, bool> EdgeJoinFilter; public static Func<CPosition, Vector2d> PositionVectorSelector; public static Func<SelfIntersectionHit, Vector2d> HitPointSelector;
            public static Func<SelfIntersectionHit, Vector2d> HitPointKey; public static Func<CEdge, CSegment> EdgeSegmentSelector; public static Func<CEdge, double> EdgeMeasureA;
            public static Func<CEdge, double> EdgeMeasureB; public static Func<CEdge, double> EdgeMeasureC; public static Func<CEdge, double> EdgeMeasureD;
            public static Func<CEdge, double> EdgeMeasureE; public static Func<CVertex, Vector2d> VertexPointSelector; public static Func<CPath, List<Vector2d>> PathPointsSelector;
            public static Predicate<PathPoint> SampleRemovePredicate; public static Func<PathPoint, bool> SampleKeepFilter; public static Func<PathPoint, bool> SampleCheckFilter;
            public static Predicate<PathPoint> SampleMatchPredicate; public static Func<List<PathPoint>, bool> SampleListFilter; public static Func<bool, bool> BoolPassThrough;
            public static Func<CEdge, bool> EdgeConnectFilter; public static Func<CVertex, bool> VertexConnectFilter; public static Func<CVertex, bool> VertexOpenFilter;
            public static Func<CVertex, bool> VertexClosedFilter; public static Func<(double Angle, double), double> PairFirstSelector;
            public static Func<(double Angle, double), bool> PairPredicate; public static Func<(double Angle, double), double> PairSecondSelector;
            public static Func<double, double> DoubleIdentity; public static Func<IGrouping<double, double>, bool> GroupNonEmptyFilter;
            public static Func<IGrouping<double, double>, int> GroupCountSelector; public static Func<IGrouping<double, double>, double> GroupKeySelector;
            public static Func<double, double> DoubleKeyIdentity; public static Action<CVertex> VertexActionA; public static Action<CVertex> VertexActionB;
            public static Action<CVertex> VertexActionC; public static Action<CVertex> VertexActionD; public static Action<CVertex> VertexActionE;
            public static Func<CSection, bool> SectionFilterA; public static Func<CSegment, bool> SegmentFilterA; public static Func<CSection, bool> SectionFilterB;
            public static Func<CSegment, bool> SegmentFilterB; public static Func<CSection, bool> SectionFilterC; public static Func<CSegment, bool> SegmentFilterC;
            public static Func<CSection, bool> SectionFilterD; public static Func<CEdge, bool> EdgeFilterA; public static Func<CSegment, bool> SegmentFilterD;
            public static Func<CSection, IEnumerable<CEdge>> SectionEdgesSelector; public static Func<CSegment, bool> SegmentFilterE;
            public static Func<CSegment, bool> SegmentFilterF; public static Func<CVertex, bool> VertexFilterA; public static Func<CPosition, bool> PositionFilterA;
            public static Action<CSection> SectionActionA; public static Action<CSection> SectionActionB; public static Action<CSegment> SegmentActionA;
            public static Action<CPosition> PositionAction; public static Func<CPosition, Vector2d> PositionVectorKey; public static Func<CGRule, CGRule> RuleIdentityA;
            public static Func<CGRule, CGRule> RuleIdentityB; public static Func<CGRule, CGRule> RuleIdentityC; public static Func<CGRule, CGRule> RuleIdentityD;
            public static Func<CGRule, CGRule> RuleIdentityE; public static Action<CVertex> VertexActionF; public static Action<CVertex> VertexActionG;
            internal bool IsEdgeActive(CEdge edge)
            {
                // True for straight edges. IsEdgeConnected returns the opposite.
                return !edge.IsCurve;
            }
            internal bool HasVertexExtent(CVertex vertex)
            {
                // True when the corner radius is positive.
                return vertex.Radius > IntConstants.DoubleConstant(0);
            }
            /// <summary>
            /// Null is checked before IsCurve is read, so a null segment yields false instead of
            /// throwing.
            /// </summary>
            internal bool IsSegmentPresent(CSegment segment)
            {
                return segment != null && segment.IsCurve;
            }
            /// <summary>
            /// Drops each edge's cached Bezier. ResetSectionState does the same.
            /// </summary>
            internal void ResetSection(CSection section)
            {
                section.Edges.ForEach(e => e.Bezier = null);
            }
            /// <summary>
            /// Does nothing when the segment has no owning path; otherwise removes the segment from
            /// that path's Segments collection.
            /// </summary>
            internal void RemoveSegment(CSegment segment)
            {
                segment.Path?.Segments.Remove(segment);
            }
            internal void FlushSegment(CSegment segment)
            {
                segment.UpdateGeometry();
            }
            internal void ClearNotch(CNotch notch)
            {
                notch.InvalidateGeometry();
            }
            internal void ResetSectionState(CSection section)
            {
                section.Edges.ForEach(e => e.Bezier = null);
            }
            internal bool HasNotchType(CNotch notch)
            {
                return notch.CornerType == CCornerType.Notch;
            }
            internal double GetSegmentLength(CSegment segment)
            {
                return segment.Length;
            }
            internal void AdjustVertex(CVertex vertex)
            {
                // Flips the rounded state on each call. Applying it twice to the same vertex
                // restores the original corner.
                vertex.CornerType = vertex.CornerType == CCornerType.Round ? CCornerType.None : CCornerType.Round;
            }
            /// <summary>
            /// Takes the From vertex of the first edge, so the segment must hold at least one edge.
            /// </summary>
            internal CVertex GetSegmentStartVertex(CSegment segment)
            {
                return segment.Edges[0].From;
            }
            internal bool IsSegmentFlagged(CSegment segment)
            {
                return !segment.IsPoint;
            }
            internal bool IsSegmentLinked(CSegment segment)
            {
                return segment.IsDummy();
            }
            internal bool IsVertexLinked(CVertex vertex)
            {
                return vertex.IsDummy();
            }
            internal bool IsVertexLinkedAlt(CVertex vertex)
            {
                return vertex.IsDummy();
            }
            internal bool IsPositionLinked(CPosition position)
            {
                return position is CVertex vertex && vertex.IsDummy();
            }
            internal bool IsSampleActive(CurveSegment sample)
            {
                return sample.HasHighestRank();
            }
            /// <summary>
            /// Orders crossing points by ascending ScaledStartAngle. CompareSampleOffsets does the
            /// same on ScaledFinishAngle.
            /// </summary>
            internal int CompareSampleParams(CrossingPoint first, CrossingPoint second)
            {
                double angle = first.ScaledStartAngle; return angle.CompareTo(second.ScaledStartAngle);
            }
            internal int CompareSampleOffsets(CrossingPoint first, CrossingPoint second)
            {
                double angle = first.ScaledFinishAngle; return angle.CompareTo(second.ScaledFinishAngle);
            }
            internal bool IsEdgeConnected(CEdge edge)
            {
                return edge.IsCurve;
            }
            internal bool IsBezierPresent(CBezier bezier)
            {
                return bezier != null;
            }
            /// <summary>
            /// Sorts ascending by the distance in Item1; the segment and point are carried along
            /// unchanged.
            /// </summary>
            internal int CompareSegmentDistance(Tuple<double, CSegment, Vector2d> first, Tuple<double, CSegment, Vector2d> second)
            {
                double distance = first.Item1; return distance.CompareTo(second.Item1);
            }
            /// <summary>
            /// Keeps only the segments that gathered at least one point.
            /// </summary>
            internal bool HasSegmentEntries(KeyValuePair<CSegment, List<Vector2d>> entry)
            {
                return entry.Value.Count > 0;
            }
            internal CSegment GetEntrySegment(KeyValuePair<CSegment, List<Vector2d>> entry)
            {
                return entry.Key;
            }
            internal List<Vector2d> GetEntryPoints(KeyValuePair<CSegment, List<Vector2d>> entry)
            {
                return entry.Value;
            }
            internal bool IsEntrySegmentLinked(KeyValuePair<CSegment, List<Vector2d>> entry)
            {
                return entry.Key.IsDummy();
            }
            internal CSegment GetEntrySegmentKey(KeyValuePair<CSegment, List<Vector2d>> entry)
            {
                return entry.Key;
            }
            internal List<Vector2d> GetEntryPointKey(KeyValuePair<CSegment, List<Vector2d>> entry)
            {
                return entry.Value;
            }
            /// <summary>
            /// Compares second against first, so a sort gives descending distance. For distances 1
            /// and 3, 3.CompareTo(1) is positive, so the entry with 1 moves after the entry with 3
            /// and the farthest point comes first.
            /// </summary>
            internal int CompareDistanceVertex(Tuple<double, Vector2d> first, Tuple<double, Vector2d> second)
            {
                double distance = second.Item1; return distance.CompareTo(first.Item1);
            }
            internal bool IsVertexAttached(CVertex vertex)
            {
                return vertex.IsDummy();
            }
            internal bool IsVertexAttachedAlt(CVertex vertex)
            {
                return vertex.IsDummy();
            }
            internal Vector2d GetVertexPosition(CVertex vertex)
            {
                return vertex.CurrentPosition;
            }
            internal Vector2d GetVertexPositionAlt(CVertex vertex)
            {
                return vertex.CurrentPosition;
            }
            internal bool IsEdgeNamed(CEdge edge)
            {
                return edge.IsMirror;
            }
            internal bool IsEdgeNamedAlt(CEdge edge)
            {
                return edge.IsMirror;
            }
            internal Vector2d GetPositionVector(CPosition position)
            {
                return position.Position;
            }
            internal Vector2d GetHitPoint(SelfIntersectionHit hit)
            {
                return hit.Position;
            }
            internal Vector2d GetHitPointAlt(SelfIntersectionHit hit)
            {
                return hit.Position;
            }
            internal CSegment GetEdgeSegment(CEdge edge)
            {
                return edge.Segment;
            }
            internal double GetEdgeMeasureA(CEdge edge)
            {
                return edge.Length;
            }
            internal double GetEdgeMeasureB(CEdge edge)
            {
                return edge.Length;
            }
            internal double GetEdgeMeasureC(CEdge edge)
            {
                return edge.Length;
            }
            internal double GetEdgeMeasureD(CEdge edge)
            {
                return edge.Length;
            }
            internal double GetEdgeMeasureE(CEdge edge)
            {
                return edge.Length;
            }
            /// <summary>
            /// Projects each vertex to its current position and copies the result into a new list.
            /// VertexPointSelector is filled on first use and reused afterwards.
            /// </summary>
            internal List<Vector2d> CollectPathPositions(CPath path)
            {
                return path.Vertices().Select(VertexPointSelector ??= Instance.GetVertexPoint).ToList();
            }
            internal Vector2d GetVertexPoint(CVertex vertex)
            {
                return vertex.CurrentPosition;
            }
            /// <summary>
            /// A sample qualifies only when it is dirty and not hidden.
            /// </summary>
            internal bool IsSampleFlagged(PathPoint point)
            {
                return point.isDirty && !point.isHidden;
            }
            internal bool IsSampleMarked(PathPoint point)
            {
                return point.isSelected;
            }
            internal bool IsSampleUnmarked(PathPoint point)
            {
                return !point.isSelected;
            }
            internal bool IsSampleMarkedAlt(PathPoint point)
            {
                return point.isSelected;
            }
            /// <summary>
            /// True when the list holds two or more samples, so an empty list or a single sample is
            /// rejected.
            /// </summary>
            internal bool HasFewSamples(List<PathPoint> points)
            {
                return points.Count >= 2;
            }
            internal bool PassThroughBool(bool value)
            {
                return value;
            }
            internal bool IsEdgeLinkedAlt(CEdge edge)
            {
                return edge.IsMirror;
            }
            /// <summary>
            /// Needs both the independence flag and a chamfered or bumped corner; any other corner
            /// type returns false even when the vertex is independent.
            /// </summary>
            internal bool IsCornerRemovable(CVertex vertex)
            {
                return vertex.IsCornerIndependentOfSegments && (vertex.CornerType == CCornerType.Chamfered || vertex.CornerType == CCornerType.Bumped);
            }
            internal bool IsVertexFlagged(CVertex vertex)
            {
                return vertex.IsCornerIndependentOfSegments;
            }
            internal bool IsVertexFlaggedAlt(CVertex vertex)
            {
                return vertex.IsCornerIndependentOfSegments;
            }
            internal double GetPairSecond((double Angle, double) pair)
            {
                return pair.Item2;
            }
            /// <summary>
            /// Both bounds are inclusive, and only the Angle item is tested; the second item plays
            /// no part.
            /// </summary>
            internal bool IsPairInRange((double Angle, double) pair)
            {
                return pair.Angle >= IntConstants.DoubleConstant(57) && pair.Angle <= IntConstants.DoubleConstant(58);
            }
            internal double GetPairSecondAlt((double Angle, double) pair)
            {
                return pair.Item2;
            }
            internal double PassThroughDouble(double value)
            {
                return value;
            }
            /// <summary>
            /// Count() enumerates the group, and the result is true only when more than one value
            /// shares the key.
            /// </summary>
            internal bool HasMultipleItems(IGrouping<double, double> group)
            {
                return group.Count() > 1;
            }
            internal int CountGroupItems(IGrouping<double, double> group)
            {
                return group.Count();
            }
            /// <summary>
            /// Returns the arithmetic mean of the group's values. Average throws on an empty
            /// sequence, but a group made by GroupBy always holds at least one value.
            /// </summary>
            internal double GetGroupAverage(IGrouping<double, double> group)
            {
                return group.Average();
            }
            internal double PassThroughDoubleAlt(double value)
            {
                return value;
            }
            internal void ApplyVertexLink(CVertex vertex)
            {
                vertex.InvalidateGeometry();
            }
            /// <summary>
            /// Clears the independence flag, then invalidates the vertex geometry, then invalidates
            /// the owning path if there is one. The path is therefore refreshed only after the
            /// vertex has changed.
            /// </summary>
            internal void UpdateVertex(CVertex vertex)
            {
                vertex.SetIsCornerIndependentOfSegments(false);
                vertex.InvalidateGeometry();
                vertex.Path?.Invalidate();
            }
            /// <summary>
            /// Clears the dummy flag. The two methods that follow do the same.
            /// </summary>
            internal void SetVertexSmooth(CVertex vertex)
            {
                vertex.SetIsDummy(false);
            }
            internal void SetVertexSmoothAlt(CVertex vertex)
            {
                vertex.SetIsDummy(false);
            }
            internal void SetVertexSmoothAltB(CVertex vertex)
            {
                vertex.SetIsDummy(false);
            }
            internal bool IsSectionLinked(CSection section)
            {
                return section.IsDummy();
            }
            internal bool IsSegmentLinkedAlt(CSegment segment)
            {
                return segment.IsDummy();
            }
            internal bool IsSectionUnlinked(CSection section)
            {
                return !section.IsDummy();
            }
            internal bool IsSegmentUnlinked(CSegment segment)
            {
                return !segment.IsDummy();
            }
            internal bool IsSectionUnlinkedAlt(CSection section)
            {
                return !section.IsDummy();
            }
            internal bool IsSegmentUnlinkedAlt(CSegment segment)
            {
                return !segment.IsDummy();
            }
            internal bool IsSectionAttached(CSection section)
            {
                return section.IsDummy();
            }
            /// <summary>
            /// Unlike the methods around it, tests the edge's zero-length condition rather than a
            /// dummy flag.
            /// </summary>
            internal bool IsEdgeAttached(CEdge edge)
            {
                return edge.IsToZeroLength();
            }
            internal bool IsSegmentAttached(CSegment segment)
            {
                return segment.IsDummy();
            }
            internal IEnumerable<CEdge> GetSectionEdges(CSection section)
            {
                return section.Edges;
            }
            internal bool IsSegmentOpen(CSegment segment)
            {
                return !segment.IsClosed;
            }
            internal bool IsSegmentOpenAlt(CSegment segment)
            {
                return !segment.IsClosed;
            }
            internal bool IsVertexUnlinked(CVertex vertex)
            {
                return vertex.IsCornerIndependentOfSegments;
            }
            /// <summary>
            /// True when the position's IsGrading is false.
            /// </summary>
            internal bool IsPositionZero(CPosition position)
            {
                return !position.IsGrading;
            }
            internal void SetSectionFlag(CSection section)
            {
                section.InvalidateGeometry();
            }
            internal void SetSectionFlagAlt(CSection section)
            {
                section.InvalidateGeometry();
            }
            internal void SetSegmentFlag(CSegment segment)
            {
                segment.UpdateGeometry();
            }
            /// <summary>
            /// Positions that are not vertices are ignored: the as cast yields null and the call is
            /// skipped.
            /// </summary>
            internal void ApplyPositionLink(CPosition position)
            {
                (position as CVertex)?.InvalidateGeometry();
            }
            internal Vector2d GetPositionVectorAlt(CPosition position)
            {
                return position.Position;
            }
            internal CGRule CloneRuleA(CGRule rule)
            {
                // Size, Delta and Translate carry over. The five clone helpers behave identically.
                CGRule copy = new(); copy.Size = rule.Size; copy.Delta = rule.Delta; copy.Translate = rule.Translate; return copy;
            }
            internal CGRule CloneRuleB(CGRule rule)
            {
                CGRule copy = new(); copy.Size = rule.Size; copy.Delta = rule.Delta; copy.Translate = rule.Translate; return copy;
            }
            internal CGRule CloneRuleC(CGRule rule)
            {
                CGRule copy = new(); copy.Size = rule.Size; copy.Delta = rule.Delta; copy.Translate = rule.Translate; return copy;
            }
            internal CGRule CloneRuleD(CGRule rule)
            {
                CGRule copy = new(); copy.Size = rule.Size; copy.Delta = rule.Delta; copy.Translate = rule.Translate; return copy;
            }
            internal CGRule CloneRuleE(CGRule rule)
            {
                CGRule copy = new(); copy.Size = rule.Size; copy.Delta = rule.Delta; copy.Translate = rule.Translate; return copy;
            }
            internal void ClearVertexLink(CVertex vertex)
            {
                vertex.SetIsCornerIndependentOfSegments(false);
            }
            internal void ResetVertex(CVertex vertex)
            {
                vertex.InvalidateGeometry();
            }
        }
        /// <summary>
        /// Holds the upper end of the start-angle range. Set Limit before using IsWithinLimit.
        /// </summary>
        internal sealed class ClosureContext
        {
            public double Limit;
            /// <summary>
            /// Accepts crossings at either end of the range: the start angle must be at or below
            /// the fixed margin, or at or above Limit minus that margin. Points in the middle are
            /// rejected.
            /// </summary>
            internal bool IsWithinLimit(CrossingPoint point)
            {
                return point.ScaledStartAngle <= IntConstants.DoubleConstant(2) || point.ScaledStartAngle >= Limit - IntConstants.DoubleConstant(2);
            }
        }
        /// <summary>
        /// Returns true for vertices not in Vertices3, so as a filter it keeps only vertices
        /// outside the set. Vertices3 must be assigned first, or the lookup throws a
        /// NullReferenceException.
        /// </summary>
        internal sealed class VertexFilter
        {
            public HashSet<CVertex> Vertices3;
            internal bool ContainsVertex(CVertex vertex)
            {
                return !Vertices3.Contains(vertex);
            }
        }
        /// <summary>
        /// Holds interpolation bounds plus per-index visit flags, sample groups and ranges. Each
        /// accessor reads one slot by index, and an index outside the array or list throws.
        /// </summary>
        internal sealed class SweepParameters
        {
            public double StartValue; public double Span; public double EndValue; public bool[] Visited;
            public List<List<PathPoint>> SampleGroups;
            public List<(Vector2d, Vector2d)> SampleRanges; 
            /// <summary>
            /// Maps value linearly from 0..Span onto StartValue..EndValue. For example, StartValue
            /// 10, EndValue 20, Span 4 and value 1 give 10 + 0.25 * 10 = 12.5. A Span of zero gives
            /// an infinity or NaN rather than an exception.
            /// </summary>
            internal double Interpolate(double value)
            {
                return StartValue + (value / Span * (EndValue - StartValue));
            }
            /// <summary>
            /// Returns true when the slot has not yet been marked visited.
            /// </summary>
            internal bool IsVisited(int index)
            {
                return !Visited[index];
            }
            internal List<PathPoint> GetSampleGroup(int index)
            {
                return SampleGroups[index];
            }
            internal (Vector2d Item1, Vector2d Item2) GetSampleRange(int index)
            {
                return SampleRanges[index];
            }
        }
        /// <summary>
        /// Set FirstSample and LastSample before use. IsInterior then keeps locked samples other
        /// than those two endpoint objects.
        /// </summary>
        internal sealed class EndpointFilter
        {
            public PathPoint FirstSample; public PathPoint LastSample;
            internal bool IsInterior(PathPoint point)
            {
                return point.isLocked && point != FirstSample && point != LastSample;
            }
        }
        /// <summary>
        /// Pairs an output flag list with the path being edited. Both fields must be set before
        /// either method is passed on as a delegate.
        /// </summary>
        internal sealed class PathBuilder
        {
            public List<bool> Flags; public CPath Path;
            /// <summary>
            /// Appends one flag per section, in the order the sections are visited, so list
            /// positions line up with that visit order.
            /// </summary>
            internal void AddSectionFlag(CSection section)
            {
                Flags.Add(section.IsDummy());
            }
            /// <summary>
            /// Passes the fixed arguments false and true to CreateCurveFillet for every vertex it
            /// receives.
            /// </summary>
            internal void AddVertexLink(CVertex vertex)
            {
                Path.CreateCurveFillet(vertex, false, true);
            }
        }
        internal sealed class OffsetApplier
        {
            public double Offset;
            /// <summary>
            /// Writes the same Offset into OffsetDistance for every path passed in.
            /// </summary>
            internal void ApplyOffset(CPath path)
            {
                path.OffsetDistance = Offset;
            }
        }
        /// <summary>
        /// Reads Offset through the linked OffsetApplier on every call, so a later change to that
        /// applier's Offset is seen here. Offsetter must be set before use.
        /// </summary>
        internal sealed class ScaledOffsetApplier
        {
            public double Scale2; public OffsetApplier Offsetter;
            internal void ApplyScaledOffset(CPath path)
            {
                path.ComputeMinimumClearance(Offsetter.Offset, Scale2);
            }
        }
        /// <summary>
        /// Line-fit helpers over (X, Y) pairs, where Slope and Intercept describe the line y =
        /// Intercept + Slope * X.
        /// </summary>
        internal sealed class LineFilter
        {
            public double SlopeA; public double Threshold; public double Slope; public double Intercept;
            /// <summary>
            /// X and the fixed value minus X, each scaled by SlopeA, must both reach Threshold, so
            /// points too near either end of that X span are rejected.
            /// </summary>
            internal bool IsAboveThreshold((double X, double Y) point)
            {
                return point.X * SlopeA >= Threshold && (IntConstants.DoubleConstant(4) - point.X) * SlopeA >= Threshold;
            }
            /// <summary>
            /// Gives the intercept that a line of slope Slope needs in order to pass through the
            /// point: with Slope 2, point (3, 8) yields 8 - 6 = 2. ComputeResidualAlt is identical.
            /// </summary>
            internal double ComputeResidual((double X, double Y) point)
            {
                return point.Y - (Slope * point.X);
            }
            /// <summary>
            /// Compares the vertical distance to the line with a fixed tolerance: with Slope 2 and
            /// Intercept 1, point (3, 8) lies 8 - 7 = 1 away.
            /// </summary>
            internal bool IsNearLine((double X, double Y) point)
            {
                return Math.Abs(point.Y - (Intercept + (Slope * point.X))) <= IntConstants.DoubleConstant(6);
            }
            internal double ComputeResidualAlt((double X, double Y) point)
            {
                return point.Y - (Slope * point.X);
            }
        }
        /// <summary>
        /// Fills the position list for one path at a time, by index. Paths and Positions2 must be
        /// assigned first.
        /// </summary>
        internal sealed class PathPositionCache
        {
            public int CurrentIndex;
            public List<CPath> Paths;
            public List<CPosition>[] Positions2;
            /// <summary>
            /// Skips the index equal to CurrentIndex and never changes CurrentIndex itself.
            /// </summary>
            internal void UpdateCache(int index)
            {
                if (index == CurrentIndex)
                {
                    return;
                }
                // ElementAtOrDefault yields null for an index past the end of Paths, which leaves
                // the slot untouched. Any exception raised while reading or storing positions is
                // discarded, so a failure leaves the previous entry in place.
                try { CPath path = Paths.ElementAtOrDefault(index); if (path != null)
                    { Positions2[index] = path.Positions().ToList(); } } catch { }
            }
        }
        /// <summary>
        /// Measures offset distance from the start stored at Index in Span.Starts. The test is
        /// strict, so a value exactly at Threshold fails.
        /// </summary>
        internal sealed class ThresholdPredicate
        {
            public GradingContext Span; public double Threshold; public int Index;
            public Func<double, bool> Predicate;
            internal bool IsAboveThreshold(double value)
            {
                return Span.OffsetDistance(Span.Starts[Index], value) > Threshold;
            }
        }
        /// <summary>
        /// Matches points within a fixed tolerance of Target. IndexedPointFilter applies the same
        /// kind of test to the point half of a (point, index) pair, with its own tolerance.
        /// </summary>
        internal sealed class PointMatcher
        {
            public Vector2d Target;
            internal bool IsNearTarget(Vector2d point)
            {
                return point.IsCloseTo(Target, IntConstants.DoubleConstant(9));
            }
        }
        internal sealed class IndexedPointFilter
        {
            public Vector2d Center;
            internal bool IsNearCenter((Vector2d, int) entry)
            {
                return entry.Item1.IsCloseTo(Center, IntConstants.DoubleConstant(43));
            }
        }
        /// <summary>
        /// The test is strictly greater than, so the entry at MinIndex itself is excluded.
        /// </summary>
        internal sealed class IndexThresholdFilter
        {
            public int MinIndex;
            internal bool IsAboveMinIndex((Vector2d, int) entry)
            {
                return entry.Item2 > MinIndex;
            }
        }
        /// <summary>
        /// True for sections not in Sections2, so as a filter it keeps sections outside the set.
        /// Sections2 must be assigned before use.
        /// </summary>
        internal sealed class SectionFilter
        {
            public HashSet<CSection> Sections2;
            internal bool ContainsSection(CSection section)
            {
                return !Sections2.Contains(section);
            }
        }
    }
}
