/*
 * Locates points on a path made of segments: by arc length, nearest to a given point,
 * perpendicular feet, and offset endpoints for parallels. The main GetNearest overload scans every
 * segment and turns the winning segment's local result into a length measured from the path start.
 * The tolerance, reference and perpendicular helpers all build on it. GetPosition instead walks
 * segment lengths from either end, and the endpoint-based methods read the first and last vertices
 * directly.
 */
#pragma warning disable IDE0130

using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using Topten.RichTextKit;
using Zenretia.Common;
using Zenretia.Dxf;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
	public partial class CPath : CCurve, IDirectionObject
	{
		public Vector2d? GetPosition(double length, out Vector2d? tangent, out Vector2d? normal, out double? curvature, out CEdge positionEdge, out CSegment positionSegment, bool isStart = true)
		{
			// A removed or end-marked path is handled entirely by its first segment, with the
			// length passed through unchanged.
			if (this.IsRemove == true || this.IsEnd == true)
            {
                var position = this.Segments[0].GetPosition(length, out tangent, out normal, out curvature, out positionEdge, isStart);
                positionSegment = this.Segments[0];
                return position;
            }
            var result = ((Vector2d?)null);

			tangent = null;
			normal = null;
			curvature = null;
			positionEdge = null;
			positionSegment = null;

			if (isStart)
			{
				// Subtracts whole segment lengths until the remainder fits. The last segment takes
				// any excess, so over-long requests fall on it. Example: lengths 3 and 5 with
				// length 4 gives remainder 1 on the second segment.
				for (int i = 0; i < (this.Segments.Count); i += 1)
				{
					var s = this.Segments[i].Length;
					if (i != this.Segments.Count - 1 && s < length)
					{
						length = length - s;
						continue;
					}
					positionSegment = this.Segments[i];
					break;
				}
			}
			else
			{
				// Mirrors the forward walk from the last segment backwards. Here i > 0 makes the
				// first segment absorb any excess, and isStart tells the segment to measure from
				// its end.
				for (int i = this.Segments.Count - 1; i >= 0; i -= 1)
				{
					var s = this.Segments[i].Length;
					if (s < length && i > 0) { length = length - s; continue; }
					positionSegment = this.Segments[i];
					break;
				}
			}
			if (positionSegment != null) result = positionSegment.GetPosition(length, out tangent, out normal, out curvature, out positionEdge, isStart);
			return result;
		}

		[Obsolete]
		public override bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint)
		{
			// Discards every detail except the point and uses maxDistance as the search radius.
			return GetNearest(position, maxDistance, out nearestPoint, out _, out _, out _, out _, out _, out _, out _);
		}

		public bool GetNearest(ref Vector2d position)
		{
			// Searches with the largest radius and overwrites position only on success, so a
			// failed call leaves the caller's value intact.
			if (GetNearest(position, Constant.MaxDistance, out var nearestPosition, out _, out _, out _, out _, out _, out _, out _))
			{
				position = nearestPosition.Value;
				return true;
			}
			return false;
		}

		public bool GetNearest(Vector2d position, double? tolerance = null)
		{
			return GetNearest(position, out _, out _, tolerance);
		}

		public bool GetNearest(
			Vector2d position,
			out Vector2d? tangent,
			out Vector2d? normal,
			double? tolerance = null)
		{
			// The search radius is never below Constant.MinDistance, even when a smaller tolerance
			// is passed. Acceptance is then checked separately against the raw tolerance.
			var result = GetNearest(
				position,
				Math.Max(tolerance ?? Constant.MinDistance, Constant.MinDistance),
				out var nearestPoint,
				out tangent,
				out normal,
				out _,
				out _,
				out _,
				out _,
				out _);

			// With no tolerance, only a distance below double.Epsilon counts as a hit, such as
			// querying a point taken from the path itself. Tangent and normal are still filled
			// from the search either way.
			tolerance ??= double.Epsilon;

			if (result == true && nearestPoint != null)
			{
				var d = nearestPoint.Value - position;
				var dd = d.Length;
				if (dd < tolerance)
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}

		public bool GetNearest(
			Vector2d position,
			double maxDistance,
			out Vector2d? nearestPoint,
			out Vector2d? tangent,
			out Vector2d? normal,
			out double? curvature,
			out bool isStart,
			out double startLength,
			out CEdge nearestEdge,
			out CSegment nearestSegment)
		{
			nearestPoint = null; tangent = null; normal = null; curvature = null;

			var result = false;
			var length = GetLength();
			var distance = Constant.MaxDistance;
			var segmentLengths = new List<double>();
			var l = 0.0;
			// Flooring at double.Epsilon lets a maxDistance of zero still accept segments whose
			// bounds touch the position.
			var specDistance = Math.Max(maxDistance, double.Epsilon);
			isStart = true;
			startLength = 0;
			nearestEdge = null;
			nearestSegment = null;

			foreach (var segment in this.Segments)
			{
				// Cumulative lengths are recorded before any skip, so segmentLengths[k] stays the
				// total length up to and including Segments[k].
				l += segment.Length;
				segmentLengths.Add(l);
				var bounds = segment.Bounds;
				var boundsDistance = bounds.Distance(position);
				// Skips a segment whose bounds are already no closer than the best hit, or farther
				// than the allowed radius.
				if (boundsDistance >= distance || boundsDistance > specDistance)
				{
					continue;
				}
				if (!segment.GetNearest(position, maxDistance, out var nearest, out var t, out var n, out var curva, out _, out var startLength_, out var nearestEdge_))
				{
					continue;
				}

				if (nearest != null)
				{
					var difference = nearest.Value - position;
					var specDifference = difference.Length;
					// Strict comparison keeps the earlier segment when two give the same distance.
					if (specDifference < distance)
					{
						result = true;
						distance = specDifference;
						nearestPoint = nearest;
						tangent = t;
						normal = n;
						curvature = curva;
						startLength = startLength_;
						nearestEdge = nearestEdge_;
						nearestSegment = segment;
					}
				}
			}
			if (result == true)
			{
				if (nearestSegment != null)
				{
					var index = this.Segments.IndexOf(nearestSegment);
					if (index > 0)
					{
						// Converts the segment-local startLength into a length from the path
						// start. Example: lengths 3 and 5 with a hit 2 along the second gives 5,
						// which exceeds half of 8, so isStart becomes false.
						startLength += segmentLengths[index - 1];
					}
					if (startLength <= length / 2)
					{
						isStart = true;
					}
					else
					{
						isStart = false;
					}
				}
			}
			else
			{
				// With no hit, startLength reports the full path length.
				startLength = length;
			}
			return result;
		}

		public bool OnLine(Vector2d position, List<CEdge> exceptEdges)
		{
			// Edges listed in exceptEdges are ignored, so the caller can exclude edges such as the
			// one it started from.
			foreach (var item in this.ShapeEdges)
			{
				if (exceptEdges.Contains(item) == false && item.IsOnPosition(position) == true)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 現在のPathの端点を除いた頂点から最も近い頂点を返す
		/// </summary>
		public CVertex GetNearestVertex(Vector2d position)
		{
			var nearest = default(CVertex);
			var currentDistance = Constant.MaxDistance;
			var vertices = this.Vertices().ToList();
			// Paths with fewer than four vertices have at most one interior vertex to compare and
			// yield null. The loop then skips both end vertices.
			if (vertices.Count < 4)
			{
				return null;
			}
			for (int i = 1; i < vertices.Count - 1; i++)
			{
				var item = vertices[i];
				var renge = item.Point - position;
				var distance = renge.Length;
				if (distance >= currentDistance)
				{
					continue;
				}
				currentDistance = distance;
				nearest = item;
			}
			return nearest;
		}

		#region Perpendicular

		/// <summary>
		/// Pathの外部の座標を渡して、垂線を引いた場合の垂線の終点を返却する
		/// GetNearestメソッドと座標の向きの時だけ仕様が違う
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Vector2d? GetPerpendicular(Vector2d point, out Vector2d? tangent)
		{
			return GetPerpendicular(point, out tangent, out _, out _, out _);
		}

		/// <summary>
		/// Pathの外部の座標を渡して、垂線を引いた場合の垂線の終点を返却する
		/// GetNearestメソッドと座標の向きの時だけ仕様が違う
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Vector2d? GetPerpendicular(Vector2d point, out Vector2d? tangent, out Vector2d? normal, out double? curvature, out double startLength)
		{
			GetNearest(point, Constant.MaxDistance, out var nearestPoint, out tangent, out normal, out curvature, out _, out startLength, out _, out _);
			if (nearestPoint != null && normal != null)
			{
				// The nearest point is accepted only when the absolute value from
				// Vector2d.GetAngle between the normal and the offset toward the point is below
				// 10. Otherwise the result is null.
				var len = Math.Abs(Vector2d.GetAngle(normal.Value, point - nearestPoint.Value));
				if (len < 10)
				{
					return nearestPoint;
				}
			}
			return default;
		}

        /// <summary>
        /// Pathの外部の座標を渡して、垂線を引いた場合の垂線の終点を返却する
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public Vector2d? GetPerpendicular(Vector2d point, Vector2d referencePoint, bool isInside = true, double maxLength = 10000d)
		{
            if (this.IsRemove == true)
			{
				return null;
			}

			var first = this.Segments[0].Edges[0].StartVertex;

            var last = this.Segments.Last().Edges.Last().EndVertex;
            if (first is null || last is null)
			{
				return null;
			}

			var result = default(Vector2d?);
			// An end-marked path is treated as the straight chord from its first to its last
			// vertex, and the point is projected onto it.
			if(this.IsEnd == true)
			{
                result = point.PointOnLine(first.Point, last.Point);
                if (isInside == true)
                {
                    if (this.OnLine(result.Value) == true)
                    {
                        return result;
                    }
                    return null;
                }
                else
                {
                    return result;
                }
            }

            var candidate = new List<Vector2d>();

			// Collects the perpendicular foot on every shape edge that yields one. Several
			// candidates are possible and are resolved later against referencePoint.
			foreach (var edge in this.ShapeEdges)
			{
				var perpendicular = edge.GetPerpendicular(point, out _);
				if (perpendicular != null)
				{
					candidate.Add(perpendicular.Value);
				}
			}

			#region 特異点のケース
			if (this.IsSingularity == false)
			{
				// When no edge gives a foot, the ends are extended along their tangents instead.
				// Backwards from the first vertex (negated tangent), forwards from the last. Each
				// projection is kept only if it lies within maxLength of its vertex.
				if (candidate.Count == 0)
				{
					this.GetNearest(first.Point, out Vector2d? dif, out _, null);
					if (dif != null)
					{
						Vector2d dir = -dif.Value.Normalize();
						Vector2d pleft1 = point.PointOnLine(first.Point, first.Point + dir);
						if (pleft1.IsWithinRange(first.Point, first.Point + dir.NormalizeX(maxLength)) == true)
						{
							candidate.Add(pleft1);
						}
					}

					this.GetNearest(last.Point, out Vector2d? before, out _, null);
					if (before != null)
					{
						var sef = before.Value.Normalize();
						var pright1 = point.PointOnLine(last.Point, last.Point + sef);
						if (pright1.IsWithinRange(last.Point, last.Point + sef.NormalizeX(maxLength)) == true)
						{
							candidate.Add(pright1);
						}
					}
				}
			}
			#endregion
			var swap1 = Constant.MaxDistance;
            // Picks the candidate closest to referencePoint. With isInside true, candidates that
            // OnLine rejects are dropped first, including any extension points it does not accept.
            foreach (var item in candidate)
            {
                if (isInside == true)
                {
                    if (this.OnLine(item) == false)
                    {
                        continue;
                    }
                }

                {
                    var f1 = item - referencePoint;
                    var f2 = f1.Length;
                    if (f2 < swap1)
                    {
						swap1 = f2;
                        result = item;
                    }
                }
            }

			if (result == null)
			{
				return null;
			}
			return result;
		}

		#endregion

		public List<(Vector2d first, Vector2d second)> OriginToParallelEndPoints(
			double distFirst,
			double distLast,
			bool isCCW)
		{
			if (this.IsRemove == true)
			{
				return [];
			}

			// Both offsets rounding to zero at two decimals (for example 0.004 and -0.003) means
			// there is nothing to offset.
			if (Math.Round(distFirst, 2) == 0 && Math.Round(distLast, 2) == 0)
			{
				return [];
			}

			//始点と終点の取り出し
			var first = this.Segments[0].Edges[0].StartVertex;

			var last = this.Segments.Last().Edges.Last().EndVertex;
			if (first is null || last is null)
			{
				return [];
			}

			// Reads the normal at each endpoint via the tolerance overload. The exact endpoint is
			// its own nearest point, so the check passes.
			GetNearest(first.Point, out Vector2d? _, out Vector2d? dif1);
			if(dif1 is null)
			{
				return [];
			}
            Vector2d difDir1 = dif1.Value;
			GetNearest(last.Point, out Vector2d? _, out Vector2d? dif2);
			if (dif2 is null)
			{
				return [];
			}
            Vector2d difDir2 = dif2.Value;
			
			// Flipping both normals moves the offsets to the other side for clockwise orientation.
			if (isCCW == false)
			{
				difDir1 = -difDir1;
				difDir2 = -difDir2;
			}

            var result = new List<(Vector2d first, Vector2d second)>(2);
            // Sets the list to exactly two entries so they can be written through the span without
            // Add. Each entry pairs an endpoint with that point moved along its normal by
            // NormalizeX of its distance.
            CollectionsMarshal.SetCount(result, 2);
            var span = CollectionsMarshal.AsSpan(result);
			span[0] = (first.Point, first.Point + difDir1.NormalizeX(distFirst));
			span[1] = (last.Point, last.Point + difDir2.NormalizeX(distLast));
			return result;
		}

		[Obsolete]
		public List<CPath> Parallel(
			double distFirst,
			double distLast,
			bool isCCW,
			out List<List<Vector2d>> parallelGroup)
		{
			// Delegates to the three-argument Parallel and gathers each resulting path's
			// ParallelGroup in the same order.
			var result = this.Parallel(distFirst, distLast, isCCW);
            parallelGroup = result.Select(d => d.ParallelGroup).ToList();
			return result;
		}
	}
}
