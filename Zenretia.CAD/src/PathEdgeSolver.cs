/*
 * Computes offsets that pull path vertices along a section and carries the resulting moves over to
 * other paths. TryOffsetAlongPath and TryOffsetSingleVertex pick the anchor edge's endpoint that
 * is in the host list. They get an offset from where the section reaches when extended by
 * elementSize and pass the chosen vertices to CollectOffsetSegments. That method moves the
 * vertices through the smooth flags and appends (vertex, original position, shift) entries to the
 * caller's targetList. ApplyPieceOffsets later reads that list to shift matching endpoints of
 * other paths, so it must run after the offsets are collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.CAD.Models;
using Zenretia.Numerics;

static class PathEdgeSolver {
	const double DefaultScale = 1000;

	/// <summary>
	/// Falls back to the second landmark only when the first maps to no vertices, and accepts
	/// exactly two vertices. For example, if first is absent and second maps to three vertices, the
	/// result is null.
	/// </summary>
	internal static List<CVertex> GetPairVertices(Dictionary<LandmarkPoint, List<CVertex>> vertexMap, LandmarkPoint first, LandmarkPoint second) {
		List<CVertex> border = GetLandmarkVertices(vertexMap, first);
		if(!border.Any()) border = GetLandmarkVertices(vertexMap, second);
		if(border.Count != 2)
			return null;
		return border;
	}

	/// <summary>
	/// Walks from the anchor's host endpoint, away from the anchor, until isFunctional matches.
	/// Only the first and last walked vertices and any CNotch vertices get the offset. It returns
	/// false if no endpoint, offset or walk is found, or if nothing moved.
	/// </summary>
	internal static bool TryOffsetAlongPath(CPath path, CEdge anchor, List<CVertex> host, Func<CVertex, bool> isFunctional, double elementSize, List<(CVertex vertex, Vector2d target, Vector2d alt)> targetList) {
		CVertex sprung_vert = GetVertexEnding(anchor, host);
		if(null == sprung_vert)
			return false;

		Vector2d? sdistance = LocateSprungVertex(path, sprung_vert, anchor, elementSize);
		if(!sdistance.HasValue)
			return false;

		List<CVertex> walked = CollectVerticesUntil(path, sprung_vert, anchor, isFunctional);
		if(null == walked)
			return false;

		// Keeps the first and last walked vertex, plus any vertex that is a CNotch.
		List<CVertex> selected = walked.Where((CVertex v, int i) => v is CNotch || i == 0 || i == walked.Count - 1).ToList();
		return CollectOffsetSegments(path, selected, sdistance.Value, targetList);
	}

	/// <summary>
	/// Same offset as TryOffsetAlongPath, but only the host endpoint of the anchor is moved.
	/// </summary>
	internal static bool TryOffsetSingleVertex(CPath path, CEdge anchor, List<CVertex> host, double elementSize, List<(CVertex vertex, Vector2d target, Vector2d alt)> targetList) {
		var sprung_vert = GetVertexEnding(anchor, host);
		if(null == sprung_vert)
			return false;

		Vector2d? dist2sf = LocateSprungVertex(path, sprung_vert, anchor, elementSize);
		if(!dist2sf.HasValue)
			return false;

		var vs = new List<CVertex> { sprung_vert };
		return CollectOffsetSegments(path, vs, dist2sf.Value, targetList);
	}

	/// <summary>
	/// The vertex must be an outer end of the section that holds the anchor. The whole section
	/// length plus elementSize is measured from that end, and the result is the vector from the
	/// vertex to the point reached.
	/// </summary>
	private static Vector2d? LocateSprungVertex(CPath path, CVertex prev_v, CEdge anchor, double elementSize) {
		var section = path.Sections.FirstOrDefault((CSection i) => i.Edges.Contains(anchor));

		if(null == section || section.Edges.Count == 0) return null;

		List<CEdge> edges = section.Edges;
		bool atStart = edges[0].PrevVertex == prev_v;
		if(!atStart && edges[edges.Count - 1].NextVertex != prev_v) return null;

		double length = edges.Sum((CEdge edge) => edge.Length) + elementSize;
		double remainder = 0;
		Vector2d? point = path.GetLengthPosition(edges, length, atStart, (CLengthDirection)IntConstants.IntConstant(6), IntConstants.DoubleConstant(27), out remainder, true);
		if(!point.HasValue) return null;

		return point.Value - prev_v.Position;
	}

	/// <summary>
	/// Works like LocateSprungVertex but takes an explicit direction and a signed distance. A
	/// negative distance reverses the heading and caps the search limit.
	/// </summary>
	internal static Vector2d? FindPointAtDistance(CPath path, CEdge boundary, CVertex vertex, Vector2d direction, double distance) {
		var section = path.Sections.FirstOrDefault((CSection i) => i.Edges.Contains(boundary));

		if(null == section || section.Edges.Count == 0) return null;

		List<CEdge> edges = section.Edges;
		bool atStart = edges[0].PrevVertex == vertex;
		if(!atStart && edges[edges.Count - 1].NextVertex != vertex) return null;

		double length = edges.Sum((CEdge edge) => edge.Length) + distance;
		if(length < IntConstants.DoubleConstant(2)) return null;

		Vector2d heading = distance > IntConstants.DoubleConstant(0) ? direction : -direction;
		double limit = IntConstants.DoubleConstant(27);
		if(distance < IntConstants.DoubleConstant(0)) {
			CVertex far = atStart ? edges[edges.Count - 1].NextVertex : edges[0].PrevVertex;
			if(null == far) return null;

			// Projects the far end of the section onto heading, so for a negative distance the
			// search cannot reach past that end.
			double reach = Dot(far.Position.Perpendicular(vertex.Position, vertex.Position + heading) - vertex.Position, heading);
			if(reach <= IntConstants.DoubleConstant(2)) return null;

			limit = Math.Min(reach, IntConstants.DoubleConstant(27));
		}

		Vector2d? point = path.FindPointAtLength(edges, length, atStart, heading, limit, true);
		if(!point.HasValue) return null;

		return point.Value - vertex.Position;
	}

	/// <summary>
	/// Needs the targetList filled by CollectOffsetSegments, whose target field holds the original
	/// position and whose alt field holds the shift.
	/// </summary>
	internal static void ApplyPieceOffsets(CPiece piece, CPath path, List<(CVertex vertex, Vector2d target, Vector2d alt)> targetList) => AddRectificationForPiecePath(piece, path, targetList);

	internal static bool CollectOffsetSegments(CPath path, List<CVertex> moving, Vector2d offset, List<(CVertex vertex, Vector2d target, Vector2d alt)> targetList) {
		if(moving.Count == 0)
			return false;

		// The positions are recorded before the move so that each vertex's shift can be measured
		// afterwards.
		List<CVertex> pathVertices = path.Vertices().ToList();
		List<Vector2d> originals = pathVertices.Select((CVertex v) => v.Position).ToList();
		List<CVertex> valid = pathVertices.Where((CVertex v) => v is not null).ToList();

		// The path is reset before and after the move, and the finally block restores the flag on
		// every vertex that is not null, so a throw from SmoothVertexMover.MoveFlagged still leaves the path in
		// its reset state.
		SegmentReset.ClearSmoothFlags(path);
		try {
			foreach(CVertex v in moving)
				v.IsSmooth = true;
			SmoothVertexMover.MoveFlagged(path, offset);
		}
		finally {
			SegmentReset.ClearSmoothFlags(path);
			foreach(CVertex v in valid)
				v.IsSmooth = true;
		}

		bool changed = false;
		for(int i = 0; i < pathVertices.Count; i++) {
			Vector2d shift = pathVertices[i].Position - originals[i];
			// Shifts below this tolerance are not recorded, so a vertex that barely moved neither
			// reaches targetList nor counts as a change.
			if(shift.Length < IntConstants.DoubleConstant(9))
				continue;

			targetList.Add((pathVertices[i], originals[i], shift));
			changed = true;
		}
		return changed;
	}

	/// <summary>
	/// Only other unlocked paths whose layer type matches the constant are adjusted, and only at
	/// their two end vertices.
	/// </summary>
	private static void AddRectificationForPiecePath(CPiece piece, CPath path, List<(CVertex vertex, Vector2d target, Vector2d alt)> targetList) {
		foreach(CPath other in piece.Entities.OfType<CPath>()) {
			if(other == path)
				continue;
			if(other.IsLocked)
				continue;
			if((int)other.Layer.Type != IntConstants.IntConstant(3))
				continue;

			List<CVertex> vertices = other.Vertices().ToList();
			if(vertices.Count == 0)
				continue;

			bool moved = false;
			// Distinct stops a one-vertex path from being shifted twice, because its first and
			// last vertex are the same.
			foreach(CVertex end in new[] { vertices[0], vertices[vertices.Count - 1] }.Distinct()) {
				Vector2d? shift = FindTargetOffset(end.Position, targetList);
				if(shift.HasValue) {
					end.Position = end.Position + shift.Value;
					moved = true;
				}
			}

			// Geometry is rebuilt only for paths where an endpoint actually moved.
			if(moved)
				other.UpdateGeometry();
		}
	}

	/// <summary>
	/// Matches against the original positions of moved vertices. A point close to one of them gets
	/// that vertex's shift. Otherwise a point close to the segment between two consecutive entries
	/// gets a blend of their shifts.
	/// </summary>
	private static Vector2d? FindTargetOffset(Vector2d point, List<(CVertex vertex, Vector2d target, Vector2d alt)> targetList) {
		foreach(var (_, origin, shift) in targetList) {
			Vector2d gap = point - origin;
			if(gap.Length <= IntConstants.DoubleConstant(2))
				return shift;
		}

		for(int i = 1; i < targetList.Count; i++) {
			var (_, start, startShift) = targetList[i - 1];
			var (_, end, endShift) = targetList[i];

			Vector2d segment = end - start;
			double segmentLength = segment.Length;
			// Segments shorter than the tolerance are skipped, because t divides by the segment
			// length.
			if(segmentLength < IntConstants.DoubleConstant(2))
				continue;

			Vector2d axis = segment.Normalize();
			// t is the fraction along the segment. For start (0,0), end (10,0) and point (4,0), t
			// is 0.4, so the gap is 0 and the two shifts are blended with t weighting endShift.
			double t = Dot(point - start, axis) / segmentLength;
			if(t < IntConstants.DoubleConstant(0) || t > IntConstants.DoubleConstant(4))
				continue;

			Vector2d projected = start + axis * (t * segmentLength);
			Vector2d gap = point - projected;
			if(gap.Length > IntConstants.DoubleConstant(2))
				continue;

			return startShift * (IntConstants.DoubleConstant(4) - t) + endShift * t;
		}

		return null;
	}

	private static double Dot(Vector2d a, Vector2d b) {
		return a.X * b.X + a.Y * b.Y;
	}

	internal static List<CVertex> GetLandmarkVertices(Dictionary<LandmarkPoint, List<CVertex>> data, LandmarkPoint left_span) {
		if(!data.TryGetValue(left_span, out var result)) {
			return [];
		}
		return result;
	}

	/// <summary>
	/// Prefers PrevVertex when both ends of the edge are in the list.
	/// </summary>
	static CVertex GetVertexEnding(CEdge se, List<CVertex> vs) {
		if(vs.Contains(se.PrevVertex))
			return se.PrevVertex;

		if(vs.Contains(se.NextVertex))
			return se.NextVertex;

		return null;
	}

	/// <summary>
	/// Returns the endpoint of the edge that is not the given vertex, or null when the vertex is
	/// null.
	/// </summary>
	static CVertex GetVertexNotEnding(CEdge edge, CVertex vertex) {
		if(null != vertex)
			if(edge.PrevVertex != vertex)
				return edge.PrevVertex;
			else
				return edge.NextVertex;
		return null;
	}

	static List<CVertex> CollectVerticesUntil(CPath path, CVertex start, CEdge avoid, Func<CVertex, bool> predicate) {
		List<CVertex> output = new List<CVertex> { start };
		CVertex v = start;
		CEdge e = avoid;
		// Stops the walk after one step more than the number of vertices, so a closed loop with no
		// match returns null instead of repeating forever.
		int maxLength = path.Vertices().Count() + 1;
		int length = maxLength;
		while(length-- > 0) {
			// Steps onto whichever edge of v it did not arrive by. If e is v's FrontEdge, the walk
			// continues on BackEdge.
			CEdge ne = (e == v.FrontEdge) ? v.BackEdge : v.FrontEdge;
			if(ne == null) return null;

			CVertex z = GetVertexNotEnding(ne, v);
			if(z == null) return null;

			output.Add(z);
			if(predicate(z)) {
				return output;
			}

			v = z; e = ne;
		}
		return null;
	}
}
