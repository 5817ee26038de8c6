/*
 * Edits a path in place or builds new paths from it. It turns curved sections into lines, moves
 * the vertices next to a section or grain boundary, builds a bent three-point polyline from the
 * endpoints, and joins two paths by snapping or trimming them at a shared point. It also runs
 * endpoint and containment tests. ConvertEdges depends on CollectVertexTargets to map vertices to
 * target positions. It applies those positions with SetLine and then runs Combine. Extend works
 * only on Clone results of its two inputs and returns either both changed paths or an empty list.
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
		/// Collects conversion points from each given section of this path, and from any
		/// neighbouring section reached across an inner start or end vertex. It applies all inside
		/// points with SetLines and then all direction points with SetOutsideLines. It then reports
		/// in changedSections each section that ends up on both sides of a recorded vertex. Returns
		/// this same instance.
		/// </summary>
		public CPath ConvertSectionCurve(List<CSection> sections, bool isEqual, int count, double tolerance, out List<CSection> changedSections)
		{
			// Assigned first so the out list is set even when no section belongs to this path.
			changedSections = [];

			// Holds only the first convert point of each input section, and only these are checked
			// for changed sections at the end.
			List<Vector2d> vertices = [];
			List<List<Vector2d>> dirInside = [], dirOutside = [];
			List<CSection> cs = [];

			foreach (CSection section in sections)
			{
				if (section.Path == this)
				{
					List<CEdge> edges = section.Edges;
					// Each section of this path needs at least one edge, because the first and
					// last edges are read directly.
					CVertex? sVertex = edges[0].StartVertex;
					CVertex? eVertex = edges[edges.Count - 1].EndVertex;
					if (sVertex != null && eVertex != null)
					{
						// The caller's isEqual, count and tolerance apply only to the input
						// sections, and dir receives the outside points for SetOutsideLines.
						var inside = section.GetConvertPoints(isEqual, count, tolerance, out var dir);
						if (inside.Count() > 0)
						{
							vertices.Add(inside.ElementAt(0));
							dirInside.Add(inside);
							dirOutside.Add(dir);
						}

						if (sVertex.IsInner)
						{
							CEdge sEdge = sVertex.GetLine();

							CSection? nextSection = this.GetCurveSection(sEdge);
							List<CEdge> edgesSection = [];
							if (nextSection != null)
							{
								edgesSection = nextSection.Edges.ToList();
							}

							// A neighbouring section is included only if it has one to three
							// edges. Sections already in the input list are skipped because the
							// outer loop handles them, and cs keeps each neighbour from being
							// added twice.
							if (nextSection != null && edgesSection.Count > 0 && edgesSection.Count < 4)
							{
								if (!sections.Contains(nextSection))
								{
									if (!cs.Contains(nextSection))
									{
										// Neighbours are always converted with isEqual false and
										// count 0, and their first point is not added to vertices,
										// so they never appear in changedSections.
										var inside2 = nextSection.GetConvertPoints(false, 0, tolerance, out var dir2);
										if (inside2.Count() > 0)
										{
											dirInside.Add(inside2);
											dirOutside.Add(dir2);
											cs.Add(nextSection);
										}
									}
								}
							}
						}

						if (eVertex.IsInner)
						{
							// The end side mirrors the start side, but it reaches the neighbour
							// through the reverse line of the end vertex.
							CEdge eEdge = eVertex.GetReverseLine();

							CSection? nextSection = this.GetCurveSection(eEdge);
							List<CEdge> edgesSection = [];
							if (nextSection != null)
							{
								edgesSection = nextSection.Edges.ToList();
							}

							if (nextSection != null && edgesSection.Count > 0 && edgesSection.Count < 4)
							{
								if (!sections.Contains(nextSection))
								{
									if (!cs.Contains(nextSection))
									{
										var inside2 = nextSection.GetConvertPoints(false, 0, tolerance, out var dir2);
										if (inside2.Count() > 0)
										{
											dirInside.Add(inside2);
											dirOutside.Add(dir2);
											cs.Add(nextSection);
										}
									}
								}
							}
						}
					}
				}
			}

			// Every inside point is applied before any outside point, in the order the sections
			// were collected.
			foreach (var vectors in dirInside)
			{
				foreach (var v in vectors)
				{
					SetLines(v);
				}
			}
			foreach (var vectors in dirOutside)
			{
				foreach (var v in vectors)
				{
					SetOutsideLines(v);
				}
			}

			// A vertex whose forward and reverse lines lie in the same section sits inside that
			// section after the edits, so that section is recorded, once only.
			foreach (var vertex in vertices)
			{
				CVertex? found = GetVertex(vertex);
				if (found != null)
				{
					var line1 = found.GetLine();
					var section1 = this.GetCurveSection(line1);
					if (section1 != null)
					{
						var line2 = found.GetReverseLine();
						var section2 = this.GetCurveSection(line2);

						if (section2 != null && section1 == section2)
						{
							if (!changedSections.Contains(section1))
							{
								changedSections.Add(section1);
							}
						}
					}
				}
			}

			// A closed path that the edits left empty gets SetEmptyEdge.
			if (this.IsClosed)
			{
				if (this.IsEmpty)
				{
					SetEmptyEdge(this);
				}
			}

			return this;
		}

		/// <summary>
		/// Returns false and changes nothing when no target map can be built. Otherwise each of the
		/// path's vertices found in the map is moved to its target, and the path is combined.
		/// isSection chooses curve sections instead of grain paths as the edges to move.
		/// </summary>
		public bool ConvertEdges(List<CEdge> edges, Vector2d t, bool isStart, bool isSection = true)
		{
			var dir = CollectVertexTargets(edges, t, isStart, isSection);
			if (dir == null)
			{
				return false;
			}

			foreach (var vertex in GetVertices(this))
			{
				Vector2d v;
				if (dir.TryGetValue(vertex, out v))
				{
					SetLine(vertex, v);
				}
			}

			Combine(this);

			return true;
		}

		/// <summary>
		/// The anchor is the start vertex of the first edge when isStart is set, otherwise the end
		/// vertex of the last edge. Edges from the section or grain path through the anchor's
		/// forward line are mapped with GetSemiVertices from zero to t, and those through its
		/// reverse line from t to zero. Returns null for a zero or non-finite t, for no edges, for
		/// missing end vertices, or for nothing to move.
		/// </summary>
		Dictionary<CVertex, Vector2d>? CollectVertexTargets(List<CEdge> edges, Vector2d t, bool isStart, bool isSection)
		{
			if (t == Vector2d.Zero || !t.IsFinite)
			{
				return null;
			}

			if (edges.Count == 0)
			{
				return null;
			}

			CVertex? sVertex = edges[0].StartVertex;
			CVertex? eVertex = edges[edges.Count - 1].EndVertex;
			if (sVertex == null || eVertex == null)
			{
				return null;
			}

			CEdge sEdge, eEdge;
			if (isStart)
			{
				sEdge = sVertex.GetLine();
				eEdge = sVertex.GetReverseLine();
			}
			else
			{
				sEdge = eVertex.GetLine();
				eEdge = eVertex.GetReverseLine();
			}

			List<CEdge> sEdges = [], eEdges = [];

			if (isSection)
			{
				var sSection = this.GetCurveSection(sEdge);
				if (sSection != null)
				{
					sEdges = [.. sSection.Edges];
				}

				var eSection = this.GetCurveSection(eEdge);
				if (eSection != null)
				{
					eEdges = [.. eSection.Edges];
				}
			}
			else
			{
				var sPath = this.GetGrainPath(sEdge);
				if (sPath != null)
				{
					sEdges = sPath.Edges().ToList();
				}

				var ePath = this.GetGrainPath(eEdge);
				if (ePath != null)
				{
					eEdges = ePath.Edges().ToList();
				}
			}

			if (sEdges.Count == 0 && eEdges.Count == 0)
			{
				return null;
			}

			var vertices = new Dictionary<CVertex, Vector2d>();

			// A vertex met on both sides keeps the value from the reverse side, because the second
			// loop overwrites it.
			foreach (var (vertex, v2) in GetSemiVertices(sEdges, Vector2d.Zero, t))
			{
				if (!vertices.TryAdd(vertex, v2))
				{
					vertices[vertex] = v2;
				}
			}

			foreach (var (vertex, v2) in GetSemiVertices(eEdges, t, Vector2d.Zero))
			{
				if (!vertices.TryAdd(vertex, v2))
				{
					vertices[vertex] = v2;
				}
			}

			// The whole map is rejected if two targets next to each other, in the order the
			// dictionary enumerates them, lie within the DoubleConstant(9) tolerance.
			List<Vector2d> vertexPath = [];

			foreach (var (vertex, v2) in vertices)
			{
				if (vertexPath.Count > 0)
				{
					if (vertexPath[^1].IsNear(v2, IntConstants.DoubleConstant(9)))
					{
						return null;
					}
				}
				vertexPath.Add(v2);
			}

			return vertices;
		}

		/// <summary>
		/// Only a path arranged as a polyline qualifies; any other returns null. The result is a
		/// new open path through the start vertex, the end vertex and a third point v2, coloured
		/// with the default preset.
		/// </summary>
		public CPath? ConvertGrainPolyline()
		{
			if (GetArrangeType(this) != ArrangeType.Polyline)
			{
				return null;
			}

			var segments = Segments;
			var lastEdges = segments[segments.Count - 1].Edges;
			CVertex? sVertex = segments[0].Edges[0].StartVertex;
			CVertex? eVertex = lastEdges[lastEdges.Count - 1].EndVertex;
			if (sVertex == null || eVertex == null)
			{
				return null;
			}

			Vector2d v = sVertex.AsSegment2d() - eVertex.AsSegment2d();

			// Only the length of the chord is used. For a chord 10 long pointing at 0 degrees,
			// dist is 2.8 and the angle passed to Rotate is 120 degrees.
			double dist = v.Length * 0.28d;
			double actualAngle = (eVertex.AsSegment2d() - sVertex.AsSegment2d()).Angle().ToDegree() + 120d;
			Vector2d v2 = eVertex.AsSegment2d().Rotate(dist, actualAngle.ToRadian());

			var path = CreatePath([
				sVertex.AsSegment2d(),
				eVertex.AsSegment2d(),
				v2,
			], false);
			Debug(path);
			path.SetSectionLineColor(CListPreset.Default.Color);
			return path;
		}

		/// <summary>
		/// Joins the end of prevPath to the start of nextPath. If they already touch, a clone of
		/// prevPath has its last vertex set exactly onto nextPath's start. Otherwise both clones
		/// are trimmed at an overlap point, found directly or after extending the clones. An empty
		/// list means no join.
		/// </summary>
		public static List<CPath> Extend(CPath prevPath, CPath nextPath, double extendLength = 1000)
		{
			CPath? changedPath = null;
			CPath? changedPath2 = null;
			// A direct overlap that leaves less than 0.28 of length on either path, measured by
			// GetLengthFrom, cancels the join.
			double minLength = 0.28d;

			CVertex? preStart = prevPath.GetSegments()[0].Edges[0].StartVertex;
			CVertex? nextStart = nextPath.GetSegments()[0].Edges[0].StartVertex;

			var nextSegments = nextPath.GetSegments();
			var nextEdges = nextSegments[nextSegments.Count - 1].Edges;
			CVertex? nextEnd = nextEdges[nextEdges.Count - 1].EndVertex;

			var preSegments = prevPath.GetSegments();
			var preEdges = preSegments[preSegments.Count - 1].Edges;
			CVertex? preEnd = preEdges[preEdges.Count - 1].EndVertex;

			if (preStart == null || preEnd == null || nextStart == null || nextEnd == null)
			{
				return [];
			}

			if (preEnd.AsSegment2d().IsNear(nextStart.AsSegment2d(), IntConstants.DoubleConstant(9)))
			{
				changedPath = prevPath.Clone(false);

				var segments = changedPath.GetSegments();
				var edges = segments[segments.Count - 1].Edges;
				CVertex? preVertex = edges[edges.Count - 1].EndVertex;
				if (preVertex != null)
				{
					SetLine(preVertex, nextStart.AsSegment2d());
					changedPath.Update();
				}

				changedPath2 = nextPath.Clone(false);
			}
			else
			{
				List<Vector2d> vertices = [preEnd.Format(), nextStart.Format()];

				Vector2d? result = Get.DoesOverlap(prevPath, nextPath, vertices, true);
				if (result.HasValue)
				{
					var length1 = prevPath.GetLengthFrom(result.Value, true);
					var length2 = nextPath.GetLengthFrom(result.Value, false);
					if (length1 < minLength || length2 < minLength)
					{
						return [];
					}
				}

				if (!result.HasValue)
				{
					// Extension is tried only when there is no direct overlap, and each clone's
					// length grows by extendLength.
					var clone = prevPath.Clone(false).Extend(prevPath.GetLength() + extendLength, false);
					var clone2 = nextPath.Clone(false).Extend(nextPath.GetLength() + extendLength, true);

					if (clone != null && clone2 != null)
					{
						result = Get.DoesOverlap(clone, clone2, vertices, true);
					}
				}

				if (result.HasValue)
				{
					// A meeting point at prevPath's start or at nextPath's end is refused.
					if (result.Value.IsNear(preStart.Format(), IntConstants.DoubleConstant(9)) || result.Value.IsNear(nextEnd.Format(), IntConstants.DoubleConstant(9)))
					{
						return [];
					}

					changedPath = prevPath.Clone(false).TrimAt(result.Value, false);
					changedPath2 = nextPath.Clone(false).TrimAt(result.Value, true);
				}
			}

			if (changedPath != null && changedPath2 != null)
			{
				return [changedPath, changedPath2];
			}

			return [];
		}

		/// <summary>
		/// Null or this path gives false. Otherwise the result is true only when every position of
		/// obj lies on this path or at one of its two endpoints.
		/// </summary>
		public override bool IsOverlapLine(CObject? obj, double tolerance = 0.01)
		{
			if (obj == null)
			{
				return false;
			}

			if (obj == this)
			{
				return false;
			}

			var points = obj.Positions().Select(p => p.Position);
			if (points == null)
			{
				return false;
			}

			return AreEndpointsClear(points, tolerance);
		}

		/// <summary>
		/// False when the path lacks an end vertex. It also needs at least one segment with edges.
		/// An empty set of points passes.
		/// </summary>
		bool AreEndpointsClear(IEnumerable<Vector2d> vectors, double tolerance)
		{
			var segments = Segments;
			var lastEdges = segments[segments.Count - 1].Edges;
			CVertex? sVertex = segments[0].Edges[0].StartVertex;
			CVertex? eVertex = lastEdges[lastEdges.Count - 1].EndVertex;
			if (sVertex == null || eVertex == null)
			{
				return false;
			}

			foreach (var v in vectors)
			{
				if ((!IsOnPath(v, tolerance)))
				{
					if (!sVertex.AsSegment2d().IsNear(v, tolerance))
					{
						if (!eVertex.AsSegment2d().IsNear(v, tolerance))
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// An open path never contains a point, and a closed one is tested against the polygon from
		/// AsPositions(8d).
		/// </summary>
		public override bool IsInside(Vector2d v)
		{
			if (!this.IsClosed)
			{
				return false;
			}
			return AsPositions(8d).IsInside(v);
		}

		/// <summary>
		/// Wraps the single position in a list and defers to the overload that takes a list.
		/// </summary>
		public Vector2d? GetIntersection(CObject obj, Vector2d position, bool isInside = true)
		{
			return GetIntersection(obj, [position], isInside);
		}
	}
}
