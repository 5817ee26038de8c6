namespace Clipper2Lib;

using System;
using System.Threading.Tasks;

public static class ClipperParallel
{
  private const int minParallelThreshold = 32; // Minimum set size to trigger parallelism

  private static readonly int maxParallelDepth = (int)Math.Log2(Environment.ProcessorCount) + 1;

  /// <summary>
  /// Performs a parallel Union of a large collection of paths.
  /// </summary>
  public static Paths64 Union(Paths64 paths, FillRule fillRule = FillRule.NonZero)
  {
    if (paths == null || paths.Count == 0)
      return new Paths64();

    // Start parallel recursion at the root level
    return ParallelReduce(paths, fillRule, depth: 0);
  }

  private static Paths64 ParallelReduce(Paths64 paths, FillRule fillRule, int depth)
  {
    // 1. Base Case: If small or deep enough, use standard serial Union
    if (paths.Count <= minParallelThreshold || depth >= maxParallelDepth)
      return Clipper.Union(paths, fillRule);

    // 2. Partition into two pre-sized halves
    int mid = paths.Count / 2;

    var paths1 = new Paths64(mid);
    for (int i = 0; i < mid; i++) paths1.Add(paths[i]);

    var paths2 = new Paths64(paths.Count - mid);
    for (int i = mid; i < paths.Count; i++) paths2.Add(paths[i]);

    Paths64 lResult = null;
    Paths64 rResult = null;

    // 3. Recursive Step: Unions are independent.
    Parallel.Invoke(
        () => lResult = ParallelReduce(paths1, fillRule, depth + 1),
        () => rResult = ParallelReduce(paths2, fillRule, depth + 1)
    );

    if (lResult == null || lResult.Count == 0) return rResult ?? new Paths64();
    if (rResult == null || rResult.Count == 0) return lResult;

    var combined = new Paths64(lResult.Count + rResult.Count);
    for (int i = 0; i < lResult.Count; i++) combined.Add(lResult[i]);
    for (int i = 0; i < rResult.Count; i++) combined.Add(rResult[i]);

    // 4. Serial Union of both halves
    return Clipper.Union(combined, fillRule);
  }

  /// <summary>
  /// Calculates the Minkowski Difference of two shapes.
  /// See also: <seealso cref="MinkowskiSum"/>.
  /// </summary>
  /// <param name="pattern">The static outer shape.</param>
  /// <param name="path">The mobile shape to be checked against pattern.</param>
  /// <param name="isClosed">Whether the path is closed, in which case the path is treated as a polygon, otherwise it is treated as a line.</param>
  public static Paths64 MinkowskiDiff(Path64 pattern, Path64 path, bool isClosed = true)
  {
    if (pattern == null || pattern.Count == 0)
      return new Paths64();
    if (path == null || path.Count == 0)
      return new Paths64();

    return Union(Minkowski(pattern, path, false, isClosed), FillRule.NonZero);
  }

  /// <summary>
  /// Calculates the Minkowski Sum of two shapes.
  /// See also: <seealso cref="MinkowskiDiff"/>.
  /// </summary>
  /// <param name="pattern">The outer bounding shape (usually a bin wall).</param>
  /// <param name="path">The inner polygon attempting to sit inside the pattern.</param>
  /// <param name="isClosed">Whether the path is closed, in which case the path is treated as a polygon, otherwise it is treated as a line.</param>
  public static Paths64 MinkowskiSum(Path64 pattern, Path64 path, bool isClosed = true)
  {
    if (pattern == null || pattern.Count == 0)
      return new Paths64();
    if (path == null || path.Count == 0)
      return new Paths64();

    return Union(Minkowski(pattern, path, true, isClosed), FillRule.NonZero);
  }

  /// <summary>Computes the quads swept between pattern and path for a Minkowski Sum/Difference.</summary>
  private static Paths64 Minkowski(Path64 pattern, Path64 path, bool isSum, bool isClosed)
  {
    // If not closed, the first point of path starts no segment
    int delta = isClosed ? 0 : 1;
    int patternCount = pattern.Count;
    int pathCount = path.Count;
    var translated = new Paths64(pathCount);

    foreach (Point64 pathPt in path)
    {
      var row = new Path64(patternCount);
      if (isSum)
      {
        foreach (Point64 basePt in pattern)
          row.Add(pathPt + basePt);
      }
      else
      {
        foreach (Point64 basePt in pattern)
          row.Add(pathPt - basePt);
      }
      translated.Add(row);
    }

    var result = new Paths64((pathCount - delta) * patternCount);
    int prev = isClosed ? pathCount - 1 : 0;
    int prevJ = patternCount - 1;
    for (int i = delta; i < pathCount; i++)
    {
      for (int j = 0; j < patternCount; j++)
      {
        var quad = new Path64(4)
        {
          translated[prev][prevJ],
          translated[i][prevJ],
          translated[i][j],
          translated[prev][j]
        };

        if (!Clipper.IsPositive(quad))
        {
          //hollow shape
          result.Add(Clipper.ReversePath(quad));
        }
        else
        {
          result.Add(quad);
        }
        prevJ = j;
      }
      prev = i;
    }
    return result;
  }
}
