/*
 * Extension methods that link Clipper2 path types with small geometry helpers and with
 * NetTopologySuite. Centroids use the shoelace formula over the closed ring, with shortcuts for
 * zero, one or two points. Area, bounds, orientation, translation and reversal hand off to
 * Clipper's static helpers. Negative reverses each path's vertex order, which flips its winding,
 * while Flip and Reversed negate coordinates, which keeps the winding. The geometry class converts
 * between Point64, PointD, Vector2d and NetTopologySuite coordinates and builds a closed polygon
 * from a path.
 */
namespace Clipper2Lib;

using System;
using System.Runtime.CompilerServices;
using NetTopologySuite.Geometries;
using Zenretia.Numerics;

public static class ClipperExtensions
{
  /// <summary>
  /// Area-weighted polygon centroid. For the square (0,0),(2,0),(2,2),(0,2) the cross terms are 0,
  /// 4, 4 and 0, so the area is 8/2 = 4, cx = 24/(6*4) = 1 and cy = 1, giving (1,1).
  /// </summary>
  public static Point64 Centroid(this Path64 path)
  {
    if (path.Count == 0)
      return new Point64();
    if (path.Count == 1)
      return path[0];
    if (path.Count == 2)
    {
      var p1 = path[0];
      var p2 = path[1];
      // Two points enclose no area, so their midpoint is taken in double before building the
      // Point64.
      return new Point64((p1.X + p2.X) / 2.0, (p1.Y + p2.Y) / 2.0);
    }

    double area = 0;
    double cx = 0, cy = 0;

    for (int i = 0; i < path.Count; i++)
    {
      var p1 = path[i];
      // The modulo wraps the last vertex back to the first, so the edge that closes the ring is
      // counted.
      var p2 = path[(i + 1) % path.Count];

      double dx = (p1.X * p2.Y) - (p2.X * p1.Y);
      cx += (p1.X + p2.X) * dx;
      cy += (p1.Y + p2.Y) * dx;
      area += dx;
    }

    area /= 2;

    // Dividing by the signed area cancels the orientation sign, so clockwise and counterclockwise
    // rings give the same point.
    cx /= (6 * area);
    cy /= (6 * area);

    return new Point64(cx, cy);
  }

  /// <summary>
  /// Same shoelace computation as the Path64 overload, done entirely in doubles.
  /// </summary>
  public static PointD Centroid(this PathD path)
  {
    if (path.Count == 0)
      return new PointD();
    if (path.Count == 1)
      return path[0];
    if (path.Count == 2)
    {
      var p1 = path[0];
      var p2 = path[1];
      return new PointD((p1.x + p2.x) / 2, (p1.y + p2.y) / 2);
    }

    double area = 0;
    double cx = 0, cy = 0;
    for (int i = 0; i < path.Count; i++)
    {
      var p1 = path[i];
      var p2 = path[(i + 1) % path.Count];
      double dx = (p1.x * p2.y) - (p2.x * p1.y);
      cx += (p1.x + p2.x) * dx;
      cy += (p1.y + p2.y) * dx;
      area += dx;
    }

    area /= 2;

    cx /= (6 * area);
    cy /= (6 * area);

    return new PointD(cx, cy);
  }

  /// <summary>
  /// An empty rectangle, or one whose width or height is not positive, measures 0 instead of a
  /// negative product.
  /// </summary>
  public static long Area(this Rect64 rect)
  {
    if (rect.IsEmpty())
      return 0;

    long width = rect.Width;
    if (width <= 0)
      return 0;

    long height = rect.Height;
    if (height <= 0)
      return 0;

    return width * height;
  }

  /// <summary>
  /// Same as <see cref="Clipper.Area(Path64)"/>.
  /// </summary>
  /// <param name="path64">The path to measure.</param>
  public static double Area(this Path64 path64)
  {
    return Clipper.Area(path64);
  }

  /// <summary>
  /// Applies the 2x2 rotation matrix about the origin using a precomputed cosine and sine.
  /// </summary>
  private static PointD Rotate(this PointD a, double cos, double sin)
  {
    double x = a.x * cos - a.y * sin;
    double y = a.x * sin + a.y * cos;
    return new PointD(x, y);
  }

