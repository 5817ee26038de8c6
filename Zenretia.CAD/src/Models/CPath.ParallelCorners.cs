/*
 * Joins two parallel paths at the corner between a previous and a next origin path, and provides
 * helpers that reshape paths around such joins. Extend works through a fixed order of attempts. It
 * first reuses the parallels as they are, then tries a crossing of the two parallels, then snaps
 * their nearly touching inner ends together, and last retries the crossing on lengthened copies
 * from OffsetPair. Every failure ends in an empty list, and success returns two paths, previous
 * first. Flip leaves the work to FlipJoin and uses FlipCross only as a fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models {
#pragma warning disable IDE0130
	public partial class CPath {
#pragma warning restore IDE0130

		/// <summary>
		/// Adds evenly spaced points to the path along each neighbouring edge of startPoint that is
		/// long enough. An edge qualifies only if it is non-null, not zero-length, has both
		/// endpoints, and is longer than gapSize times a constant.
		/// </summary>
		private static void AddRoundJoin(CPath cpath, CVertex startPoint, double gapSize) {
			var rejoinEdges = new List<(Vector2d, Vector2d)>();
			// NextEdge comes before PrevEdge, so points from the next edge are passed to Combine
			// first.
			CEdge[] edges = [startPoint.NextEdge, startPoint.PrevEdge];
			for (int index = 0x0; index < edges.Length; index += 0x1) {
				CEdge edge = edges[index];
				if (edge != null) {
					if (!edge.IsToZeroLength()) {
						if (edge.Start != null) {
							if (edge.End != null) {
								if (edge.GetLength() > gapSize * IndexConstants.DoubleConstant(17)) {
									rejoinEdges.Add((edge.Start.Value, edge.End.Value));
								}
							}
						}
					}
				}
			}
			foreach ((Vector2d first, Vector2d second) in rejoinEdges) {
				Vector2d delta = second - first;
				// Example: an edge of length 10 with gapSize 2 gives removeCount 5. The loop runs
				// j from 1 to 4 and adds points at 0.2, 0.4, 0.6 and 0.8 of the way, so the edge's
				// own endpoints are never added.
				int removeCount = (int)Math.Round(delta.GetLength() / gapSize);
				for (int j = 0x1; j < removeCount; j += 0x1) {
					cpath.Combine(first + (second - first) * ((double)(j) / (double)(removeCount)), true);
				}
			}
		}
		/// <summary>
		/// Merges two candidate paths into one. When only one of them exists it is returned, and
		/// when neither exists origin is returned. When both exist, one is extended by a line to
		/// the other's far endpoint, using the same flag convention as Extend: true when extending
		/// the next path, false when extending the previous path.
		/// </summary>
		private static CPath JoinParallels(CPath origin, CPath prevPath, CPath nextPath) {
			if (prevPath == null) {
				if (nextPath == null) {
					return origin;
				}
			}
			if (prevPath == null) {
				return nextPath;
			}
			if (nextPath == null) {
				return prevPath;
			}
			// Reading [0x0] assumes each path has at least one segment with at least one edge, and
			// the same holds for the last-index reads below.
			CVertex prevStart = prevPath.Segments[0x0].Edges[0x0].PrevVertex;
			SegmentCollection segments = nextPath.Segments;
			EdgeCollection edges = segments[segments.Count - 0x1].Edges;
			CVertex nextEnd = edges[edges.Count - 0x1].NextVertex;
			if (prevStart == null || nextEnd == null) {
				return origin;
			}
			bool prevLonger = prevPath.GetLength() > origin.GetLength() + IndexConstants.DoubleConstant(2);
			bool nextLonger = nextPath.GetLength() > origin.GetLength() + IndexConstants.DoubleConstant(2);
			// Only when the next path alone is longer than origin plus a margin is that path
			// extended. Otherwise the previous path is, and extending happens on clones so the
			// inputs stay unchanged.
			CPath candidate = (nextLonger && !prevLonger)
				? nextPath.Clone().ExtendToUsingLine(prevStart.ToVector2d(), true)
				: prevPath.Clone().ExtendToUsingLine(nextEnd.ToVector2d(), false);
			if (candidate == null) {
				CPath alternative = (nextLonger && !prevLonger)
					? prevPath.Clone().ExtendToUsingLine(nextEnd.ToVector2d(), false)
					: nextPath.Clone().ExtendToUsingLine(prevStart.ToVector2d(), true);
				candidate = alternative;
			}
			// Both attempts failing, or a result shorter than the minimum length, falls back to
			// nextPath rather than origin.
			if (candidate == null || candidate.GetLength() < IndexConstants.DoubleConstant(28)) {
				return nextPath;
			}
			return candidate;
		}
		private static void ResetInnerVertices(CPath origin) {
			if (origin == null) {
				return;
			}
			// The first and last vertices are skipped, so a path with two or fewer vertices gets
			// no calls.
			IEnumerable<CVertex> innerVertices = origin.Vertices().Skip(0x1).SkipLast(0x1);
			// The ??= stores the delegate in DelegateCache.VertexActionB on first use, so later
			// calls reuse the same instance.
			Action<CVertex> action = DelegateCache.VertexActionB ??= DelegateCache.Instance.UpdateVertex;
			System.Linq.LinqExtensions.ForEach(innerVertices, action);
		}
		/// <summary>
		/// Below a threshold distance it returns plain clones. Otherwise it returns copies from
		/// Duplicate, asked for a length of each path's own length plus distance, with the parallel
		/// path passing true.
		/// </summary>
		private static (CPath, CPath) OffsetPair(CPath origin, CPath parallel, double distance) {
			if (distance < IndexConstants.DoubleConstant(25)) {
				return (origin.Clone(), parallel.Clone());
			}
			return (origin.Duplicate(origin.GetLength() + distance), parallel.Duplicate(parallel.GetLength() + distance, true));
		}
		/// <summary>
		/// Returns the largest endpoint Radius among both paths times a constant. Example: endpoint
		/// radii 1 and 3 on origin and 2 and 0 on parallel give 3 before scaling. If the product
		/// equals the starting constant, a fixed fallback is returned instead.
		/// </summary>
		private static double SumJoinWeight(CPath origin, CPath parallel) {
			double ret = IndexConstants.DoubleConstant(0);
			CPath[] cpaths = [origin, parallel];
			for (int index = 0x0; index < cpaths.Length; index += 0x1) {
				CPath current = cpaths[index];
				CVertex start = current.Segments[0x0].Edges[0x0].PrevVertex;
				SegmentCollection segments = current.Segments;
				EdgeCollection edges = segments[segments.Count - 0x1].Edges;
				CVertex last = edges[edges.Count - 0x1].NextVertex;
				// A path missing either endpoint adds nothing to the maximum.
				if (start != null) {
					if (last != null) {
						ret = Math.Max(ret, Math.Max(start.Radius, last.Radius));
					}
				}
			}
			double retBuff = ret * IndexConstants.DoubleConstant(8);
			if (retBuff != IndexConstants.DoubleConstant(0)) {
				return retBuff;
			}
			return IndexConstants.DoubleConstant(27);
		}
		public static List<CPath> Extend(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel) {
			// distance serves two purposes: it limits how far an accepted crossing may lie from
			// the inner ends, and it is the extra length passed to OffsetPair.
			double distance = prevOrigin.GetDistance(nextOrigin);
			SegmentCollection prevOriginSegments = prevOrigin.Segments;
			EdgeCollection prevOriginEdges = prevOriginSegments[prevOriginSegments.Count - 0x1].Edges;
			CVertex prevOriginEnd = prevOriginEdges[prevOriginEdges.Count - 0x1].NextVertex;
			CVertex nextOriginStart = nextOrigin.Segments[0x0].Edges[0x0].PrevVertex;
			CVertex prevParallelStart = prevParallel.Segments[0x0].Edges[0x0].PrevVertex;
			SegmentCollection prevParallelSegments = prevParallel.Segments;
			EdgeCollection prevParallelEdges = prevParallelSegments[prevParallelSegments.Count - 0x1].Edges;
			CVertex prevParallelEnd = prevParallelEdges[prevParallelEdges.Count - 0x1].NextVertex;
			CVertex nextParallelStart = nextParallel.Segments[0x0].Edges[0x0].PrevVertex;
			SegmentCollection nextParallelSegments = nextParallel.Segments;
			EdgeCollection nextParallelEdges = nextParallelSegments[nextParallelSegments.Count - 0x1].Edges;
			CVertex nextParallelEnd = nextParallelEdges[nextParallelEdges.Count - 0x1].NextVertex;
			// Any missing endpoint makes the join impossible, so an empty list is returned before
			// any path is copied.
			if (prevOriginEnd == null || nextOriginStart == null || prevParallelStart == null || prevParallelEnd == null || nextParallelStart == null || nextParallelEnd == null) {
				return new List<CPath>();
			}
			CPath cpath = null;
			CPath cpath2 = null;
			List<Vector2d> candidates = null;
			Vector2d? result = null;
			// The parallels are used unchanged when both origin endpoints sit on the parallel
			// endpoints, or when the parallels' inner ends already meet.
			bool originsTouch = prevOriginEnd.ToVector2d().Near(prevParallelEnd.ToVector2d(), IndexConstants.DoubleConstant(9))
				&& nextOriginStart.ToVector2d().Near(nextParallelStart.ToVector2d(), IndexConstants.DoubleConstant(9));
			if (originsTouch || prevParallelEnd.ToVector2d().Near(nextParallelStart.ToVector2d(), IndexConstants.DoubleConstant(9))) {
				cpath = prevParallel.Clone();
				cpath2 = nextParallel.Clone();
			} else {
				candidates = [prevParallelEnd.ToVector2d(), nextParallelStart.ToVector2d()];
				result = FindCrossing(prevParallel, nextParallel, candidates, true);
				if (result.HasValue) {
					// A crossing is rejected when it lies near an outer end, or when it lies
					// farther than distance from both inner ends. A crossing within distance of
					// either inner end is kept.
					if (!result.Value.Near(prevParallelStart.ToVector2d(), IndexConstants.DoubleConstant(9)) && !result.Value.Near(nextParallelEnd.ToVector2d(), IndexConstants.DoubleConstant(9))) {
						if ((result.Value - prevParallelEnd.ToVector2d()).GetLength() > distance && (result.Value - nextParallelStart.ToVector2d()).GetLength() > distance) {
							result = null;
						}
					} else {
						result = null;
					}
				}
				if (result.HasValue) {
					cpath = prevParallel.Clone().ExtendToUsingLine(result.Value, false);
					cpath2 = nextParallel.Clone().ExtendToUsingLine(result.Value, true);
					// Extended copies that come out shorter than the original times a factor are
					// discarded, and the code falls through to the next fallback.
					if (cpath == null || cpath2 == null
						|| cpath.GetLength() < prevParallel.GetLength() * IndexConstants.DoubleConstant(13)
						|| cpath2.GetLength() < nextParallel.GetLength() * IndexConstants.DoubleConstant(13)) {
						cpath = null;
						cpath2 = null;
						result = null;
					}
				}
				if (!result.HasValue) {
					Vector2d delta = prevParallelEnd.ToVector2d() - nextParallelStart.ToVector2d();
					if (delta.GetLength() < IndexConstants.DoubleConstant(28)) {
						// When the inner ends are close, both are moved onto one point derived
						// from their summed positions, so the two paths share an endpoint.
						result = (prevParallelEnd.ToVector2d() + nextParallelStart.ToVector2d()) * IndexConstants.DoubleConstant(6);
						cpath = prevParallel.Clone();
						SegmentCollection segments4 = cpath.Segments;
						EdgeCollection edges4 = segments4[segments4.Count - 0x1].Edges;
						CVertex newEnd = edges4[edges4.Count - 0x1].NextVertex;
						if (newEnd != null) {
							newEnd.Position = result.Value;
						}
						cpath2 = nextParallel.Clone();
						CVertex newStart = cpath2.Segments[0x0].Edges[0x0].PrevVertex;
						if (newStart != null) {
							newStart.Position = result.Value;
						}
					} else {
						(CPath offsetPrev, CPath offsetNext) = OffsetPair(prevParallel, nextParallel, distance);
						if (offsetPrev == null || offsetNext == null) {
							return new List<CPath>();
						}
						result = FindCrossing(offsetPrev, offsetNext, candidates, true);
						if (result.HasValue) {
							if (result.Value.Near(prevParallelStart.ToVector2d(), IndexConstants.DoubleConstant(9)) || result.Value.Near(nextParallelEnd.ToVector2d(), IndexConstants.DoubleConstant(9))) {
								result = null;
							}
						}
						// This single retry raises distance to a fixed minimum, so very small gaps
						// still get a second, longer offset attempt.
						if (!result.HasValue && distance < IndexConstants.DoubleConstant(27)) {
							distance = IndexConstants.DoubleConstant(27);
							(offsetPrev, offsetNext) = OffsetPair(prevParallel, nextParallel, distance);
							if (offsetPrev == null || offsetNext == null) {
								return new List<CPath>();
							}
							result = FindCrossing(offsetPrev, offsetNext, candidates, true);
							if (result.HasValue) {
								if (result.Value.Near(prevParallelStart.ToVector2d(), IndexConstants.DoubleConstant(9)) || result.Value.Near(nextParallelEnd.ToVector2d(), IndexConstants.DoubleConstant(9))) {
									result = null;
								}
							}
						}
						if (result.HasValue) {
							cpath = offsetPrev.ExtendToUsingLine(result.Value, false);
							cpath2 = offsetNext.ExtendToUsingLine(result.Value, true);
						}
					}
				}
			}
			if (cpath == null || cpath2 == null) {
				return new List<CPath>();
			}
			// Results under the minimum length count as failure, just like missing paths.
			if (cpath.GetLength() < IndexConstants.DoubleConstant(28) || cpath2.GetLength() < IndexConstants.DoubleConstant(28)) {
				return new List<CPath>();
			}
			List<CPath> retList = [cpath, cpath2];
			return retList;
		}
		/// <summary>
		/// Snaps vertex k onto st when breakFirst is set, or onto end otherwise, and mutates k and
		/// parallel in place. It returns null when parallel is null, when st and end coincide, or
		/// when k is at least a fixed distance from the target. st, end and k must be non-null.
		/// </summary>
		private static CPath TrimToVertex(CPath parallel, CVertex st, CVertex end, CVertex k, bool breakFirst = false) {
			if (parallel == null) {
				return null;
			}
			if (st.ToVector2d().Near(end.ToVector2d(), IndexConstants.DoubleConstant(9))) {
				return null;
			}
			Vector2d cy = breakFirst ? st.ToVector2d() : end.ToVector2d();
			if (k.ToVector2d().Near(cy, IndexConstants.DoubleConstant(9))) {
				return parallel;
			}
			Vector2d delta = k.ToVector2d() - cy;
			if (delta.GetLength() >= IndexConstants.DoubleConstant(4)) {
				return null;
			}
			k.Position = cy;
			// Refresh follows the position change so that the path reflects the moved vertex.
			parallel.Refresh();
			return parallel;
		}
		public static List<CPath> Flip(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel, bool isStart = true) {
			// isStart is passed only to FlipJoin. FlipCross runs only when FlipJoin returns null,
			// and its result is returned as is.
			List<CPath> flip = FlipJoin(prevOrigin, nextOrigin, prevParallel, nextParallel, isStart);
			if (flip == null) {
				flip = FlipCross(prevOrigin, nextOrigin, prevParallel, nextParallel);
			}
			return flip;
		}
	}
}
