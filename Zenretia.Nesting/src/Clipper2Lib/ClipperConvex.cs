using System.Runtime.CompilerServices;

namespace Clipper2Lib;

public static class ClipperConvex
{
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool IsConvex(this Path64 path)
  {
    if (path == null) return false;

    int cnt = path.Count;
    if (cnt < 3) return false;

    int k = 0;
    for (int i = 0; i < cnt; i++)
    {
      int j = (i + 1) % cnt;
      int k2 = (i + 2) % cnt;
      Point64 p1 = path[i], p2 = path[j], p3 = path[k2];
      long cp2 = (p2.X - p1.X) * (p3.Y - p2.Y) - (p2.Y - p1.Y) * (p3.X - p2.X);
      if (cp2 == 0) continue;

      int dy2 = cp2 > 0 ? 1 : -1;
      if (k == 0) k = dy2;
      else if (k != dy2) return false;
    }
    return true;
  }

  public static Path64 GetMinkowskiDiff(Path64 polyA, Path64 polyB)
  {
    int cntA = polyA.Count;
    int cntB = polyB.Count;
    if (cntA == 0 || cntB == 0) return new Path64();

    int idxA = GetLowestPolyPtIndex(polyA);
    int idxB = GetTopMostPoint(polyB);
    var result = new Path64(cntA + cntB);

    long dx = polyA[idxA].X - polyB[idxB].X;
    long dy = polyA[idxA].Y - polyB[idxB].Y;
    result.Add(new Point64(dx, dy));

    int i = 0, j = 0;
    while (i < cntA || j < cntB)
    {
      int nextA = (idxA + 1) % cntA;
      int nextB = (idxB + 1) % cntB;

      Point64 ptA = polyA[idxA];
      Point64 ptA2 = polyA[nextA];
      long edgeAx = ptA2.X - ptA.X;
      long edgeAy = ptA2.Y - ptA.Y;

      Point64 ptB = polyB[idxB];
      Point64 ptB2 = polyB[nextB];
      long edgeBx = ptB.X - ptB2.X;
      long edgeBy = ptB.Y - ptB2.Y;

      long crossProduct;
      if (i < cntA)
      {
        if (j >= cntB)
          crossProduct = 1;
        else
          crossProduct = edgeAx * edgeBy - edgeAy * edgeBx;
      }
      else
      {
        crossProduct = -1;
      }

      if (crossProduct > 0)
      {
        dx += edgeAx;
        dy += edgeAy;
        idxA = nextA;
        i++;
      }
      else if (crossProduct < 0)
      {
        dx += edgeBx;
        dy += edgeBy;
        idxB = nextB;
        j++;
      }
      else
      {
        dx += edgeAx + edgeBx;
        dy += edgeAy + edgeBy;
        idxA = nextA;
        idxB = nextB;
        i++;
        j++;
      }

      result.Add(new Point64(dx, dy));
    }

    if (result.Count > 1 &&
        result[result.Count - 1].X == result[0].X &&
        result[result.Count - 1].Y == result[0].Y)
    {
      result.RemoveAt(result.Count - 1);
    }

    return result;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private static int GetTopMostPoint(Path64 a)
  {
    int result = 0;
    long minY = a[0].Y;
    long minX = a[0].X;
    for (int i = 1; i < a.Count; i++)
    {
      long y = a[i].Y;
      long x = a[i].X;
      if (y < minY || (y == minY && x < minX))
      {
        result = i;
        minY = y;
        minX = x;
      }
    }

    return result;
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private static int GetLowestPolyPtIndex(Path64 a)
  {
    int result = 0;
    long maxY = a[0].Y;
    long maxX = a[0].X;
    for (int i = 1; i < a.Count; i++)
    {
      long y = a[i].Y;
      long x = a[i].X;
      if (y > maxY || (y == maxY && x > maxX))
      {
        result = i;
        maxY = y;
        maxX = x;
      }
    }

    return result;
  }
}