  /// <summary>
  /// Rotates each point about the origin by angle degrees into a new path, computing the sine and
  /// cosine only once. For example, 90 degrees maps (1,0) to (0,1).
  /// </summary>
  internal static PathD RotatePath(this PathD a, double angle)
  {
    PathD result = new(a.Count);
    double rd = double.DegreesToRadians(angle);
    double cos = Math.Cos(rd);
    double sin = Math.Sin(rd);
    int i = 0;
    while (i < a.Count)
    {
      result.Add(a[i].Rotate(cos, sin));
      i++;
    }

    return result;
  }

  /// <summary>
  /// Wraps a copy of the path in a new <see cref="Paths64"/>.
  /// </summary>
  /// <param name="path64">This path to generate the Paths64</param>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static Paths64 AsPaths(this Path64 path64)
  {
    return [new(path64)];
  }

  /// <summary>
  /// Same as <see cref="Clipper.IsPositive(Path64)"/>.
  /// </summary>
  /// <param name="path64">The path to test.</param>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static bool IsPositive(this Path64 path64)
  {
    return Clipper.IsPositive(path64);
  }

  /// <summary>
  /// Computes the negative of a set of paths.
  /// </summary>
  public static Paths64 Negative(this Paths64 paths)
  {
    var result = new Paths64(paths.Count);
    int i = 0;
    while (i < paths.Count)
    {
      result.Add(Clipper.ReversePath(paths[i]));
      i++;
    }

    return result;
  }

  /// <summary>
  /// The paths turned half a turn about the origin: the no-fit polygon of the reversed pair.
  /// </summary>
  public static Paths64 Reversed(this Paths64 paths)
  {
    var result = new Paths64(paths.Count);
    foreach (var path in paths)
      result.Add(path.Flip());
    return result;
  }

  public static Paths64 Translate(this Paths64 paths, long dx, long dy)
  {
    return Clipper.TranslatePaths(paths, dx, dy);
  }

  /// <summary>
  /// Negating both coordinates turns the path half a turn about the origin, which keeps its winding
  /// direction.
  /// </summary>
  public static Path64 Flip(this Path64 path)
  {
    Path64 result = new(path.Count);

    for (int i = 0; i < path.Count; i++)
    {
      Point64 p = path[i];
      result.Add(new Point64(-p.X, -p.Y));
    }
    return result;
  }

  /// <summary>
  /// Integer division truncates, so (0,0),(1,0),(0,1) gives (0,0) rather than (1/3,1/3).
  /// </summary>
  public static Point64 GetTriangleCentroid(Point64 a, Point64 b, Point64 c)
  {
    var x = (a.X + b.X + c.X) / 3;
    var y = (a.Y + b.Y + c.Y) / 3;
    return new Point64(x, y);
  }

  public static Rect64 GetRect64(this Path64 path64)
  {
    return Clipper.GetBounds(path64);
  }

  public static Path64 Translate(this Path64 path64, long dx, long dy)
  {
    return Clipper.TranslatePath(path64, dx, dy);
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static Path64 Translate(this Path64 path64, Point64 move64)
  {
    return Clipper.TranslatePath(path64, move64.X, move64.Y);
  }

  public static Path64 ReversePath(this Path64 path64)
  {
    return Clipper.ReversePath(path64);
  }
}

public static class ClipperNumericsExtensions
{
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static PointD ToPointD(this Vector2d vector)
  {
    return new(vector.X, vector.Y);
  }
}

public static class ClipperGeometryExtensions
{
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static PointD ToPointD(this Coordinate coord)
  {
    return new(coord.X, coord.Y);
  }

  /// <summary>
  /// The long coordinates are widened to double for NetTopologySuite.
  /// </summary>
  public static Coordinate ToCoordinate(this Point64 point64)
  {
    return new Coordinate(point64.X, point64.Y);
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public static Point64 ToPoint64(this Coordinate coord)
  {
    return new(coord.X, coord.Y);
  }

  /// <summary>
  /// The array has one extra slot because a NetTopologySuite ring must repeat its first coordinate
  /// at the end to be closed.
  /// </summary>
  public static Polygon ToPolygon(this Path64 path64)
  {
    var coor = new Coordinate[path64.Count + 1];
    for (int i = 0; i < path64.Count; i++)
    {
      coor[i] = path64[i].ToCoordinate();
    }
    coor[path64.Count] = coor[0];
    return Polygon.DefaultFactory.CreatePolygon(coor);
  }
}
