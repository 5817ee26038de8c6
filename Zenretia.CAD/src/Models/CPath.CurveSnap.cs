/*
 * Compares a path with a neighbouring path to move it closer or to measure the thickness between
 * them. TrySnapToCurve tries several offsets on throwaway clones and applies only the one that
 * most reduces a two-way sampled distance. ComputeOverlapRange samples a section, measures the gap
 * to the other path at each sample, and fits a straight thickness profile between the section's
 * ends. Both rely on GetClosestDistance and FindClosestPointOnPolygon, which treat a sampled point
 * list as a closed polyline. FindNearestValidValue scans a circular array of optional results for
 * the nearest filled slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
	internal bool TrySnapToCurve(CPath left, double offset)
	{
		// The scaled appliers below wrap this same instance, so every candidate shares one base
		// offset.
		var offsetApplier = new OffsetApplier();
		offsetApplier.Offset = offset;
		
		var thisDb = ToPath(this.ConnectedPath(false), null);
		if (thisDb == null) return false;
		// This is the baseline distance. If it is already under the constant, nothing is changed
		// and the method returns false.
		var th = GetSymmetricDistance(left, thisDb);
		if (th < IntConstants.DoubleConstant(6)) return false;
		
		Action<CPath>? bestPath = null;
		var snappers = new List<Action<CPath>>();
		// The two scaled variants are the offset raised and lowered by the same constant and
		// rounded to one decimal. Any variant below the constant checked in the loop is dropped.
		var newUvecs = new double[]
		{
			Math.Round(offsetApplier.Offset + IntConstants.DoubleConstant(28), 1),
			Math.Round(offsetApplier.Offset - IntConstants.DoubleConstant(28), 1)
		};
		
		for (var i = 0; i < newUvecs.Length; i++)
		{
			var scaled = new ScaledOffsetApplier();
			scaled.Offsetter = offsetApplier;
			scaled.Scale2 = newUvecs[i];
			if (scaled.Scale2 < IntConstants.DoubleConstant(4)) continue;
			
			snappers.Add(scaled.ApplyScaledOffset);
		}
		// The plain offset is added last, so it is tried after the scaled variants.
		snappers.Add(offsetApplier.ApplyOffset);
		
		foreach (var snapper in snappers)
		{
			// Each candidate runs on a fresh clone, so trials never stack, and this path is only
			// changed after the loop.
			var thisClone = this.ConnectedPath(false);
			snapper(thisClone);
			var clonePath = ToPath(thisClone, null);
			if (clonePath == null) continue;
			
			var dist = GetSymmetricDistance(left, clonePath);
			// A candidate wins only if it beats the current best by a margin. Because th is
			// lowered after each win, a later candidate must improve on the winner rather than on
			// the baseline.
			if (dist >= th - IntConstants.DoubleConstant(6)) continue;
			
			th = dist;
			bestPath = snapper;
		}
		
		if (bestPath != null) bestPath(this);
		return bestPath != null;
	}
	
	private static void ApplyOffsetToVertices(CPath path, double pos, double th)
	{
		// Only seam values exactly equal to pos are replaced with th, because the comparison is
		// exact floating-point equality.
		foreach (var v in path.AllVertices.Where(DelegateCache.Instance.IsVertexFlagged))
		{
			if (v.SeamOut == pos) v.SeamOut = th;
			if (v.SeamIn == pos) v.SeamIn = th;
		}
	}
	
	private static void ApplyPositiveVertexOffsets(CPath path, double pos)
	{
		// Only positive seam values become pos; zero or negative seams stay as they are.
		foreach (var v in path.AllVertices.Where(DelegateCache.Instance.IsVertexFlaggedAlt))
		{
			if (v.SeamOut > 0) v.SeamOut = pos;
			if (v.SeamIn > 0) v.SeamIn = pos;
		}
	}
	
	/// <summary>
	/// Taking the larger of the two directed distances makes the result large if either path strays
	/// from the other.
	/// </summary>
	private static double GetSymmetricDistance(CPath r1, CPath r2)
	{
		return Math.Max
		(
			GetClosestDistance(r1, r2, null, 0),
			GetClosestDistance(r2, r1, null, 0)
		);
	}
	
	private static double GetSymmetricDistanceWithOffset
	(
		CPath r1, CPath r2, 
		Vector2d center,
		double radius
	)
	{
		return Math.Max
		(
			GetClosestDistance(r1, r2, center, radius),
			GetClosestDistance(r2, r1, center, radius)
		);
	}
	
	internal static double GetClosestDistance
	(
		CPath r1, CPath r2, 
		Vector2d? center = default, double radius = 0
	)
	{
		// r2 is sampled once and reused for every point of r1.
		var v2 = r2.AllPoints(IntConstants.DoubleConstant(8)).ToList();
		var dist = 0.0;
		
		foreach (var point in r1.AllPoints(IntConstants.DoubleConstant(8)))
		{
			if (center != null)
			{
				var ad = point - center.Value;
				// Points outside the circle are ignored, and a null center keeps every point.
				if (ad.Magnitude() > radius) continue;
			}
			
			var uPos = FindClosestPointOnPolygon(v2, point, out _, out _);
			// This sentinel comes back when r2 produced no points, so such a point cannot set the
			// maximum.
			if (uPos == IntConstants.DoubleConstant(18)) continue;
			if (!(uPos > dist)) continue;
			
			dist = uPos;
		}
		
		// The result is 0 when no point of r1 passes the filters.
		return dist;
	}
	
	private static double ComputeSnappedLength(double pos, double newPos, double max)
	{
		var range = newPos - max;
		// pos only shifts when |newPos - max| lies between the two constants. For example, pos 10,
		// newPos 12 and max 11 give range 1, so pos2 becomes 11 if 1 is inside that band.
		if (Math.Abs(range) < IntConstants.DoubleConstant(30)) return pos;
		if (Math.Abs(range) > IntConstants.DoubleConstant(4)) return pos;
		
		var pos2 = pos + range;
		if (pos2 < IntConstants.DoubleConstant(4)) pos2 = 0;
		
		return Math.Round(pos2, 1);
	}
	
	internal (double Pos, double Thicc, bool IsTerrible)? ComputeOverlapRange
	(
		CSection section, CPath other
	)
	{
		var filter = new LineFilter();
		filter.SlopeA = section.Length;
		// The section's length is stored in the filter; a section that is too short yields null.
		if (filter.SlopeA < IntConstants.DoubleConstant(28)) return null;

		var proValidPoints = new List<(double Where, Vector2d Vertex, Vector2d Left, Vector2d Right)>();
		for (var k = 1; k < IntConstants.IntConstant(62); k++)
		{
			var r = k / IntConstants.DoubleConstant(11);
			// Samples are taken at fractions k / constant of the length. Samples with no location
			// or no limit are skipped.
			var loc = section.GetPosition(filter.SlopeA * r, out var leftLimit, out var rightLimit, out _, out _, true);
			if (loc == null || leftLimit == null || rightLimit == null) continue;
			proValidPoints.Add((r, loc.Value, leftLimit.Value.Normalize(), rightLimit.Value.Normalize()));
		}
		if (proValidPoints.Count < IntConstants.IntConstant(4)) return null;

		var smp1 = other.AllPoints(IntConstants.DoubleConstant(8)).ToList();
		var smp2 = AllPoints(IntConstants.DoubleConstant(8)).ToList();
		if (smp1.Count < 2) return null;
		var proMaxValue = new double[proValidPoints.Count];
		for (var j = 0; j < proValidPoints.Count; j++)
		{
			// These nearest distances are also used to cap the ray hits measured below.
			proMaxValue[j] = FindClosestPointOnPolygon(smp1, proValidPoints[j].Vertex, out _, out _);
		}
		
		// Rays cast both ways along the right direction vote on which side the other path lies.
		// The nearer hit wins, near-ties are skipped, and a single hit votes for its own side.
		var bias = 0;
		for (var i = 0; i < proValidPoints.Count; i++)
		{
			var (_, cVert, _, normRight) = proValidPoints[i];
			
			var limit = proMaxValue[i] * IntConstants.DoubleConstant(17) + IntConstants.DoubleConstant(4);
			var _validate2 = SampleUDistance
			(
				other, cVert, normRight, IntConstants.DoubleConstant(7), limit
			);
			var _validate1 = SampleUDistance
			(
				other, cVert, 
				-normRight, IntConstants.DoubleConstant(7), limit
			);
			
			if (_validate2 != null && _validate1 != null)
			{
				var vertP2 = _validate2.Value - cVert;
				var dist2 = vertP2.Magnitude();
				
				vertP2 = _validate1.Value - cVert;
				var dist1 = vertP2.Magnitude();
				
				if (Math.Abs(dist2 - dist1) < IntConstants.DoubleConstant(2)) continue;
				bias += dist2 < dist1 ? 1 : -1;
				continue;
			}
			
			if (_validate2 != null) bias += 1;
			else if (_validate1 != null) bias -= 1;
		}
		
		var proLogCount = new List<(double where, double val)>();
		for (var h = 0; h < proValidPoints.Count; h++)
		{
			// Elements are taken by position: the second is the section point, the third the
			// normalized left limit and the fourth the right limit.
			var (posA, rightA, leftA, normRightA) = proValidPoints[h];
			var proMaxValueA = proMaxValue[h];
			
			// With no winning side no ray is cast, and the thickness falls back to the nearest
			// distance.
			var _target = bias == 0
				? null
				: SampleUDistance
				(
					other, rightA, 
					bias > 0 ? normRightA : -normRightA, 
					IntConstants.DoubleConstant(7), null
				);
			
			double thickness;
			if (_target != null)
			{
				var flat = _target.Value - rightA;
				thickness = flat.Magnitude();
				if (thickness > proMaxValueA * IntConstants.DoubleConstant(17) + IntConstants.DoubleConstant(4)) continue;
				
				FindClosestPointOnPolygon(smp1, _target.Value, out var edge, out _);
				// A hit is rejected on a degenerate edge of the other path, or when that edge is
				// too close to perpendicular to the left direction.
				if (edge.MagnitudeSquared < IntConstants.DoubleConstant(51) 
					|| Math.Abs(edge.Normalize().DotProduct(leftA)) < IntConstants.DoubleConstant(52)) continue;
				
				var ownDist = FindClosestPointOnPolygon(smp2, _target.Value, out _, out _);
				// A hit is also rejected if it lies clearly farther from the other path than from
				// this path.
				if (thickness > ownDist + IntConstants.DoubleConstant(4)) continue;
			}
			else
			{
				thickness = proMaxValueA;
			}
			
			proLogCount.Add((posA, thickness));
		}
		
		if (proLogCount.Count < IntConstants.IntConstant(4)) return null;

		// Despite its name, average holds the largest thickness.
		var average = proLogCount.Select(DelegateCache.Instance.GetPairSecond).Max();
		filter.Threshold = Math.Max(average * IntConstants.DoubleConstant(17), IntConstants.DoubleConstant(4));
		
		var usedThreshold = true;
		var candidates = proLogCount.Where(filter.IsAboveThreshold).ToList();
		// If fewer than the minimum samples pass the threshold, a range filter is tried next, and
		// then all samples.
		if (candidates.Count < IntConstants.IntConstant(4))
		{
			usedThreshold = false;
			candidates = proLogCount.Where(DelegateCache.Instance.IsPairInRange).ToList();
			if (candidates.Count < IntConstants.IntConstant(4))
			{
				candidates = proLogCount;
			}
		}

		filter.Slope = MedianPairwiseSlope(candidates);
		filter.Intercept = candidates.Select(filter.ComputeResidual).Max();

		var audit = candidates.Where(filter.IsNearLine).ToList();
		// The line is refitted only when the near-line subset is large enough and actually removed
		// some samples.
		if (audit.Count >= IntConstants.IntConstant(4) && audit.Count < candidates.Count)
		{
			filter.Slope = MedianPairwiseSlope(audit);
			filter.Intercept = audit.Select(filter.ComputeResidualAlt).Max();
		}
		else
		{
			audit = candidates;
		}

		var upper = Math.Max(0, filter.Intercept);
		// upper and bakers are the fitted line at Where 0 and Where 1, clamped at 0.
		var bakers = Math.Max(0, filter.Intercept + filter.Slope);

		// If the fallback filter was used or the ends barely differ, both ends become a single
		// flat maximum.
		var proFakeEquation = !usedThreshold
		|| Math.Abs(bakers - upper) < IntConstants.DoubleConstant(13);
		
		if (proFakeEquation)
		{
			upper = bakers = 
			Math.Max(0, audit.Select(DelegateCache.Instance.GetPairSecondAlt).Max());
		}
		return (upper, bakers, proFakeEquation);
	}
	
	private static double FindClosestPointOnPolygon(List<Vector2d> r1, Vector2d pos, out Vector2d point, out Vector2d line)
	{
		var greater_ratio = IntConstants.DoubleConstant(18);
		
		point = default;
		line = pos;
		
		for (var j = 0; j < r1.Count; j++)
		{
			var vertex = r1[j];
			// The modulo joins the last point back to the first, so the polyline is closed.
			var delta = r1[(j + 1) % r1.Count] - vertex;
			var mag = delta.MagnitudeSquared;
			var closataConnects = default(Vector2d);

			if (mag <= IntConstants.DoubleConstant(51))
			{
				closataConnects = vertex;
			}
			else
			{
				// The projection parameter is clamped, so the closest point stays on the segment.
				var uMult = Math.Clamp(delta.DotProduct(pos - vertex) / mag, 0.0, IntConstants.DoubleConstant(4));
				closataConnects = vertex + delta * uMult;
			}

			var offset = pos - closataConnects;
			var distance = offset.MagnitudeSquared;

			if (distance < greater_ratio)
			{
				greater_ratio = distance;
				// The out parameter point receives the segment's direction vector, and line
				// receives the closest point itself.
				point = delta;
				line = closataConnects;
			}
		}

		// An empty list returns the sentinel, with line left equal to pos.
		if (greater_ratio != IntConstants.DoubleConstant(18)) return Math.Sqrt(greater_ratio);
		return IntConstants.DoubleConstant(18);
	}
	
	internal static double? FindNearestValidValue((double, double, bool)?[] values, int index, bool backward)
	{
		for (int count = values.Length, step = 1; step < count; step++)
		{
			// The walk starts one step away from index and wraps around. For example, with count
			// 5, index 0 and backward set, step 1 gives ((−1 % 5) + 5) % 5 = 4.
			var at = ((index + (backward ? -step : step)) % count + count) % count;
			var entry = values[at];
			if (entry.HasValue)
			{
				// Walking backward returns the entry's second item, and walking forward returns
				// its first.
				return backward ? entry.Value.Item2 : entry.Value.Item1;
			}
		}
		return null;
	}
}
