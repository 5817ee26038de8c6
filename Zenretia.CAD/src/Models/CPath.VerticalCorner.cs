/*
 * Builds corner geometry where two consecutive original paths meet, using their offset (parallel)
 * copies, and recomputes per-size grading rules for a path's positions from a boundary path. The
 * two corner builders split one path where another crosses it, move or trim the pieces, and on
 * success return two path pieces plus a connecting path. Both return an empty list when a needed
 * endpoint vertex is missing, and null when the corner needs no rework or cannot be built.
 * UpdateSeamGrading fills a PathPositionCache with one boundary path per size, lets the cache
 * compute positions for each size, then turns each position's differences from the sample size
 * into grading rules. RelaxGradingTransitions merges neighbouring grading transitions in place
 * when the gap between them along the boundary is short.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class CPath : CCurve, IDirectionObject
{
  /// <summary>
  /// Returns [first, second, connection]. When isStart is true, prevOrigin is cut where
  /// nextParallel crosses it and prevParallel is cut by a reshaped copy of the later piece. When
  /// isStart is false, prevParallel is cut where nextOrigin crosses it and a reshaped copy of the
  /// earlier piece cuts nextParallel. In both branches every split must yield exactly two pieces,
  /// or the method returns null.
  /// </summary>
  private static List<CPath>? BuildCornerPaths(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel, bool isStart)
  {
    // This is the start of prevOrigin. Only the isStart == false branch uses it, as the new start
    // of the reshaped copy.
    var position = prevOrigin.Segments.First().Edges.First().StartVertex;
    var prevOriginEnd = prevOrigin.Segments.Last().Edges.Last().EndVertex;
    var nextOriginStart = nextOrigin.Segments.First().Edges.First().StartVertex;
    var nextOriginEnd = nextOrigin.Segments.Last().Edges.Last().EndVertex;
    // Despite their names, these hold the end of prevParallel and the start of nextParallel, which
    // are the offset endpoints that face the corner.
    var prevOffsetStart = prevParallel.Segments.Last().Edges.Last().EndVertex;
    var nextOffsetEnd = nextParallel.Segments.First().Edges.First().StartVertex;
    if ((position == null) || (prevOriginEnd == null) || (nextOriginStart == null) ||
            (nextOriginEnd == null) || (prevOffsetStart == null) || (nextOffsetEnd == null))
    {
      // An empty list means an endpoint vertex is missing. Callers can tell this apart from null,
      // which means no corner was built.
      return [];
    }

    double minDistance = IntConstants.DoubleConstant(9);

    // If both original endpoints at the corner sit on their offset endpoints within tolerance, the
    // offset is effectively zero there and nothing is built.
    if (prevOriginEnd.Position.IsNear(prevOffsetStart.Position, minDistance)
      && nextOriginStart.Position.IsNear(nextOffsetEnd.Position, minDistance))
    {
      return null;
    }

    CPath? first;
    CPath? second;
    CPath? connection;

    if (isStart)
    {
      // Exactly one crossing gives two pieces. No crossing, or several crossings, give another
      // count and abort the corner.
      List<CPath> prevOrigCopyIntersect = prevOrigin.SplitOnIntersections(nextParallel, IntConstants.DoubleConstant(27));
      if (prevOrigCopyIntersect.Count != 2)
      {
        return null;
      }

      var position1 = prevOrigCopyIntersect[0].Segments.Last().Edges.Last().EndVertex;
      if (position1 == null)
      {
        return null;
      }

      // The distance vector from the closest coincidence moves the cut point to x, which becomes
      // the offset reference for the copy below.
      prevOrigCopyIntersect[0].GetClosestCoincidence(position1.Position, out var distanceVector2, out _, null);
      if (!distanceVector2.HasValue)
      {
        return null;
      }

      var x = position1.Position + distanceVector2.Value;
      second = prevOrigCopyIntersect[1];
      var lPO = second.DuplicateNamedCPath();

      // The copy of the later piece is offset relative to prevOriginEnd and x, then reversed so
      // that its first and last vertices can be moved onto nextOrigin's start and end.
      lPO.SetStartPositionOffset(prevOriginEnd.Position, x);
      lPO.Reverse();

      var nextOrigCopyStartLine = lPO.Segments.First().Edges.First().StartVertex;
      var prevOrigCopyEndLine = lPO.Segments.Last().Edges.Last().EndVertex;

      if ((nextOrigCopyStartLine == null) || (prevOrigCopyEndLine == null))
      {
        return null;
      }

      nextOrigCopyStartLine.Position = nextOriginStart.Position;
      prevOrigCopyEndLine.Position = nextOriginEnd.Position;

      // The reshaped copy now spans nextOrigin's extent and acts as the cutter for prevParallel.
      // The piece before the crossing is kept and the piece after it becomes the connection.
      prevOrigCopyIntersect = prevParallel.SplitOnIntersections(lPO, IntConstants.DoubleConstant(27));
      if (prevOrigCopyIntersect.Count != 2)
      {
        return null;
      }

      first = prevOrigCopyIntersect[0];
      connection = prevOrigCopyIntersect[1];

      var firstEnd = first.Segments.Last().Edges.Last().EndVertex;
      var secondStart = second.Segments.First().Edges.First().StartVertex;
      var connectionEnd = connection.Segments.Last().Edges.Last().EndVertex;

      if ((firstEnd == null) || (secondStart == null) || (connectionEnd == null))
      {
        return null;
      }

      // The connection is rebuilt to join first's end to second's start, with connectionEnd as its
      // third vertex. The false flag here matches the connectionEnd argument, and the other branch
      // passes true with its start vertex.
      connection = connection.ConnectVertices(firstEnd, secondStart, connectionEnd, false);
    }
    else
    {
      // Mirror of the isStart branch: prevParallel is split where nextOrigin crosses it, and the
      // piece before the crossing becomes first.
      List<CPath> nextOrigCopyIntersect = prevParallel.SplitOnIntersections(nextOrigin, IntConstants.DoubleConstant(27));
      if (nextOrigCopyIntersect.Count != 2)
      {
        return null;
      }

      var position2 = nextOrigCopyIntersect[1].Segments.First().Edges.First().StartVertex;
      if (position2 == null)
      {
        return null;
      }

      nextOrigCopyIntersect[1].GetClosestCoincidence(position2.Position, out var distanceVector1, out _, null);
      if (!distanceVector1.HasValue)
      {
        return null;
      }

      // Unlike the isStart branch, the distance vector is normalized, so x2 lies exactly one unit
      // from position2.
      var x2 = position2.Position + Vector2d.Normalize(distanceVector1.Value);

      first = nextOrigCopyIntersect[0];
      var fO = first.DuplicateNamedCPath();

      fO.SetStartPositionOffset(nextOriginStart.Position, x2);
      fO.Reverse();

      var prevOrigCopyEndLine = fO.Segments.First().Edges.First().StartVertex;
      var nextOrigCopyStartLine = fO.Segments.Last().Edges.Last().EndVertex;

      if ((prevOrigCopyEndLine == null) || (nextOrigCopyStartLine == null))
      {
        return null;
      }

      // The reversed copy is stretched over prevOrigin, from its start (position) to its end,
      // before it cuts nextParallel.
      prevOrigCopyEndLine.Position = position.Position;
      nextOrigCopyStartLine.Position = prevOriginEnd.Position;

      nextOrigCopyIntersect = fO.SplitOnIntersections(nextParallel, IntConstants.DoubleConstant(27));
      if (nextOrigCopyIntersect.Count != 2)
      {
        return null;
      }

      connection = nextOrigCopyIntersect[0];
      second = nextOrigCopyIntersect[1];

      var firstEnd = first.Segments.Last().Edges.Last().EndVertex;
      var secondStart = second.Segments.First().Edges.First().StartVertex;
      var connectionStart = connection.Segments.First().Edges.First().StartVertex;

      if ((firstEnd == null) || (secondStart == null) || (connectionStart == null))
      {
        return null;
      }

      connection = connection.ConnectVertices(firstEnd, secondStart, connectionStart, true);
    }

    // A null for any of the three parts abandons the corner instead of returning a partial list.
    if ((first == null) || (second == null) || (connection == null))
    {
      return null;
    }

    return [first, second, connection];
  }

  /// <summary>
  /// Tries ExtendCurves first and falls back to Horizontal only on null, and the fallback is not
  /// given isStart. An empty list from ExtendCurves is not null, so it is returned as is.
  /// </summary>
  public static List<CPath>? Vertical(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel, bool isStart = true)
  {
    var result1 = CPath.ExtendCurves(prevOrigin, nextOrigin, prevParallel, nextParallel, isStart);
    if (result1 == null)
    {
      result1 = CPath.Horizontal(prevOrigin, nextOrigin, prevParallel, nextParallel);
    }

    return result1;
  }

  /// <summary>
  /// Builds widened offset copies of the two sides and a straight line across the gap between them.
  /// Null is returned when the copies already meet or when extending them reaches a point away from
  /// the gap.
  /// </summary>
  private static List<CPath>? BuildParallelPaths(CPath prevOrigin, CPath nextOrigin, CPath prevParallel, CPath nextParallel, bool isStart)
  {
    // The center offset between the two originals is added to each parallel's own OffsetDistance
    // to push the copy further out.
    double prevOffset = prevOrigin.GetCenterOffsetDistance(nextOrigin);

    // Here position is the end of prevOrigin, not its start as in BuildCornerPaths.
    var position = prevOrigin.Segments.Last().Edges.Last().EndVertex;
    var nextOriginStart = nextOrigin.Segments.First().Edges.First().StartVertex;
    if ((position == null) || (nextOriginStart == null))
    {
      return [];
    }

    var prevOffsetStart = prevParallel.Segments.Last().Edges.Last().EndVertex;
    var nextOffsetEnd = nextParallel.Segments.First().Edges.First().StartVertex;
    if ((prevOffsetStart == null) || (nextOffsetEnd == null))
    {
      return [];
    }

    double minDistance = IntConstants.DoubleConstant(9);

    if (position.Position.IsNear(prevOffsetStart.Position, minDistance)
            && nextOriginStart.Position.IsNear(nextOffsetEnd.Position, minDistance))
    {
      return null;
    }

    CPath? prevOriginCopyParallel;
    CPath? nextOriginCopyParallel;

    if (isStart)
    {
      // The piece of prevOrigin after the nextParallel crossing becomes the next-side copy. The
      // widened prevParallel is then trimmed at the point closest to that piece's start.
      List<CPath> prevOrigCopyIntersect = prevOrigin.SplitOnIntersections(nextParallel, IntConstants.DoubleConstant(27));
      if (prevOrigCopyIntersect.Count != 2)
      {
        return null;
      }

      nextOriginCopyParallel = prevOrigCopyIntersect[1];
      var nextOrigCopyStartPos = nextOriginCopyParallel.Segments.First().Edges.First().StartVertex;
      if (nextOrigCopyStartPos == null)
      {
        return null;
      }

      var prevParaCopy = prevParallel.DuplicateNamedCPath().SetOuterOffset(prevParallel.OffsetDistance + prevOffset, false);
      if (prevParaCopy == null)
      {
        return null;
      }

      var closestPoint = prevParaCopy.GetClosestPoint(nextOrigCopyStartPos.Position, out _);
      if (!closestPoint.HasValue)
      {
        return null;
      }

      prevOriginCopyParallel = prevParaCopy.TrimAt(closestPoint.Value, false);
    }
    else
    {
      // Mirror case: the part of prevParallel before nextOrigin becomes the previous-side copy,
      // and the widened nextParallel is trimmed at the point closest to that copy's end.
      List<CPath> nextOrigCopyIntersect = prevParallel.SplitOnIntersections(nextOrigin, IntConstants.DoubleConstant(27));
      if (nextOrigCopyIntersect.Count != 2)
      {
        return null;
      }

      prevOriginCopyParallel = nextOrigCopyIntersect[0];
      var prevOrigCopyEndPos = prevOriginCopyParallel.Segments.Last().Edges.Last().EndVertex;
      if (prevOrigCopyEndPos == null)
      {
        return null;
      }

      var nextParaCopy = nextParallel.DuplicateNamedCPath().SetOuterOffset(nextParallel.OffsetDistance + prevOffset, true);
      if (nextParaCopy == null)
      {
        return null;
      }

      var closestPoint = nextParaCopy.GetClosestPoint(prevOrigCopyEndPos.Position, out _);
      if (!closestPoint.HasValue)
      {
        return null;
      }

      nextOriginCopyParallel = nextParaCopy.TrimAt(closestPoint.Value, true);
    }

    if ((prevOriginCopyParallel == null) || (nextOriginCopyParallel == null))
    {
      return null;
    }

    var prevOriginStartPos = prevOriginCopyParallel.Segments.First().Edges.First().StartVertex;
    var prevOriginEndPos = prevOriginCopyParallel.Segments.Last().Edges.Last().EndVertex;
    var nextOriginStartPos = nextOriginCopyParallel.Segments.First().Edges.First().StartVertex;
    var nextOriginEndPos = nextOriginCopyParallel.Segments.Last().Edges.Last().EndVertex;

    if ((prevOriginStartPos == null) || (prevOriginEndPos == null) ||
            (nextOriginStartPos == null) || (nextOriginEndPos == null))
    {
      return null;
    }

    // The gap endpoints are the end of the previous copy and the start of the next copy.
    List<Vector2d> coincidences = [prevOriginEndPos.Position, nextOriginStartPos.Position];
    var result = prevOriginCopyParallel.Extend(nextOriginCopyParallel, coincidences, true);

    double tolerance = IntConstants.DoubleConstant(2);
    // Copies that already meet within tolerance need no bridging line.
    if (prevOriginEndPos.Position.IsNear(nextOriginStartPos.Position, tolerance))
    {
      return null;
    }

    // When Extend yields a point that is not near either gap endpoint, null is returned. A point
    // near an endpoint, or no point at all, falls through to building the line.
    if (result.HasValue
            && !result.Value.IsNear(prevOriginEndPos.Position, tolerance)
            && !result.Value.IsNear(nextOriginStartPos.Position, tolerance))
    {
      return null;
    }

    var line = CPath.CreateLine(prevOriginEndPos.Position, nextOriginStartPos.Position);

    return [prevOriginCopyParallel, nextOriginCopyParallel, line];
  }

  /// <summary>
  /// Recomputes grading rules for this path's positions from boundary and returns this. Clear()
  /// runs before every early exit, so each early return still leaves the path cleared.
  /// </summary>
  public CPath UpdateSeamGrading(CPath boundary, CPiece piece)
  {
    // The cache holds the sample index, one path per size and one position list per size.
    // UpdateCache reads and fills these fields by size index.
    var bZ = new PathPositionCache();
    Clear();

    if (piece == null)
    {
      return this;
    }

    var list = piece.OwnerDesign?.StyleData.Sizes.ToList() ?? [];
    string primarySize = piece.OwnerDesign?.StyleData.SampleSize;
    // Grading needs at least two sizes, the sample and one other.
    if (list.Count < 2)
    {
      return this;
    }

    // If the sample size is missing from the size list, IndexOf gives -1 and the method stops.
    bZ.CurrentIndex = list.IndexOf(primarySize);
    if (bZ.CurrentIndex < 0)
    {
      return this;
    }

    if (!boundary.Validate())
    {
      return this;
    }

    // A snapshot of this path's positions, so that per-size results can be matched to it by index.
    List<CPosition> list2 = Enumerable.ToList(GetCPositionList());
    bZ.Paths = new List<CPath>();
    // One path per size: boundary itself at the sample index, otherwise a copy switched to size i.
    // For sizes [S, M, L] with sample M, this gives [copy@0, boundary, copy@2].
    for (int i = 0; i < list.Count; i++)
    {
      if (i == bZ.CurrentIndex)
      {
        bZ.Paths.Add(boundary);
        continue;
      }

      var boundaryCopy = boundary.DuplicateNamedCPath();
      boundaryCopy.SwitchToGradePosition(i);
      bZ.Paths.Add(boundaryCopy);
    }

    bZ.Positions2 = new List<CPosition>[list.Count];
    // Degree of parallelism is the size count minus one, capped by the core count. For example, 3
    // sizes on 8 cores gives 2, while 2 sizes give 1, which forces the sequential loop.
    int num = Math.Min(list.Count - 1, Environment.ProcessorCount);
    if (!CPath.UseParallel && num > 1)
    {
      System.Threading.Tasks.Parallel.For(0, list.Count, new ParallelOptions
      {
        MaxDegreeOfParallelism = num
      }, bZ.UpdateCache);
    }
    else
    {
      for (int j = 0; j < list.Count; j++)
      {
        bZ.UpdateCache(j);
      }
    }

    var list3 = Enumerable.ToList(boundary.GetCPositionList());
    CPosition?[] array = new CPosition?[list2.Count];
    bool flag = false;
    int k = 0;
    // The flag is set if any non-sample size has no computed positions, or a count that differs
    // from this path's, so their indices cannot be matched.
    for (int count = list.Count; k < count; k++)
    {
      if (k != bZ.CurrentIndex && (bZ.Positions2[k] == null || bZ.Positions2[k].Count != list2.Count))
      {
        flag = true;
        break;
      }
    }

    if (flag && list3.Count > 0)
    {
      // For each position, finds the nearest boundary position strictly closer than the start
      // radius. The strict comparison keeps the earliest of equally near candidates, and a
      // position with none in range stays null.
      for (int l = 0; l < list2.Count; l++)
      {
        CPosition? cPosition = null;
        double num2 = IntConstants.DoubleConstant(18);
        foreach (CPosition item in list3)
        {
          var offset = item.Position.SubtractSafe(list2[l].Position);
          double num3 = offset.Length;
          if (!(num3 < num2))
          {
            continue;
          }

          num2 = num3;
          cPosition = item;
        }

        array[l] = cPosition;
      }
    }

    int m = 0;
    for (int count2 = list2.Count; m < count2; m++)
    {
      CPosition cPosition2 = list2[m];
      // One offset per size: zero at the sample index, otherwise the cached position minus this
      // position when the lists align by index. Failing that, the offset is the nearest boundary
      // position's rule Y for that size, or zero.
      Vector2d[] array2 = new Vector2d[list.Count];
      for (int n = 0; n < bZ.Positions2.Length; n++)
      {
        if (n == bZ.CurrentIndex)
        {
          array2[n] = Vector2d.Zero;
          continue;
        }

        List<CPosition> list4 = bZ.Positions2[n];
        if (list4 != null && list4.Count == list2.Count)
        {
          array2[n] = list4[m].Position.SubtractSafe(cPosition2.Position);
          continue;
        }

        CPosition? nearest = array[m];
        CGRule? rule = (nearest != null && n < nearest.GRules.Count) ? nearest.GRules[n] : null;
        array2[n] = (rule != null && rule.Y.IsValid()) ? rule.Y : Vector2d.Zero;
      }

      cPosition2.SetGRules(list, primarySize, array2);
    }

    return this;
  }

  /// <summary>
  /// Walks neighbouring pairs from the end of the list, so RemoveAt never shifts unvisited entries.
  /// A merged transition becomes m for the next pair, so a chain of close transitions collapses
  /// into one.
  /// </summary>
  private static void RelaxGradingTransitions(GradingContext processingState, List<GradingTransition> stitchData)
  {
    // The gap limit grows with WorkingTolerance as a constant times (1 + WorkingTolerance).
    double num = IntConstants.DoubleConstant(17) + processingState.WorkingTolerance * IntConstants.DoubleConstant(17);

    for (int num2 = stitchData.Count - 1; num2 >= 1; num2--)
    {
      GradingTransition t = stitchData[num2 - 1];
      GradingTransition m = stitchData[num2];

      // Transitions shorter than the minimum length along the boundary are never merged, whether
      // they are t or m.
      if (processingState.Boundary.GetLengthAt(t.End) - processingState.Boundary.GetLengthAt(t.Start) < IntConstants.DoubleConstant(6))
      {
        continue;
      }

      if (processingState.Boundary.GetLengthAt(m.End) - processingState.Boundary.GetLengthAt(m.Start) < IntConstants.DoubleConstant(6))
      {
        continue;
      }

      if (processingState.Boundary.GetLengthAt(m.Start) - processingState.Boundary.GetLengthAt(t.End) > num)
      {
        continue;
      }

      // For example, t spanning 10–20 and m spanning 22–40 merge into 10–40 when the gap of 2 is
      // within the limit and both spans pass the length check.
      stitchData[num2 - 1] = new GradingTransition(t.Start, m.End, true);
      stitchData.RemoveAt(num2);
    }
  }
}
