/*
 * Converts a Skia path into a list of CPath objects, one per contour, each holding a single
 * CSegment of straight-line vertices. ToCPathes can first rebuild the path through
 * ToStraightenPath, which samples every quadratic, conic and cubic into line segments with a count
 * set by the tolerance. Otherwise it walks the original path and samples each curve at a fixed 37
 * steps. Both routes share the Bezier and conic point evaluators. In both, a contour is flushed
 * into a CPath when the next move begins or the walk ends.
 */
using Zenretia.Numerics;
using SkiaSharp;

namespace Zenretia.CAD.Models.Utils;

public static class SkiaPathExtensions
{
    /// <summary>
    /// Rebuilds the path verb by verb, copying moves, lines and closes and replacing each curve
    /// with LineTo calls; the result is a new path that the caller must dispose.
    /// </summary>
    private static SKPath ToStraightenPath(SKPath path, float flattening)
    {
        using var builder = new SKPathBuilder();

        using var iter = path.CreateRawIterator();
        // Sized for a cubic, the verb with the most points; the raw iterator puts the segment's
        // start point in points[0], which is why a line reads its end from points[1].
        var points = new SKPoint[4];
        SKPathVerb verb;

        while ((verb = iter.Next(points)) != SKPathVerb.Done)
        {
            switch (verb)
            {
                case SKPathVerb.Move:
                    builder.MoveTo(points[0]);
                    break;
                case SKPathVerb.Line:
                    builder.LineTo(points[1]);
                    break;
                case SKPathVerb.Quad:
                    DivTcToQuad(builder, points[0], points[1], points[2], flattening);
                    break;
                case SKPathVerb.Conic:
                    DivTcToConic(builder, points[0], points[1], points[2], iter.ConicWeight(), flattening);
                    break;
                case SKPathVerb.Cubic:
                    DivTcToCubic(builder, points[0], points[1], points[2], points[3], flattening);
                    break;
                case SKPathVerb.Close:
                    builder.Close();
                    break;
            }
        }

        // Detach hands the built path out of the builder, so disposing the builder at scope end
        // does not release it.
        return builder.Detach();
    }

    private static void DivTcToQuad(SKPathBuilder builder, SKPoint a, SKPoint b, SKPoint c, float flattening)
    {
        // Sampling starts at i = 1 because the start point is already the builder's current point,
        // and the last step lands on t = 1, the curve's exact end.
        var divisions = GetDivisionsQuad(a, b, c, flattening);

        for (int i = 1; i <= divisions; i++)
        {
            float t = (float)i / divisions;
            var p = GetPointOnQuad(a, b, c, t);
            builder.LineTo(p);
        }
    }

    private static void DivTcToConic(SKPathBuilder builder, SKPoint a, SKPoint b, SKPoint c, float w, float flattening)
    {
        // The division count comes from the control points alone, so the conic weight does not
        // change how finely the curve is cut.
        var divisions = GetDivisionsQuad(a, b, c, flattening);

        for (int i = 1; i <= divisions; i++)
        {
            float t = (float)i / divisions;
            var p = GetPointOnConic(a, b, c, w, t);
            builder.LineTo(p);
        }
    }

    private static void DivTcToCubic(SKPathBuilder builder, SKPoint a, SKPoint b, SKPoint c, SKPoint d, float flattening)
    {
        var divisions = GetDivisionsCubic(a, b, c, d, flattening);

        for (int i = 1; i <= divisions; i++)
        {
            float t = (float)i / divisions;
            var p = GetPointOnCubic(a, b, c, d, t);
            builder.LineTo(p);
        }
    }

    private static int GetDivisionsQuad(SKPoint a, SKPoint b, SKPoint c, float flattening)
    {
        float length = Distance(a, b) + Distance(b, c);
        // The control polygon length bounds the curve length from above, so dividing it by
        // flattening gives segments of about that length or shorter; for a(0,0), b(10,0), c(10,10)
        // and flattening 0.25, length is 20 and divisions 80. Short curves still get at least 2
        // lines.
        return Math.Max(2, (int)(length / flattening));
    }

    private static int GetDivisionsCubic(SKPoint a, SKPoint b, SKPoint c, SKPoint d, float flattening)
    {
        float length = Distance(a, b) + Distance(b, c) + Distance(c, d);
        return Math.Max(2, (int)(length / flattening));
    }

    private static float Distance(SKPoint a, SKPoint b)
    {
        return (float)Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
    }

    private static SKPoint GetPointOnQuad(SKPoint a, SKPoint b, SKPoint c, float t)
    {
        // Quadratic Bernstein form: at t = 0.5, mt = 0.5, so the point is 0.25a + 0.5b + 0.25c.
        float mt = 1 - t;
        return new SKPoint(
            mt * mt * a.X + 2 * mt * t * b.X + t * t * c.X,
            mt * mt * a.Y + 2 * mt * t * b.Y + t * t * c.Y
        );
    }

    private static SKPoint GetPointOnCubic(SKPoint a, SKPoint b, SKPoint c, SKPoint d, float t)
    {
        float mt = 1 - t;
        return new SKPoint(
            mt * mt * mt * a.X + 3 * mt * mt * t * b.X + 3 * mt * t * t * c.X + t * t * t * d.X,
            mt * mt * mt * a.Y + 3 * mt * mt * t * b.Y + 3 * mt * t * t * c.Y + t * t * t * d.Y
        );
    }

