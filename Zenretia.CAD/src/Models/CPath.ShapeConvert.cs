/*
 * Holds shape conversions on a path: thinning a fitted segment's edges within a tolerance, joining
 * a chain of edges by removing the segments between them, moving a path's vertices onto the
 * corners of an axis-aligned rectangle, and inserting vertices along straight segments.
 * CountUnsplitSegments loops over RemoveUnmarkedEdges and SubdivideBeziers, which share one keep
 * array of vertex flags: the first rebuilds the segment from the kept vertices, and the second
 * proposes further vertices to keep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
  
  #region Private methods

  /// <summary>
  /// Returns how many of the segment's vertices were dropped, or 0 when it has fewer than two edges
  /// or any edge lacks a curve or an end vertex.
  /// </summary>
  private static int CountUnsplitSegments(CSegment segment, double tolerance)
  {
    segment.FitCurves();
    segment.Update();
    List<CEdge> edges = segment.Edges.ToList();
    int count = edges.Count;
    if (count < 2)
    {
      return 0;
    }
    List<CBezier> beziers = new List<CBezier>(count);
    List<CVertex> vertices = new List<CVertex>(count + 1);
    CVertex? first = edges[0].PrevVertex;
    if (first == null)
    {
      return 0;
    }
    vertices.Add(first);
    foreach (CEdge edge in edges)
    {
      CBezier? bezier = edge.Bezier;
      if (bezier == null)
      {
        return 0;
      }
      CVertex? end = edge.NextVertex;
      if (end == null)
      {
        return 0;
      }
      beziers.Add(bezier);
      vertices.Add(end);
    }
    double[] lengths = new double[count];
    for (int i = 0; i < count; i++)
    {
      // Floors each length at 1E-10 so the later divisions by length and by the summed total never
      // divide by zero.
      lengths[i] = Math.Max(beziers[i].Length(), 1E-10);
    }
    bool[] keep = new bool[count + 1];
    // The end vertices are always kept, and SubdivideBeziers relies on keep[count] being true to
    // stop its scan.
    keep[0] = keep[count] = true;
    int kept = 2;
    for (int i = 1; i < count; i++)
    {
      if (!(vertices[i] is CNotch) && !vertices[i].IsCorner)
      {
        continue;
      }
      keep[i] = true;
      kept++;
    }
    List<int> added = new List<int>();
    // Each pass refits the reduced segment and adds at most one vertex per merged span, until
    // every vertex is kept or no span yields a split.
    while (true)
    {
      RemoveUnmarkedEdges(segment, edges, vertices, keep);
      segment.FitCurves();
      segment.Update();
      if (kept == count + 1)
      {
        break;
      }
      SubdivideBeziers(segment, beziers, lengths, keep, tolerance, added);
      if (added.Count == 0)
      {
        break;
      }
      foreach (int index in added)
      {
        keep[index] = true;
      }
      kept += added.Count;
    }
    // Edges whose start vertex was dropped are detached from the segment.
    for (int i = 0; i < count; i++)
    {
      if (!keep[i])
      {
        edges[i].Segment = null;
      }
    }
    return count + 1 - kept;
  }
  
  /// <summary>
  /// Rebuilds the edge list so that each kept vertex after the first closes an edge that begins at
  /// the previous kept vertex. The edge reused is the original one that started there, with its
  /// curve and knob cleared for refitting.
  /// </summary>
  private static void RemoveUnmarkedEdges(CSegment segment, List<CEdge> edges, List<CVertex> vertices, bool[] keep)
  {
    segment.Edges.Clear();
    int start = 0;
    for (int i = 1; i < vertices.Count; i++)
    {
      if (keep[i])
      {
        CEdge edge = edges[start];
        edge.Bezier = null;
        edge.NextKnob = null;
        edge.NextVertex = null;
        edge.NextVertex = vertices[i];
        segment.Edges.Add(edge);
        start = i;
      }
    }
  }
  
  /// <summary>
  /// Compares each merged edge against the original curves it replaced and collects split indices
  /// into splits.
  /// </summary>
  private static void SubdivideBeziers(CSegment segment, List<CBezier> beziers, double[] lengths, bool[] keep, double tolerance, List<int> splits)
  {
    NearestState state = default;
    state.flags = keep;
    splits.Clear();
    state.tolerance = tolerance;
    state.count = -1;
    int start = 0;
    foreach (CEdge edge in segment.Edges)
    {
      int end = start + 1;
      // Finds the next kept vertex. Every original edge between start and end is covered by this
      // one merged edge.
      while (!state.flags[end])
      {
        end++;
      }
      int span = end - start;
      if (span > 1)
      {
        state.tolerance = tolerance;
        // Resets state.count to -1 for each span, so a split is recorded only when
        // UpdateNearestHit sets an index for this span.
        state.count = -1;
        CBezier? merged = edge.Bezier;
        if (merged is null)
        {
          start = end;
          continue;
        }
        double total = 0.0;
        for (int i = start; i < end; i++)
        {
          total += lengths[i];
        }
        double offset = 0.0;
        for (int i = start; i < end; i++)
        {
          // Samples each original curve 32 times and measures it against the merged curve at the
          // matching share of total length.
          for (int k = 1; k <= 32; k++)
          {
            double t = k / 32.0;
            UpdateNearestHit(merged.DistanceTo(beziers[i].GetPoint(t), (offset + t * lengths[i]) / total), i, t, ref state);
          }
          offset += lengths[i];
        }
        int samples = span * 32;
        int sourceIndex = start;
        double sourceStart = 0.0;
        for (int sample = 1; sample <= samples; sample++)
        {
          // Walks the merged curve at evenly spaced parameters and maps each one by cumulative
          // length to an original curve. For example, with lengths 3 and 1 and 64 samples, sample
          // 48 gives a parameter of about 0.738 and a target of about 2.954. That is below 3, so
          // it maps to the first curve at a local parameter of about 0.985.
          double param = sample / (samples + 1.0);
          double target = param * total;
          for (; sourceIndex + 1 < end &&
            target > sourceStart + lengths[sourceIndex]; sourceStart += lengths[sourceIndex], sourceIndex++)
          {
          }
          int index = sourceIndex;
          double localParam = Math.Clamp((target - sourceStart) / lengths[index], 0.0, 1.0);
          Vector2d point = merged.GetPoint(param);
          double distance = beziers[index].DistanceTo(point, localParam);
          // At a boundary between curves, the neighbour's end point is also checked, and the
          // smaller distance is used.
          if (localParam < 1E-10 && index > start)
          {
            distance = Math.Min(distance, beziers[index - 1].DistanceTo(point, 1.0));
          }
          if (localParam > 1.0 - 1E-10 && index + 1 < end)
          {
            distance = Math.Min(distance, beziers[index + 1].DistanceTo(point, 0.0));
          }
          UpdateNearestHit(distance, index, localParam, ref state);
        }
        if (state.count >= 0)
        {
          splits.Add(state.count);
        }
      }
      start = end;
    }
  }
  
  #endregion
  
  #region Public methods
  
  /// <summary>
  /// Joins consecutive edges of closed segments into one by reconnecting each inner vertex's
  /// outgoing edge to its incoming edge's start. Returns the number of segments removed, or 0 if
  /// any check fails.
  /// </summary>
  public int MergeRunToLine(IReadOnlyList<CEdge> runEdges)
  {
    if (runEdges.Count < 2)
    {
      return 0;
    }
    List<CEdge> edges = Edges().ToList();
    if (runEdges.Count > edges.Count)
    {
      return 0;
    }
    // A closed path must keep at least four edges after the run collapses into one.
    if (IsClosed && edges.Count - runEdges.Count + 1 < 4)
    {
      return 0;
    }
    foreach (CEdge edge in runEdges)
    {
      CSegment? segment = edge.Segment;
      bool? closed = segment?.IsClosed;
      if (closed.HasValue && closed.GetValueOrDefault() && edges.Contains(edge))
      {
        continue;
      }
      return 0;
    }
    List<CVertex> vertices = new List<CVertex>();
    CVertex? first = runEdges[0].PrevVertex;
    if (first == null)
    {
      return 0;
    }
    vertices.Add(first);
    for (int i = 0; i < runEdges.Count; i++)
    {
      CVertex? end = runEdges[i].NextVertex;
      if (end == null)
      {
        return 0;
      }
      // Consecutive run edges must share the very same vertex object, not just an equal position.
      if (i + 1 < runEdges.Count && !ReferenceEquals(end, runEdges[i + 1].Start))
      {
        return 0;
      }
      vertices.Add(end);
    }
    CVertex last = vertices[vertices.Count - 1];
    // A run that returns to its starting vertex is rejected.
    if (ReferenceEquals(first, last))
    {
      return 0;
    }
    int merged = 0;
    foreach (CVertex vertex in vertices.Skip(1).Take(vertices.Count - 2))
    {
      CEdge? incoming = vertex.InEdge;
      CEdge? outgoing = vertex.OutEdge;
      if (incoming != null && outgoing != null)
      {
        CSegment? incomingSegment = incoming.Segment;
        if (incomingSegment != null)
        {
          outgoing.PrevVertex = incoming.PrevVertex;
          Segments.Remove(incomingSegment, false);
          merged++;
        }
      }
    }
    if (merged == 0)
    {
      return 0;
    }
    // When a closed path is reduced below two positions, its first and last vertices are marked as
    // linked.
    if (IsClosed && Positions().Count() < 2)
    {
      first.IsLinked = true;
      last.IsLinked = true;
    }
    Update();
    return merged;
  }
  
  public void ConvertRectangle(Vector2d corner)
  {
    // Moves the vertices to the corners in order. For origin (0,0) and corner (4,3), they are
    // (0,0), (4,0), (4,3), (0,3). The corners array has four entries, so the path must have at
    // most four segments.
    Vector2d origin = Segments[0].Edges[0].PrevVertex.Position;
    Vector2d[] corners = new Vector2d[4]
    {
      origin, new Vector2d(corner.X, origin.Y), corner, new Vector2d(origin.X, corner.Y)
    };
    for (int i = 0; i < Segments.Count; i++)
    {
      Segments[i].Edges[0].PrevVertex.Position = corners[i];
    }
    Update();
    if (IsClosed)
    {
      if (HasStartPosition)
      {
        CVertex? start = Segments[0].Edges[0].PrevVertex;
        if (start != null)
        {
          SetStartPosition(start.Position, false);
        }
      }
    }
  }
  
  /// <summary>
  /// Paths that are locked, read-only or hidden are returned unchanged.
  /// </summary>
  public CPath ConvertCurve()
  {
    if (IsLocked || IsReadOnly || IsHidden)
    {
      return this;
    }
    List<Vector2d> points = new List<Vector2d>();
    foreach (CSegment segment in Segments)
    {
      if (segment.IsLine)
      {
        // Each straight segment is divided into the rounded-up whole number of its length, so a
        // length of 2.3 gives 3.
        List<Vector2d> divided = segment.GetDividePoints((int)Math.Ceiling(segment.Length)).ToList();
        points.AddRange(divided);
      }
    }
    // All points are collected first and inserted afterwards, so the loop over Segments finishes
    // before any vertex is inserted.
    foreach (Vector2d point in points)
    {
      InsertVertex(point, true);
    }
    return this;
  }

  #endregion
}
