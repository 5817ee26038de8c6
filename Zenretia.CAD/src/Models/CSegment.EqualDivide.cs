/*
 * Builds the lines or polylines that split the gap between two open segments into equal parts, and
 * also finds self-intersection loops and assembles segments from points or Bezier curves. For
 * straight segments, an intersecting pair is divided by rotating rays about the crossing point in
 * equal angle steps. A parallel pair is divided by splitting the chords that join the two starts
 * and the two ends. Curves are sampled into matching reference points, and each pair of points is
 * interpolated. Every result path is built through the point-based Create and then passed to
 * MakeValid.
 */
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CSegment
{
	/// <summary>
	/// Returns count-1 paths, or an empty list on any rejected input. A false entry in isStarts
	/// makes that segment's last vertex act as its start.
	/// </summary>
	public List<CPath> EqualDivideLine
		(CSegment segment, List<bool> isStarts, int count)
	{
		if (this == segment) return [];
		if (IsClosed || segment.IsClosed) return [];
		if (isStarts.Count != 2) return [];
		if (count < 2) return [];
		
		CVertex? s0 = this.VertexFirst;
		CVertex? t0 = this.VertexLast;
		CVertex? s1 = segment.VertexFirst;
		CVertex? t1 = segment.VertexLast;
		if (s0 == null || t0 == null || s1 == null || t1 == null) return [];
		
		bool is0Start = isStarts[0];
		bool is1Start = isStarts[1];
		
		Vector2d s0V = s0.Position;
		Vector2d t0V = t0.Position;
		// Swapping puts both segments in the requested direction before any comparisons are made.
		if (!is0Start) (s0V, t0V) = (t0V, s0V);
		
		Vector2d s1V = s1.Position;
		Vector2d t1V = t1.Position;
		if (!is1Start) (s1V, t1V) = (t1V, s1V);
		
		// 長さが0の線分がある場合。
		if (s0V.IsValidEqual(t0V) || s1V.IsValidEqual(t1V)) return [];
		
		// 同じ線分の場合。
		if (s0V.IsValidEqual(s1V) && t0V.IsValidEqual(t1V)) return [];
		// A segment that matches the other with its ends reversed is rejected like an exact match.
		if (s0V.IsValidEqual(t1V) && t0V.IsValidEqual(s1V)) return [];
		
		List<(Vector2d start, Vector2d end)> dividedPoints = [];
		
		// 線が交差する場合
		if ((s0V, t0V).GetIntersection(s1V, t1V) is {} crosspoint)
		{
			Vector2d start = s0V;
			Vector2d end = s1V;
			
			// 交点が始点側にある場合は終点側を基準にする
			if (crosspoint.IsValidEqual(s0V) || crosspoint.IsValidEqual(s1V) || start.IsValidEqual(end))
			{
				// If the crossing lies on a start point, or both starts coincide, a start-side ray
				// would have zero length or no sweep, so the end points become the reference.
				start = t0V;
				end = t1V;
			}
			
			Vector2d startDir = start - crosspoint;
			Vector2d endDir = end - crosspoint;
			
			bool isCounterClockwise = true;
			// The sign of the cross product picks the sweep direction from startDir toward endDir.
			// For example, a 90° sweep with count 3 gives rays at 30° and 60°.
			if (Vector2d.Cross(startDir, endDir) < 0) isCounterClockwise = false;
			
			double startAngle = startDir.Radian.ToDegree();
			double endAngle = endDir.Radian.ToDegree();
			double angle = startAngle.SweepAngle(endAngle, isCounterClockwise) / count;
			for (int i = 1; i < count; i++)
			{
				Vector2d arc = Vector2d.RotateAround(crosspoint, startDir, (angle * i).ToRadian());
				
				// Each ray is intersected with the chord joining the starts and the chord joining
				// the ends; if those starts coincide, that point is used directly.
				Vector2d? p0 = s0V.IsValidEqual(s1V) ?
					s0V :
					(crosspoint, arc).GetIntersection(s0V, s1V);
				
				Vector2d? p1 = t0V.IsValidEqual(t1V) ?
					t0V :
					(crosspoint, arc).GetIntersection(t0V, t1V);
				
				// 交点が得られない場合はスルー
				if (p0 == null || p1 == null) continue;
				
				dividedPoints.Add((p0.Value, p1.Value));
			}
		}
		else // 平行の場合
		{
			// 向きを揃える
			if ((t0V - s0V).CompareLeftDown(t1V - s1V) < 0) (s1V, t1V) = (t1V, s1V);
			
			// Pairing uses only indices 1 to count-1 of the start chord and end chord, giving
			// count-1 paths.
			List<Vector2d> startList = s0V.DividedLine(s1V, count).ToList();
			List<Vector2d> endList = t0V.DividedLine(t1V, count).ToList();
			for (int i = 1; i < count; i++)
			{
				dividedPoints.Add((startList[i], endList[i]));
			}
		}
		
		List<CPath> paths = [];
		
		foreach (var (s, t) in dividedPoints)
		{
			CPath path = new CPath(Create([s, t]));
			path.MakeValid();
			paths.Add(path);
		}
		
		return paths;
	}
	
	public List<CPath> EqualDivideCurve
		(CSegment segment, List<bool> isStarts, int count)
	{
		if (this == segment) return [];
		if (IsClosed || segment.IsClosed) return [];
		// Both segments must pass IsCurve0Simple before sampling.
		if (!IsCurve0Simple || !segment.IsCurve0Simple) return [];
		
		if (isStarts.Count != 2) return [];
		
		// 始点側が先頭になるように反転
		bool is0Start = isStarts[0];
		bool is1Start = isStarts[1];
		
		// Reversal is applied to the clones rather than to this and segment.
		CSegment segment0 = Clone(false);
		if (!is0Start) segment0.Reverse();
		
		CSegment segment1 = segment.Clone(false);
		if (!is1Start) segment1.Reverse();
		
		CVertex? s0 = segment0.VertexFirst;
		CVertex? t0 = segment0.VertexLast;
		CVertex? s1 = segment1.VertexFirst;
		CVertex? t1 = segment1.VertexLast;
		
		if (s0 == null || t0 == null || s1 == null || t1 == null)
			return [];
		
		// 分割の基準点を取得する
		List<Vector2d> p0 = (segment0.IsLine) ?
			[s0.Position, t0.Position] :
			segment0.GetDividePoints(2).ToList();
		
		List<Vector2d> p1 = (segment1.IsLine) ?
			[s1.Position, t1.Position] :
			segment1.GetDividePoints(2).ToList();
		
		// 点数が多い方に合わせる
		if (p0.Count > p1.Count) p1 = segment1.GetRatioPoints(segment0, p0);
		else if (p0.Count < p1.Count) p0 = segment0.GetRatioPoints(segment1, p1);
		
		// 点数が一致しない場合
		if (p0.Count != p1.Count) return [];
		
		List<List<Vector2d>> dividedPoints = [];
		
		for (int i = 0; i < p0.Count; i++)
		{
			List<Vector2d> p = p0[i].DividedLine(p1[i], count).ToList();
			
			for (int j = 1; j < count; j++)
			{
				Vector2d arc = p[j];
				
				// 最初の点で各分割線のリストを作成する
				if (i == 0)
				{
					dividedPoints.Add([arc]);
					continue;
				}
				
				// dividedPoints[j-1] gathers the j-th interpolated point from every reference
				// pair. With count 3 and five pairs, this gives two polylines of five points each.
				dividedPoints[j - 1].Add(arc);
			}
		}
		
		List<CPath> paths = [];
		
		foreach (var e in dividedPoints)
		{
			// isClosed is false, so coinciding ends do not share a vertex.
			CPath path = new CPath(Create(e, false));
			path.MakeValid();
			paths.Add(path);
		}
		
		return paths;
	}
	
	/// <summary>
	/// Returns the loop closed at the first self-intersection; returns this if the ends coincide or
	/// there is no crossing, and null if no piece qualifies.
	/// </summary>
	public CSegment? SelfDivideCurve()
	{
		CVertex? s = this.VertexFirst;
		CVertex? t = this.VertexLast;
		
		if (s == null || t == null) return null;
		
		// 始終点が一致する場合はそのまま返す。
		if (s.Position.IsValidEqual(t.Position)) return this;
		
		List<CObject>? objects0 = null;
		List<CObject>? objects1 = null;
		List<Vector2d> intersections = GetIntersection(this, out objects0, out objects1, true);
		
		// 交点がない場合はそのまま返す
		if (intersections.Count == 0) return this;
		
		foreach (var segment in Divide(intersections))
		{
			CVertex? q = segment.VertexFirst;
			CVertex? r = segment.VertexLast;
			
			if (q == null || r == null) continue;
			
			// The loop is the piece whose ends coincide near intersections[0].
			if (q.Position.IsValidEqual(r.Position) &&
				q.Position.IsNear(intersections[0], LengthTolerance))
			{
				return segment;
			}
		}
		
		return null;
	}
	
	public static CSegment Create(List<Vector2d> points, bool isClosed = true)
	{
		CSegment segment = new();
		
		if (points.Count > 1)
		{
			// The second point is added without the distance check applied to later points.
			CEdge newEdge = CEdge.Create(points[0], points[1]);
			List<CEdge> edges = [newEdge];
			for (int i = 2; i < points.Count; i++)
			{
				CVertex? prevend = edges[^1].VertexLast;
				// A point closer than IndexConstants.DoubleConstant(25) to the last kept vertex is
				// dropped; each new edge reuses the previous end vertex.
				if (prevend != null && (prevend.Position - points[i]).Length >= IndexConstants.DoubleConstant(25))
				{
					CVertex newend = CVertex.Create(points[i]);
					newEdge = CEdge.Create(prevend, newend);
					edges.Add(newEdge);
				}
			}
			
			segment.Edges.AddRange(edges);
			
			if (isClosed &&
				edges[0].VertexFirst!.Position.IsValidEqual(edges[^1].VertexLast!.Position))
			{
				// Closing makes the last edge share the first vertex instead of holding an equal
				// copy.
				edges[^1].VertexLast = edges[0].VertexFirst;
			}
		}
		else if (points.Count == 1)
		{
			// A single point yields one edge with no end vertex.
			CEdge edge = CEdge.Create(CVertex.Create(points[0]), null);
			segment.Edges.Add(edge);
		}
		
		return segment;
	}
	
	/// <summary>
	/// ベジェ曲線のリストからセグメントを作成する。
	/// </summary>
	public static CSegment Create(List<CBezier> beziers, bool isClosed = true)
	{
		CSegment segment = new();
		CVertex? prev = null;
		
		foreach (CBezier bezier in beziers)
		{
			// Each curve starts at the previous edge's end vertex, so p0 is only read for the
			// first curve.
			CEdge edge = CEdge.Create(prev ?? CVertex.Create(bezier.p0), CVertex.Create(bezier.p3));
			// A bezier whose handles lie on its chord is a straight edge.
			if (!bezier.ControlPoint1.IsOnLine(bezier.p0, bezier.p3) || !bezier.ControlPoint2.IsOnLine(bezier.p0, bezier.p3))
			{
				edge.Bezier = bezier;
			}
			segment.Edges.Add(edge);
			prev = edge.EndVertex;
		}
		
		// Closing needs at least two edges and ends that are IsNear each other.
		if (isClosed && segment.Edges.Count > 1 && segment.FirstVertex!.Position.IsNear(segment.LastVertex!.Position))
		{
			segment.Edges[^1].EndVertex = segment.FirstVertex;
		}
		
		return segment;
	}
	
	public static CSegment CreateLine(Vector2d start, Vector2d end)
	{
		return Create([start, end]);
	}
}
