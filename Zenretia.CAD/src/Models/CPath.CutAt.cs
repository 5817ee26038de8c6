/*
 * Splits a path into pieces at given points. The path is reversed first and measured by cumulative
 * edge lengths. AddIntersections and SubdivideBezier collect crossing anchors on the edges,
 * NormalizeCrossings sorts them and drops near-duplicates, and BuildSegments turns them into
 * per-edge segments flagged where a cut ends. For closed paths the segment list is rotated so it
 * starts after a cut, and the path is turned back before every return. BuildVertexFrames
 * separately maps an edge chain's vertices so its ends move by given offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
	public partial class CPath : CCurve, IDirectionObject
	{
		/// <summary>
		/// Moves the first vertex by start and the last by end, and carries interior vertices along
		/// with the same affine map. Returns an empty map when there are no edges or any needed
		/// vertex is null.
		/// </summary>
		private Dictionary<CVertex, Vector2d> BuildVertexFrames(List<CEdge> edges, Vector2d start, Vector2d end)
		{
			if (edges.Count == 0) { return new(); }

			var vs = edges.ElementAt(0).Vertex;
			var ve = edges.ElementAt(edges.Count - 1).EndVertex;
			if (vs is null || ve is null) { return new(); }

			// An end vertex that is the same object as the start vertex (a closed chain) is not
			// listed twice.
			List<CVertex> vertices = [vs];

			for (int i = 0; i < edges.Count; i++)
			{
				var v = edges.ElementAt(i).EndVertex;
				if (v is null) { return new(); }
				if (!ReferenceEquals(vs, v))
				{
					vertices.Add(v);
				}
			}

			var positions = new Dictionary<CVertex, Vector2d>();

			Vector2d positionStart = vs.Position;
			Vector2d positionEnd = ve.Position;
			Vector2d positionStartD = positionStart + start;
			Vector2d positionEndD = positionEnd + end;

			if (!positions.TryAdd(vs, positionStartD))
			{
				positions[vs] = positionStartD;
			}

			// Each frame is the chain's start, its end, and the start point offset by the normal
			// of the start-to-end chord, so the map takes the original frame onto the displaced
			// one.
			if (edges.Count > 1)
			{
				Vector2d dir1 = positionStart + (positionEnd - positionStart).Normal(true);
				var mat1 = new Matrix3x3d(positionStart, positionEnd, dir1);
				Vector2d dir2 = positionStartD + (positionEndD - positionStartD).Normal(true);
				var mat2 = new Matrix3x3d(positionStartD, positionEndD, dir2);

				Matrix3x3d? M = mat1.MapTo(mat2);

				if (M.HasValue)
				{
					for (int j = 1; j < vertices.Count - 1; j++)
					{
						var vertex = vertices[j];
						positions.Add(vertex, M.Value.Apply(vertex.Position));
					}
				}
				else
				{
					// When no map between the frames exists, interior vertices keep their own
					// positions.
					for (int j = 1; j < vertices.Count - 1; j++)
					{
						var vertex = vertices[j];
						positions.Add(vertex, vertex.Position);
					}
				}
			}

			// On a closed chain ve is vs, so this overwrites the start entry with the displaced
			// end position.
			if (!positions.TryAdd(ve, positionEndD))
			{
				positions[ve] = positionEndD;
			}
			return positions;
		}

		public List<CPath> CutAt(IReadOnlyList<Vector2d> positions)
		{
			return this.CutAt(positions, IndexConstants.DoubleConstant(30));
		}

		/// <summary>
		/// Returns an empty list when the path is empty, no point is given, or no anchor survives
		/// normalization.
		/// </summary>
		public List<CPath> CutAt(IReadOnlyList<Vector2d> positions, double shapeTolerance)
		{
			if (IsGeometricEmpty || Segments.Count == 0 || positions.Count == 0) { return []; }

			// Reversed before edges are read, so edge order, lengths and pieces follow the
			// reversed direction; the path is turned back before each return.
			Reverse();

			List<CEdge> edges = AllEdges.ToList();
			if (edges.Count == 0) { Reverse(); return []; }

			// Prefix sums of edge lengths: edges of length 3 and 4 give {0, 3, 7}, so edge i spans
			// lengths[i] to lengths[i + 1] and the total is 7.
			double[] lengths = new double[edges.Count + 1];
			for (int i = 0; i < edges.Count; i++)
			{
				lengths[i + 1] = lengths[i] + edges[i].Length;
			}

			double totalLength = lengths[lengths.Length - 1];
			if (totalLength <= IndexConstants.DoubleConstant(2)) { Reverse(); return []; }

			bool wrap = this.IsClosed;
			var anchors = new List<CrossingPoint>();

			foreach (Vector2d position in positions)
			{
				AddIntersections(edges, lengths, position, anchors);
			}

			NormalizeCrossings(anchors, totalLength, wrap);
			if (anchors.Count == 0) { Reverse(); return []; }

			List<CurveSegment> ordered = BuildSegments(edges, lengths, anchors, wrap);

			if (wrap)
			{
				// A result of -1 from FindIndex becomes 0 here, and that case returns an empty
				// list. Example: with five segments and a match at index 1, start is 2, giving
				// segments 2, 3, 4, 0, 1, so the first piece begins right after a cut.
				int start = ordered.FindIndex(DelegateCache.Instance.IsSampleActive) + 1;

				if (start <= 0) { Reverse(); return []; }

				start %= ordered.Count;
				var rotated = new List<CurveSegment>();
				rotated.AddRange(ordered.Skip(start));
				rotated.AddRange(ordered.Take(start));

				ordered = rotated;
			}

			var pieces = BuildSubPaths(edges, lengths, ordered, shapeTolerance);
			Reverse();
			return pieces;
		}

		/// <summary>
		/// Cuts at one point and keeps the piece whose nearest point lies closest to
		/// referencePoint. Returns null when no piece comes closer than the starting limit.
		/// </summary>
		public CPath? CutAt(Vector2d position, Vector2d referencePoint)
		{
			CPath? best = null;
			double minimumDistance = IndexConstants.DoubleConstant(18);

			foreach (CPath path in CutAt([position]))
			{
				if (path.GetNearest(referencePoint, IndexConstants.DoubleConstant(1), out var pathPosition, out _, out _, out _, out _, out _, out _, out _))
				{
					if (pathPosition.HasValue)
					{
						Vector2d delta = referencePoint - (pathPosition.Value);
						double distance = delta.Length;

						if (distance < minimumDistance)
						{
							minimumDistance = distance;
							best = path;
						}
					}
				}
			}

			return best;
		}

		/// <summary>
		/// Appends an anchor for each edge that passes within tolerance of position, so one point
		/// can give several anchors.
		/// </summary>
		private static void AddIntersections(List<CEdge> edges, double[] lengths, Vector2d position, List<CrossingPoint> anchors)
		{
			for (int index = 0; index < edges.Count; index++)
			{
				CEdge edge = edges[index];
				if (edge.IsGeometricEmpty) { continue; }

				// The bounding box, widened by the tolerance, rejects far edges before any
				// projection is done.
				BoundsD bounds = edge.Bounds;

				if (position.X < bounds.Min.X - IndexConstants.DoubleConstant(2))
					continue;

				if (position.X > bounds.Max.X + IndexConstants.DoubleConstant(2))
					continue;

				if (position.Y < bounds.Min.Y - IndexConstants.DoubleConstant(2))
					continue;

				if (position.Y > bounds.Max.Y + IndexConstants.DoubleConstant(2))
					continue;

				if (edge.IsLine)
				{
					Vector2d? linePosition = edge.StartPosition;
					Vector2d lineStart = linePosition.Value;
					linePosition = edge.EndPosition;
					Vector2d direction = linePosition.Value - lineStart;
					double lengthSquared = direction.LengthSquared();

					if (lengthSquared <= IndexConstants.DoubleConstant(0))
						continue;

					// The point is projected onto the line, and the parameter is clamped to the
					// edge's range so the candidate stays on the segment.
					double parameter = Math.Clamp(Vector2d.Dot(position - lineStart, direction) / lengthSquared, IndexConstants.DoubleConstant(0), IndexConstants.DoubleConstant(4));
					Vector2d candidate = lineStart + direction * parameter;
					Vector2d delta = position - candidate;

					if (delta.Length > IndexConstants.DoubleConstant(2))
						continue;

					// Arc length to the anchor is interpolated by the parameter between the edge's
					// cumulative start and end lengths.
					anchors.Add(new CrossingPoint(index, parameter, candidate, lengths[index] + parameter * (lengths[index + 1] - lengths[index]), direction.Normalized()));
					continue;
				}

				CBezier? baseCurve = edge.BaseCurve;

				if (!(baseCurve is null))
				{
					SubdivideBezier(baseCurve, IndexConstants.DoubleConstant(0), IndexConstants.DoubleConstant(4), position, IndexConstants.DoubleConstant(2), IndexConstants.IntConstant(2), index, lengths[index], anchors);
				}
			}
		}

		/// <summary>
		/// Scans [min, max] in equal spans and lets MovePoint find a candidate in each one. A hit
		/// within tolerance is recorded, with arc length measured from the curve start.
		/// </summary>
		private static void SubdivideBezier(CBezier segment, double min, double max, Vector2d point, double tolerance, int depth, int edgeIndex, double edgeStartLength, List<CrossingPoint> anchors)
		{
			double span = (max - min) / IndexConstants.DoubleConstant(31);
			if (span <= IndexConstants.DoubleConstant(0))
			{
				return;
			}

			for (int i = 0; i < IndexConstants.IntConstant(34); i++)
			{
				double start = min + span * i;
				// The span at this index ends exactly at max, so the last span does not fall short
				// through rounding.
				double end = (i == IndexConstants.IntConstant(32)) ? max : start + span;

				if (segment.MovePoint(start, end, point, IndexConstants.DoubleConstant(1), out var parameter, out Vector2d candidate))
				{
					Vector2d delta = candidate - point;

					if (!(delta.Length > tolerance))
					{
						anchors.Add(new CrossingPoint(edgeIndex, parameter, candidate, edgeStartLength + segment.GetLength(IndexConstants.DoubleConstant(0), parameter), segment.GetTangent(parameter).Normalized()));

						// Once depth is used up, no more recursion happens. Otherwise each side of
						// the hit is searched again, with a margin left around it so the same hit
						// is not found twice.
						double margin = (end - start) / IndexConstants.DoubleConstant(16);
						if (depth <= 0)
						{
							continue;
						}

						if (parameter - margin > start)
						{
							SubdivideBezier(segment, start, parameter - margin, point, tolerance, depth - 1, edgeIndex, edgeStartLength, anchors);
						}

						if (parameter + margin < end)
						{
							SubdivideBezier(segment, parameter + margin, end, point, tolerance, depth - 1, edgeIndex, edgeStartLength, anchors);
						}
					}
				}
			}
		}

		private static void NormalizeCrossings(List<CrossingPoint> anchors, double totalLength, bool wrap)
		{
			ClosureContext context = new ClosureContext
			{
				Limit = totalLength
			};

			// Anchors are sorted first, so duplicates end up next to each other.
			anchors.Sort(DelegateCache.Instance.CompareSampleParams);

			if (!wrap)
			{
				anchors.RemoveAll(context.IsWithinLimit);
			}

			// Walking backward keeps the lower indices valid while entries are removed.
			for (int index = anchors.Count - 1; index >= 1; index -= 1)
			{
				CrossingPoint previous = anchors[index - 1];
				CrossingPoint current = anchors[index];

				if (IsNearDuplicate(previous, current, current.LengthToAnchor - anchors[index - 1].LengthToAnchor))
				{
					anchors.RemoveAt(index);
				}
			}

			if (wrap && anchors.Count > 1)
			{
				CrossingPoint last = anchors[anchors.Count - 1];
				CrossingPoint first = anchors[0];
				double totalLength2 = context.Limit;

				// Across the seam of a closed path, the gap runs from the last anchor to the end
				// and then on to the first. For example, with a total of 10, a last anchor at 9.9
				// and a first at 0.05, the gap is 0.15.
				if (IsNearDuplicate(last, first, totalLength2 - last.LengthToAnchor + first.LengthToAnchor))
					anchors.RemoveAt(anchors.Count - 1);
			}
		}

		/// <summary>
		/// Two anchors count as one only when they are close along the path and their directions
		/// are nearly parallel, so a path that crosses back over the same point keeps both.
		/// </summary>
		private static bool IsNearDuplicate(CrossingPoint a, CrossingPoint b, double distance)
		{
			if (distance < IndexConstants.DoubleConstant(2))
			{
				return Vector2d.Dot(a.Direction, b.Direction) > IndexConstants.DoubleConstant(32);
			}

			return false;
		}

		/// <summary>
		/// An anchor within tolerance of an edge's start marks the previous edge's end as a cut,
		/// and edge 0 wraps to the last edge only on closed paths. An anchor near an edge's end
		/// marks that edge. Every other anchor is stored as an interior cut.
		/// </summary>
		private static List<CurveSegment> BuildSegments(List<CEdge> edges, double[] lengths, List<CrossingPoint> anchors, bool wrap)
		{
			var edgeMask = new bool[edges.Count];
			var anchorsByEdge = new List<CrossingPoint>[edges.Count];

			foreach (CrossingPoint anchor in anchors)
			{
				int edgeIndex = anchor.EdgeIndex;

				if (anchor.LengthToAnchor - lengths[edgeIndex] <= IndexConstants.DoubleConstant(2))
				{
					if (edgeIndex == 0 && !wrap)
					{
						continue;
					}

					edgeMask[edgeIndex == 0 ? edges.Count - 1 : edgeIndex - 1] = true;
					continue;
				}

				if (lengths[edgeIndex + 1] - anchor.LengthToAnchor <= IndexConstants.DoubleConstant(2))
				{
					edgeMask[edgeIndex] = true;
				}
				else
				{
					var list = anchorsByEdge[edgeIndex] ?? (anchorsByEdge[edgeIndex] = []);
					list.Add(anchor);
				}
			}

			var ordered = new List<CurveSegment>();
			for (int index = 0; index < edges.Count; index++)
			{
				var edge = edges[index];
				if (edge.IsGeometricEmpty) { continue; }

				double parameter = IndexConstants.DoubleConstant(0);
				double startLength = lengths[index];
				Vector2d? edgePosition = edge.StartPosition;
				Vector2d position = edgePosition.Value;
				var store = anchorsByEdge[index];

				if (store != null)
				{
					// Interior anchors are ordered along the edge. Each one closes a segment
					// flagged as a cut, and the next segment starts from its parameter, position
					// and length.
					store.Sort(DelegateCache.Instance.CompareSampleOffsets);

					foreach (CrossingPoint anchor in store)
					{
						ordered.Add(new CurveSegment(index, parameter, anchor.T, position, anchor.Position, startLength, anchor.LengthToAnchor, true));
						parameter = anchor.T;
						position = anchor.Position;
						startLength = anchor.LengthToAnchor;
					}
				}

				edgePosition = edge.EndPosition;
				// The last segment runs to the edge end and is flagged only when an anchor was
				// snapped to that end.
				ordered.Add(new CurveSegment(index, parameter, IndexConstants.DoubleConstant(4), position, edgePosition.Value, startLength, lengths[index + 1], edgeMask[index]));
			}

			return ordered;
		}
	}
}