    private static SKPoint GetPointOnConic(SKPoint a, SKPoint b, SKPoint c, float w, float t)
    {
        float mt = 1 - t;
        // Rational quadratic: the weight scales only the middle control point, and dividing by the
        // summed weights keeps the result on the curve; with w = 1 the denominator is (mt + t)^2 =
        // 1 and this equals GetPointOnQuad.
        float denominator = mt * mt + 2 * mt * t * w + t * t;
        return new SKPoint(
            (mt * mt * a.X + 2 * mt * t * w * b.X + t * t * c.X) / denominator,
            (mt * mt * a.Y + 2 * mt * t * w * b.Y + t * t * c.Y) / denominator
        );
    }

    /// <summary>
    /// Appends divisions points at t = 1/divisions up to 1, skipping t = 0 since the contour's
    /// current last vertex is the curve start.
    /// </summary>
    private static void QuadTo(List<CVertex> vertices, SKPoint[] points, int divisions)
    {
        for (int i = 1; i <= divisions; i++)
        {
            float t = (float)i / divisions;
            var p = GetPointOnQuad(points[0], points[1], points[2], t);
            vertices.Add(new CVertex(new Vector2d(p.X, p.Y)));
        }
    }

    private static void ConicTo(List<CVertex> vertices, SKPoint[] points, float w, int divisions)
    {
        for (int i = 1; i <= divisions; i++)
        {
            float t = (float)i / divisions;
            var p = GetPointOnConic(points[0], points[1], points[2], w, t);
            vertices.Add(new CVertex(new Vector2d(p.X, p.Y)));
        }
    }

    private static void CubicTo(List<CVertex> vertices, SKPoint[] points, int divisions)
    {
        for (int i = 1; i <= divisions; i++)
        {
            float t = (float)i / divisions;
            var p = GetPointOnCubic(points[0], points[1], points[2], points[3], t);
            vertices.Add(new CVertex(new Vector2d(p.X, p.Y)));
        }
    }

    /// <summary>
    /// Returns one CPath per contour; the bool passed to each CPath is true when a Close verb was
    /// seen in that contour, not a computed winding direction.
    /// </summary>
    public static List<CPath> ToCPathes(this SKPath skPath, bool flatten = true, float tolerance = 0.25f)
    {
        List<CVertex> vertices = new();
        bool clockwise = false;
        var pathes = new List<CPath>();

        // When flatten is false the caller's own path is walked, so it must not be disposed here.
        var path = flatten ? ToStraightenPath(skPath, tolerance) : skPath;

        // 顶点寻迹器
        using var iter = path.CreateRawIterator();
        // 顶点下标
        var points = new SKPoint[4];
        // 寻迹操作
        SKPathVerb verb;

        while ((verb = iter.Next(points)) != SKPathVerb.Done)
        {
            switch (verb)
            {
                case SKPathVerb.Move:
                    // A new move ends the previous contour; the check skips the very first move,
                    // when nothing has been collected yet.
                    if (vertices.Count > 0)
                    {
                        // 创建一个新的 CPath，保存顶点和顺时针属性
                        var currentPath = new CPath([new CSegment(vertices)], clockwise);

                        // 如果 CPath 创建成功，加入 pathes
                        if (currentPath != null)
                        {
                            pathes.Add(currentPath);
                        }

                        // 重置当前顶点集合和方向
                        vertices = new();
                        clockwise = false;
                    }

                    // 开始一个新的顶点集合
                    vertices.Add(new CVertex(new Vector2d(points[0].X, points[0].Y)));
                    break;

                case SKPathVerb.Line:
                    vertices.Add(new CVertex(new Vector2d(points[1].X, points[1].Y)));
                    break;

                case SKPathVerb.Quad:
                    // With flatten on, ToStraightenPath has already replaced curves with lines, so
                    // only the end point is taken here.
                    if (flatten)
                    {
                        vertices.Add(new CVertex(new Vector2d(points[2].X, points[2].Y)));
                    }
                    else
                    {
                        // Without flattening every quadratic gets a fixed 37 line steps regardless
                        // of its size; conics and cubics below do the same.
                        QuadTo(vertices, points, 37);
                    }
                    break;

                case SKPathVerb.Conic:
                    if (flatten)
                    {
                        vertices.Add(new CVertex(new Vector2d(points[2].X, points[2].Y)));
                    }
                    else
                    {
                        ConicTo(vertices, points, iter.ConicWeight(), 37);
                    }
                    break;

                case SKPathVerb.Cubic:
                    if (flatten)
                    {
                        vertices.Add(new CVertex(new Vector2d(points[3].X, points[3].Y)));
                    }
                    else
                    {
                        CubicTo(vertices, points, 37);
                    }
                    break;

                // Close adds no vertex, so the contour's first point is not repeated at its end
                // and closure is kept only in the flag.
                case SKPathVerb.Close:
                    // 闭合路径，将 clockwise 设置为 true
                    clockwise = true;
                    break;
            }
        }

        // 如果在路径遍历结束后，顶点集合仍然有顶点，则手动创建最后一个 CPath
        if (vertices.Count > 0)
        {
            // The last contour is never followed by a move, so it is flushed here after the walk.
            var finalPath = new CPath([new CSegment(vertices)], clockwise);
            if (finalPath != null)
            {
                pathes.Add(finalPath);
            }
        }

        // Only the path made by ToStraightenPath is owned here; skPath itself is left to the
        // caller.
        if (flatten) path.Dispose();

        return pathes;
    }
}
