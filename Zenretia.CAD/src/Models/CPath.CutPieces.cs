/*
 * Cuts this path into new CPath pieces along a list of curve spans, and separately refines the
 * Bézier edges of a segment. BuildSubPaths walks the spans in order and resolves the start and end
 * vertex of each span through ResolveVertex. It cuts curved edges down to the span and passes the
 * collected edges and curves to BuildSegments and FlushSegments through one shared PathBuildState.
 * TrimBezierEnds splits curves near their ends, then keeps splitting the edge whose curve lies
 * farthest from it, measured by ProjectDistance and FindNearestParameter.
 */
using System.Collections.Generic;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
   public partial class CPath : CCurve, IDirectionObject
   {
      /// <summary>
      /// lengths must hold one more entry than edges, because lengths[i] and lengths[i + 1] are
      /// read as the start and end distance of edge i. The pieces are collected in local_bld.paths,
      /// which is returned.
      /// </summary>
      private List<CPath> BuildSubPaths(List<CEdge> edges, double[] lengths, List<CurveSegment> start, double length)
      {
         PathBuildState local_bld = default;

         local_bld.length = length;
         local_bld.path = this;

         // Maps each segment to the start distance of its first edge and the summed length of all
         // its edges. With edges 0 and 1 in segment S and lengths [0, 2, 5], S first gets (0, 2),
         // then (0, 2 + 5 - 2) = (0, 5).
         var segment_ranges = new Dictionary<CSegment, (double start, double length)>();

         for (int i = 0; i < edges.Count; i++)
         {
            CSegment segment = edges[i].Segment;

            // Edges without a segment add no range and are also skipped in the span loop below.
            if (segment != null)
            {
               if (segment_ranges.TryGetValue(segment, out var range))
               {
                  segment_ranges[segment] = (range.start, range.length + lengths[i + 1] - lengths[i]);
               }
               else
               {
                  segment_ranges.Add(segment, (lengths[i], lengths[i + 1] - lengths[i]));
               }
            }
         }

         // BuildSegments and FlushSegments read and reset these fields, so they must start empty
         // before the first span.
         local_bld.paths = new List<CPath>();
         local_bld.segments = new List<CSegment>();
         local_bld.pendingSpans = new List<(CSegment, List<CBezier>, bool, bool)>();
         local_bld.isClosed = false;
         local_bld.edges = new List<CEdge>();
         local_bld.beziers = new List<CBezier>();
         local_bld.segment = null;
         local_bld.startVertex = null;

         // Each span's Index picks its source edge, and spans are handled in list order.
         foreach (CurveSegment item in start)
         {
            CurveSegment si = item;
            CEdge edge = edges[si.Index];
            CSegment segment = edge.Segment;

            if (segment != null)
            {
               // When a span moves to another segment, the edges gathered so far are built before
               // the current segment is switched.
               if (!ReferenceEquals(local_bld.segment, segment))
               {
                  this.BuildSegments(false, ref local_bld);
                  local_bld.segment = segment;
               }

               // Only the first edge of a run decides isClosed: it is set when that span starts
               // partway into its edge.
               if (local_bld.edges.Count == 0)
               {
                  local_bld.isClosed = si.StartParam > 0.0;
               }

               // Consecutive spans share a vertex, because the previous end vertex is reused as
               // the next start. Only the first span of a run resolves its own start.
               CVertex v0 = local_bld.startVertex;

               if (v0 == null)
               {
                  // A start parameter at or below 0 keeps a clone of the edge's own vertex. Any
                  // other value creates a vertex at the cut point.
                  v0 = ResolveVertex(edge.PrevVertex, si.StartParam <= 0.0, si.StartPoint, si.StartWidth, segment, segment_ranges);
               }

               CVertex cloned_v0 = v0;

               CVertex v3 = ResolveVertex(edge.NextVertex, si.EndParam >= 1.0, si.EndPoint, si.EndWidth, segment, segment_ranges);

               if (local_bld.startVertex == null)
               {
                  cloned_v0.IsLinked = true;
               }

               // A reversed span marks its end vertex linked and flushes the run right after this
               // edge is added.
               if (si.IsReversed)
               {
                  v3.IsLinked = true;
               }

               CEdge cloned_edge = new CEdge(cloned_v0, v3);

               CBezier sb = null;

               // Straight edges add a null curve, so beziers stays index-aligned with edges.
               // Curved edges are cut to the span with both ends pinned to the resolved vertices,
               // and the inner control points become the knobs.
               if (edge.IsCurve)
               {
                  CBezier cb = edge.GetBezier();

                  if (cb is not null)
                  {
                     sb = cb.Reparam2(si.StartParam, si.EndParam);
                     sb.p0 = cloned_v0.Position;
                     sb.p3 = v3.Position;
                     cloned_edge.PrevKnob = new Knob(sb.p1);
                     cloned_edge.NextKnob = new Knob(sb.p2);
                  }
               }

               local_bld.edges.Add(cloned_edge);
               local_bld.beziers.Add(sb);
               local_bld.startVertex = v3;

               if (si.IsReversed)
               {
                  this.FlushSegments(ref local_bld);
               }
            }
         }

         // The last run is built and flushed after the loop; without this its edges would never
         // become a path.
         this.BuildSegments(false, ref local_bld);

         this.FlushSegments(ref local_bld);

         return local_bld.paths;
      }

      /// <summary>
      /// Returns a clone of v when keep_original is set. Otherwise it returns a new linked vertex
      /// at p, which may be moved onto the straight line from the segment's first to last vertex at
      /// fraction (t - start) / length, clamped to [0, 1]. For a range (10, 20) and t = 15 the
      /// fraction is 0.25.
      /// </summary>
      private static CVertex ResolveVertex(CVertex v, bool keep_original, Vector2d p, double t, CSegment segment, Dictionary<CSegment, (double start, double length)> segment_ranges)
      {
         if (keep_original)
         {
            return v.Clone(false);
         }

         CVertex vertex = new CVertex(p);
         vertex.IsLinked = true;

         CVertex out_v = vertex;

         CVertex first = segment.Edges[0].PrevVertex;

         EdgeCollection col = segment.Edges;
         CVertex last = col[col.Count - 1].NextVertex;

         // The vertex stays at p when either end vertex is missing or neither end is linked.
         if (first == null || last == null || (!first.IsLinked && !last.IsLinked))
         {
            return out_v;
         }

         if (!segment_ranges.TryGetValue(segment, out var item) || (item.length <= 0.0))
         {
            return out_v;
         }

         double v1 = Math.Clamp((t - item.start) / item.length, 0.0, 1.0);
         out_v.Position = first.Position + (last.Position - first.Position) * v1;

         return out_v;
      }

      /// <summary>
      /// bez_list is index-aligned with segment.Edges, and every split inserts into both lists.
      /// After the optional end splits, each pass samples every curve, measures the distance from
      /// each sample to its edge, and splits at the farthest sample. It stops early once no sample
      /// is farther than segment_length.
      /// </summary>
      internal static void TrimBezierEnds(CSegment segment, List<CBezier> bez_list, bool assign_first0, bool assign_last0, double segment_length)
      {
         if (assign_first0 && (bez_list.Count > 0))
         {
            CBezier cb = bez_list[0];

            if (cb is not null)
            {
               SplitBezierAt(segment, bez_list, 0, GetSplitParameter(cb, true));
            }
         }

         if (assign_last0 && (bez_list.Count > 0))
         {
            CBezier cb = bez_list[bez_list.Count - 1];

            if (cb is not null)
            {
               SplitBezierAt(segment, bez_list, bez_list.Count - 1, GetSplitParameter(cb, false));
            }
         }

         for (int i = 0; i < IntConstants.IntConstant(12); i++)
         {
            // Split edges change the segment, so its geometry is refreshed before each pass
            // measures it.
            segment.EnsureGeometry();

            int edge_index = -1;
            double param_e = 0.0;
            // Starting at segment_length makes it a threshold: only samples farther than this are
            // recorded.
            double max_dist = segment_length;

            for (int j = 0; j < bez_list.Count && j < segment.Edges.Count; j++)
            {
               CBezier cb = bez_list[j];

               if (cb is not null)
               {
                  CEdge edge = segment.Edges[j];

                  for (int k = 1; k <= IntConstants.IntConstant(34); k++)
                  {
                     double min_param = k / IntConstants.DoubleConstant(33);

                     Vector2d pp = cb.CalculatePoint(min_param);
                     double dist = ProjectDistance(edge, pp, min_param);

                     if (dist <= max_dist)
                     {
                        continue;
                     }

                     max_dist = dist;
                     edge_index = j;
                     param_e = min_param;
                  }
               }
            }

            // No sample exceeded the threshold, so no further split is needed.
            if (edge_index < 0)
            {
               return;
            }

            SplitBezierAt(segment, bez_list, edge_index, param_e);
         }
      }

      /// <summary>
      /// Picks a fraction of the curve's arc length to split at. A nonpositive length gets a fixed
      /// fraction; otherwise the fraction is capped so that longer curves get a smaller one.
      /// forward measures from the start, otherwise from the end, and the parameter is then
      /// clamped.
      /// </summary>
      private static double GetSplitParameter(CBezier segment, bool forward)
      {
         double length = segment.Length();

         double t = length <= 0.0 ? IntConstants.DoubleConstant(10) : Math.Min(IntConstants.DoubleConstant(10), IntConstants.DoubleConstant(17) / length);

         return Math.Clamp(segment.GetParamAtLength(forward ? length * t : length * (1.0 - t)), IntConstants.DoubleConstant(30), IntConstants.DoubleConstant(34));
      }

      /// <summary>
      /// The edge keeps its start, ends at a new vertex at the split point, and a new edge from
      /// that vertex to the old end is inserted right after it. A null curve or an index past the
      /// edges leaves both lists unchanged.
      /// </summary>
      private static void SplitBezierAt(CSegment segment, List<CBezier> bez_list, int edge_index, double tt)
      {
         CBezier bez = bez_list[edge_index];

         if (bez is null || edge_index >= segment.Edges.Count)
         {
            return;
         }

         Vector2d VALUE = bez.CalculatePoint(tt);

         CBezier[] ab = bez.Split(tt);

         // Both halves are pinned to the original ends and to the same evaluated point, so they
         // meet exactly.
         ab[0].p0 = bez.p0;
         ab[0].p3 = VALUE;
         ab[1].p0 = VALUE;
         ab[1].p3 = bez.p3;

         bez_list[edge_index] = ab[0];
         bez_list.Insert(edge_index + 1, ab[1]);

         CEdge edge = segment.Edges[edge_index];
         CVertex v3 = edge.NextVertex;
         CVertex v1 = new CVertex(VALUE);
         edge.NextVertex = v1;

         // The edge takes the first half's control points, replacing those of the whole curve.
         edge.PrevKnob = new Knob(ab[0].p1);
         edge.NextKnob = new Knob(ab[0].p2);

         CEdge cedge = new CEdge(v1, v3);
         cedge.PrevKnob = new Knob(ab[1].p1);
         cedge.NextKnob = new Knob(ab[1].p2);

         segment.Edges.Insert(edge_index + 1, cedge);
      }

      /// <summary>
      /// For a line, cp is projected onto it with t clamped to [0, 1]: with p0 (0,0), end (4,0) and
      /// cp (6,3), t = 24 / 16 = 1.5 clamps to 1, giving distance |(2,3)|, about 3.61. A
      /// zero-length line uses the distance to its start.
      /// </summary>
      private static double ProjectDistance(CEdge edge, Vector2d cp, double min_param)
      {
         if (edge.IsLine)
         {
            Vector2d? loc = edge.Start;
            Vector2d p0 = loc!.Value;

            loc = edge.End;
            Vector2d dir = loc!.Value - p0;

            double len_sq = dir.LengthSquared();
            Vector2d diff;

            if (len_sq <= 0.0)
            {
               diff = cp - p0;
               return diff.Length;
            }

            double t = Math.Clamp(Vector2d.Dot(cp - p0, dir) / len_sq, 0.0, 1.0);
            diff = cp - (p0 + dir * t);

            return diff.Length;
         }

         CBezier cb = edge.GetBezier();

         if (cb is not null)
         {
            return FindNearestParameter(cb, cp, min_param);
         }

         return 0.0;
      }

      /// <summary>
      /// Runs Newton steps on dot(B(t) - cp, B'(t)), whose derivative is |B'|² + dot(B - cp, B''),
      /// starting from min_param. It stops when converged, when the derivative is tiny, or when a
      /// step leaves [0, 1].
      /// </summary>
      private static double FindNearestParameter(CBezier cb, Vector2d cp, double min_param)
      {
         double t = min_param;
         Vector2d diff;

         for (int i = 0; i < IntConstants.IntConstant(34); i++)
         {
            Vector2d offset = cb.CalculatePoint(t) - cp;
            Vector2d d1 = cb.CalculateDiff(t);
            Vector2d d2 = cb.CalculateDiff2(t);

            double num7 = Vector2d.Dot(offset, d1);
            double num8 = Vector2d.Dot(d1, d1) + Vector2d.Dot(offset, d2);

            // A near-zero derivative would send the step far off, so the current t is kept.
            if (Math.Abs(num8) < IntConstants.DoubleConstant(22))
            {
               break;
            }

            double next = t - num7 / num8;

            if (next < 0.0 || next > 1.0)
            {
               t = IntConstants.DoubleConstant(35);
               break;
            }

            bool converged = Math.Abs(next - t) < IntConstants.DoubleConstant(22);

            t = next;

            if (converged)
            {
               diff = cb.CalculatePoint(t) - cp;
               return diff.Length;
            }
         }

         // A NaN t instead falls back to a bounded search in a window around min_param, and 0 is
         // returned if that search fails.
         if (!double.IsNaN(t))
         {
            diff = cb.CalculatePoint(t) - cp;
            return diff.Length;
         }

         double param_s = Math.Max(0.0, min_param - IntConstants.DoubleConstant(10));
         double param_e = Math.Min(1.0, min_param + IntConstants.DoubleConstant(10));

         double x = 0.0;
         Vector2d min_dist_loc = default;

         if (!cb.TryGetNearest(param_s, param_e, cp, IntConstants.DoubleConstant(18), out x, out min_dist_loc))
         {
            return 0.0;
         }

         diff = cp - min_dist_loc;

         return diff.Length;
      }
   }
}
