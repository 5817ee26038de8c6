/*
 * Static geometry helpers for CDesign. They gather the sections behind runs of path edges, and
 * they measure corner turns, long line edges and how far cubic curves stray from their chords.
 * They also sample closed paths into a ring region and record which objects fall fully or partly
 * outside it. Point lists for these checks come from SampleObjectPoints, TryCollectSymbolPoints
 * and GetEntityPoints. A RingRegionIndex built by TryGetRingRegion is what ReportOutsideElements
 * tests against. The methods keep no shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

using Zenretia.CAD.Models;

namespace Zenretia.CAD.Models
{
    public partial class CDesign : CObject
    {
        /// <summary>
        /// 開始位置から指定個数の辺に対応する区間を、重複を除いて集める。
        /// </summary>
        internal static List<CObject> CollectSectionObjects(List<CEdge> edges, Dictionary<CEdge, CSection> sectionMap, int start, int count)
        {
            List<CObject> result = new();
            // Several edges can map to the same section, so the set keeps each section once while
            // result keeps first-seen order.
            HashSet<CSection> seen = new();

            for (int offset = 0; offset < count; offset++)
            {
                // The modulo wraps the run past the end of the list, so edges must be non-empty
                // whenever count is positive. With 5 edges, start 3 and count 4, indices 3, 4, 0,
                // 1 are visited.
                CEdge edge = edges[(start + offset) % edges.Count];
                // Edges with no entry in sectionMap are skipped silently.
                if (sectionMap.TryGetValue(edge, out CSection? section) && seen.Add(section))
                {
                    result.Add(section);
                }
            }

            return result;
        }

        /// <summary>
        /// 辺の始点から末点へのベクトルを返す。
        /// </summary>
        private static Vector2d EdgeVector(CEdge edge)
        {
            // Both endpoints must be set; the null-forgiving Value reads assume the edge has a
            // start and an end.
            return edge.End!.Value - edge.Start!.Value;
        }

        /// <summary>
        /// Fills one value per corner for the first count edges: the signed turn from each edge to
        /// the next, divided by a scale taken from their combined lengths.
        /// </summary>
        private static double[] ComputeCornerAngles(List<CEdge> edges, int count)
        {
            double[] angles = new double[count];

            for (int index = 0; index < count; index++)
            {
                CEdge current = edges[index];
                // The last corner pairs with edges[0], so a closed path's closing corner is
                // measured too.
                CEdge next = edges[(index + 1) % edges.Count];

                // Corners touching a non-line edge get the fallback value instead of an angle.
                if (!current.IsLine || !next.IsLine)
                {
                    angles[index] = IntConstants.DoubleConstant(35);
                    continue;
                }

                Vector2d currentVector = EdgeVector(current);
                Vector2d nextVector = EdgeVector(next);
                double scale = (currentVector.Magnitude() + nextVector.Magnitude()) / IntConstants.DoubleConstant(17);

                // Two zero-length edges give a zero scale, so the fallback is used to avoid
                // dividing by zero.
                if (scale <= 0)
                {
                    angles[index] = IntConstants.DoubleConstant(35);
                    continue;
                }

                // Atan2(cross, dot) is the signed angle, positive for a counterclockwise turn. For
                // current (1,0) and next (0,1), cross is 1 and dot is 0, giving π/2 before
                // scaling.
                angles[index] = Math.Atan2(currentVector.X * nextVector.Y - currentVector.Y * nextVector.X, currentVector.X * nextVector.X + currentVector.Y * nextVector.Y) / scale;
            }

            return angles;
        }

        /// <summary>
        /// Packs the inputs into a SampleState passed by ref to NeighbourTurn.At for the previous
        /// and next neighbours. A split passes only if its own magnitude clears a threshold and
        /// dominates the larger neighbour by a factor.
        /// </summary>
        private static bool IsSplitValid(double[] values, int[] ranks, int rank, int limit, int start, bool closed)
        {
            SampleState state = default;
            state.Values = values;
            state.Ranks = ranks;
            state.Rank = rank;
            state.Limit = limit;
            state.Start = start;
            state.Closed = closed;

            double value = Math.Abs(state.Values[state.Start]);

            // NaN is rejected explicitly because the less-than test is false for NaN.
            if (double.IsNaN(value) || value < IntConstants.DoubleConstant(73))
            {
                return false;
            }

            double neighbor = Math.Max(NeighbourTurn.At(-1, ref state), NeighbourTurn.At(1, ref state));

            // A negative result from both neighbour lookups rejects the split outright.
            if (neighbor < 0)
            {
                return false;
            }

            return value >= neighbor * IntConstants.DoubleConstant(24);
        }

        /// <summary>
        /// Flags line edges that are long compared with the longer of their neighbours. Non-line
        /// edges are never flagged.
        /// </summary>
        private static bool[] FindCurvatureExtrema(CPath path, List<CEdge> edges)
        {
            int count = edges.Count;
            bool[] result = new bool[count];

            for (int index = 0; index < count; index++)
            {
                if (!edges[index].IsLine)
                {
                    continue;
                }

                double neighbor = 0;
                // On an open path the first edge has no previous neighbour and the last has no
                // next one, so only the existing side counts.
                if (path.IsClosed || index > 0)
                {
                    // Adding count keeps the index non-negative when index is 0 on a closed path.
                    neighbor = Math.Max(neighbor, edges[(index - 1 + count) % count].Length);
                }
                if (path.IsClosed || index < count - 1)
                {
                    neighbor = Math.Max(neighbor, edges[(index + 1) % count].Length);
                }

                // With no neighbour, or only zero-length neighbours, neighbor stays 0 and the edge
                // is not flagged.
                result[index] = neighbor > 0 && edges[index].Length >= neighbor * IntConstants.DoubleConstant(38);
            }

            return result;
        }

        /// <summary>
        /// Builds two cubics, start to middle and middle to end. Their inner control points at the
        /// middle lie along the start-to-end direction, so the joint is tangent to that chord.
        /// Returns the larger deviation of the two, or 0 when start and end coincide.
        /// </summary>
        private static double SolveCurveParameter(Vector2d start, Vector2d middle, Vector2d end)
        {
            Vector2d direction = end - start;
            double length = direction.Magnitude();

            if (length <= 0)
            {
                return 0;
            }

            direction = direction / length;

            Vector2d firstSpan = middle - start;
            double first = FindMaxCubicDistance(start, start + (middle - start) / IntConstants.DoubleConstant(24), middle - direction * (firstSpan.Magnitude() / IntConstants.DoubleConstant(24)), middle);

            Vector2d secondSpan = end - middle;
            return Math.Max(first, FindMaxCubicDistance(middle, middle + direction * (secondSpan.Magnitude() / IntConstants.DoubleConstant(24)), end - (end - middle) / IntConstants.DoubleConstant(24), end));
        }

        /// <summary>
        /// 始点と終点を結ぶ弦に対する、曲線上の標本点の最大距離を求める。
        /// </summary>
        private static double FindMaxCubicDistance(Vector2d p0, Vector2d p1, Vector2d p2, Vector2d p3)
        {
            Vector2d chord = p3 - p0;
            double length = chord.Magnitude();

            if (length <= 0)
            {
                return 0;
            }

            // Unit normal to the chord; dotting it with point minus p0 gives perpendicular
            // distance from the chord line.
            Vector2d normal = new(-chord.Y / length, chord.X / length);

            double maxDistance = 0;

            // Only the parameter values in QuadratureNodes are tested, so the result is the
            // largest sampled distance, not an exact maximum.
            foreach (double t in QuadratureNodes)
            {
                double u = IntConstants.DoubleConstant(4) - t;

                Vector2d point = p0 * (u * u * u)
                    + p1 * (IntConstants.DoubleConstant(24) * u * u * t)
                    + p2 * (IntConstants.DoubleConstant(24) * u * t * t)
                    + p3 * (t * t * t);
                maxDistance = Math.Max(maxDistance, Math.Abs(normal.X * (point.X - p0.X) + normal.Y * (point.Y - p0.Y)));
            }

            return maxDistance;
        }

        internal static CurveCandidateRun CreateCandidateRun(CPath path, List<CEdge> edges, Dictionary<CEdge, CSection> sectionMap, int start, int count, double tolerance)
        {
            // TotalTurnDegree receives the tolerance argument as given.
            return new CurveCandidateRun
            {
                Path = path,
                Sections = CollectSectionObjects(edges, sectionMap, start, count),
                FirstEdgeIndex = start,
                EdgeCount = count,
                TotalTurnDegree = tolerance
            };
        }

        /// <summary>
        /// 閉じたパスを標本化し、その点列からリング領域の索引を作る。
        /// </summary>
        private static bool TryGetRingRegion(CPath path, out RingRegionIndex? region, out List<Vector2d> points)
        {
            region = null;
            points = new();

            // Null or open paths return false with region null and points empty.
            if (path == null || !path.IsClosed)
            {
                return false;
            }

            double maxLength = 0;
            foreach (CEdge edge in path.Edges())
            {
                if (edge.Length > maxLength)
                {
                    maxLength = edge.Length;
                }
            }

            // Sample density grows with the longest edge and is bounded by the two clamp
            // constants.
            int sampleCount = Math.Clamp((int)Math.Ceiling(maxLength / IntConstants.DoubleConstant(4)), IntConstants.IntConstant(34), IntConstants.IntConstant(7));
            points = path.SamplePoints(sampleCount).ToList();

            // On this failure, points still holds the samples even though region stays null.
            if (points.Count < IntConstants.IntConstant(4))
            {
                return false;
            }

            region = new RingRegionIndex(points, IntConstants.DoubleConstant(28));

            return true;
        }

        /// <summary>
        /// 点列がリング領域の外側にかかる対象物を結果に記録する。
        /// </summary>
        private static void ReportOutsideElements(OutsideElementResult result, RingRegionIndex region, CObject target, IEnumerable<Vector2d> points)
        {
            // Classifies target by where its points fall. Any Locate result other than Outside
            // counts as inside.
            bool hasOutside = false;
            bool hasInside = false;
            bool hasAny = false;

            foreach (Vector2d point in points)
            {
                hasAny = true;

                if (region.Locate(point) == RingRegion.Outside)
                {
                    hasOutside = true;
                }
                else
                {
                    hasInside = true;
                }

                // Once both kinds are seen the outcome cannot change, so iteration stops early.
                if (hasOutside && hasInside)
                {
                    break;
                }
            }

            // Empty input or no outside point records nothing.
            if (!hasAny || !hasOutside)
            {
                return;
            }

            if (hasInside)
            {
                result.PartiallyOutside.Add(target);
                return;
            }

            result.FullyOutside.Add(target);
        }

        internal static IEnumerable<Vector2d> SampleObjectPoints(CObject target)
        {
            // ToArray fixes the samples so callers can enumerate them repeatedly. Unsupported
            // types yield an empty array.
            return target switch
            {
                CSection section => section.GetDividePoints(IntConstants.IntConstant(34)).ToArray(),
                CCircle circle => circle.GetFlattenPoints(IntConstants.IntConstant(69)).ToArray(),
                Arc arc => arc.GetFlattenPoints(IntConstants.IntConstant(24)).ToArray(),
                _ => Array.Empty<Vector2d>()
            };
        }

        /// <summary>
        /// Only section, circle and arc drawings of CCurve entities contribute; returns false when
        /// none produced points.
        /// </summary>
        private static bool TryCollectSymbolPoints(CSymbol symbol, out List<Vector2d> points)
        {
            points = new();

            foreach (CEntity entity in symbol.Entities)
            {
                if (!(entity is CCurve))
                {
                    continue;
                }

                foreach (CObject drawing in entity.Objects)
                {
                    if (!(drawing is CSection || drawing is CCircle || drawing is Arc))
                    {
                        continue;
                    }

                    points.AddRange(CDesign.SampleObjectPoints(drawing));
                }
            }

            return points.Count > 0;
        }

        private static IReadOnlyList<Vector2d> GetEntityPoints(CEntity entity)
        {
            // Text and symbols contribute their bounding-box corners. Unknown entity types give an
            // empty list.
            return entity switch
            {
                CText text => text.GetBounds().Corners(),
                CSymbol symbol => symbol.GetBounds().Corners(),
                CBitmap bitmap => bitmap.BoundsPoints,
                _ => new List<Vector2d>()
            };
        }

        private static IEnumerable<Vector2d> YieldPoints(IReadOnlyList<Vector2d> points)
        {
            PointIterator iterator = new PointIterator(IntConstants.IntConstant(55));
            iterator.Points = points;
            return iterator;
        }

        /// <summary>
        /// Sorts contour candidates into full duplicates and partial overlaps in two passes over
        /// the same tolerance.
        /// </summary>
        private static void RemoveDuplicateLines(DuplicateLineResult result, List<CEntity> entities, double tolerance)
        {
            List<Candidate> candidates = CDesign.BuildContourParts(entities, tolerance);

            if (candidates.Count < IntConstants.IntConstant(2))
            {
                return;
            }

            // Candidates with the flag clear act as fixed anchors that are never reported
            // themselves.
            List<Candidate> anchors = candidates.Where(DelegateCache.Instance.HasFlagClear).ToList();
            List<Candidate> pending = new();

            // Flagged candidates are processed in descending offset, then tolerance, then count.
            // Each is compared with the anchors and with earlier pending candidates, so this order
            // decides which copy survives.
            foreach (Candidate candidate in candidates.Where(DelegateCache.Instance.HasFlagSet).OrderByDescending(DelegateCache.Instance.ReadOffset).ThenByDescending(DelegateCache.Instance.ReadTolerance).ThenByDescending(DelegateCache.Instance.ReadCount))
            {
                LineMatch match = CDesign.FindOverlap(candidate, anchors.Concat(pending), tolerance, true);

                // A match reporting Reversed marks the owner as a full duplicate; the rest wait
                // for the second pass.
                if (match.Reversed)
                {
                    result.FullDuplicates.Add(candidate.Owner);
                }
                else
                {
                    pending.Add(candidate);
                }
            }

            double threshold = tolerance * IntConstants.DoubleConstant(7);

            foreach (Candidate candidate in pending)
            {
                // The second pass calls FindOverlap with the last argument false and compares
                // against the full pending list.
                LineMatch match = CDesign.FindOverlap(candidate, anchors.Concat(pending), tolerance, false);

                // The negated comparison also skips a NaN weight.
                if (!(match.Weight >= threshold))
                {
                    continue;
                }

                result.PartialOverlaps.Add(candidate.Owner);
            }
        }
    }
}
