using Clipper2Lib;
using NetTopologySuite.Geometries;

namespace Zenretia.Nesting;

/// <summary>
/// 表示一个已加载的排列图形或容器边界。
/// 在构造时预计算边界多边形、轴对齐包围盒、面积和各类质心，避免排布时反复计算。
/// </summary>
public class NestShape
{
    public bool IsSheet { get; private init; }

    public bool IsConvex { get; private init; }

    /// <summary>
    /// 图形的精确边界路径（Path64，整数坐标）。
    /// </summary>
    public Path64 Boundary { get; private set; }

    public Path64 Outline => Boundary;

    /// <summary>轴对齐包围盒（Rect64），构造时预计算。</summary>
    public Rect64 Bounds { get; init; }

    public const double BorderlandLimit = 40000.0;

    /// <summary>
    /// 边界向外扩张 <see cref="BorderlandLimit"/> 后的路径。
    /// </summary>
    public Path64 Borderland { get; private set; }

    /// <summary>多边形内部代表点（InteriorPoint），保证位于多边形内部。</summary>
    public Point64 InteriorPoint { get; private init; }

    /// <summary>几何中心（Centroid）。</summary>
    public Point64 Centroid { get; private init; }

    /// <summary>有符号面积（Signed Area），正值为逆时针（CCW），负值为顺时针（CW），用于判断多边形方向。</summary>
    public double SignedArea { get; private init; }

    public double Area => Math.Abs(SignedArea);

    private NestShape() { }

    public NestShape(Path64 boundary, bool isSheet = false)
    {
        if (boundary is null) throw new ArgumentNullException(nameof(boundary));
        IsSheet = isSheet;
        IsConvex = boundary.IsConvex();
        SignedArea = Clipper.Area(boundary);
        Bounds = Clipper.GetBounds(boundary);
        Centroid = GetGeometricCentroid(boundary);
        InteriorPoint = GetPhysicalCentroid(boundary);
        Boundary = boundary;
        Borderland = GetOversizedInteriorPath(boundary, BorderlandLimit);
    }

    public NestShape Translate(Point64 pos64) => new()
    {
        IsSheet = IsSheet,
        IsConvex = IsConvex,
        Boundary = Boundary.Translate(pos64),
        Bounds = Bounds.Translate(pos64),
        Borderland = Borderland.Translate(pos64),
        InteriorPoint = InteriorPoint.Translate(pos64),
        Centroid = Centroid.Translate(pos64),
        SignedArea = SignedArea,
    };

    /// <summary>
    /// 重叠判定用的边界多边形，首次访问时计算并缓存。
    /// <para>
    /// 零件：原始边界向内收缩 1 个单位（<see cref="GetExternalPath"/>）。
    /// </para>
    /// <para>
    /// 容器：原始边界向外扩张 1 个单位（<see cref="GetInternalPath"/>）。
    /// </para>
    /// </summary>
    public Path64 BoundaryOverlap => boundaryOverlap ??= GetConcentricPaths();

    private Path64? boundaryOverlap;

    public Rect64 BoundsOverlap
    {
        get
        {
            if (boundsOverlap is null)
            {
                Rect64 r = BoundaryOverlap.GetRect64();

                boundsOverlap = r;
            }
            return boundsOverlap!.Value;
        }
    }
    private Rect64? boundsOverlap;

    private Path64 GetConcentricPaths()
    {
        if (!IsSheet)
        {
            return GetExternalPath(Boundary);
        }
        return GetInternalPath(Boundary);
    }
    private static Path64 GetExternalPath(Path64 normalized)
    {
        int sign = -1;
        Paths64 external = Clipper.InflatePaths([normalized], sign, JoinType.Bevel, EndType.Polygon);

        return external.MinBy(p => Math.Abs(Clipper.Area(p)));
    }

    /// <summary>
    /// 获取原始多边形向外扩张 1 个单位后面积最大的路径。
    /// </summary>
    private static Path64 GetInternalPath(Path64 normalized)
    {
        int sign = 1;
        Paths64 internals = Clipper.InflatePaths([normalized], sign, JoinType.Bevel, EndType.Polygon);
        Path64 furthest = internals.MaxBy(p => Math.Abs(Clipper.Area(p)));

        return furthest;
    }

    /// <summary>
    /// 重心 (Geometric Centroid)
    /// 几何中心就是多边形面积的中心， 通过 NTS 的 polygon.Centroid.Coordinate 计算出来。
    /// </summary>
    private static Point64 GetGeometricCentroid(Path64 path)
    {
        var polygon = path.ToPolygon();
        Coordinate coordinate = polygon.Centroid.Coordinate;

        return new Point64(coordinate.X, coordinate.Y);
    }

    /// <summary>
    /// 质心 (Physical Centroid)
    /// 几何中心位于多边形内部时取几何中心，否则取 NTS 的 InteriorPoint。
    /// </summary>
    private static Point64 GetPhysicalCentroid(Path64 path)
    {
        var polygon = path.ToPolygon();
        var centroid = polygon.Centroid;

        if (polygon.Contains(centroid))
        {
            return centroid.Coordinate.ToPoint64();
        }
        return polygon.InteriorPoint.Coordinate.ToPoint64();
    }

    /// <summary>
    /// 将路径简化后向外扩张 <paramref name="delta"/>，取面积最大的结果并再次简化。
    /// </summary>
    private static Path64 GetOversizedInteriorPath(Path64 originalPath, double delta)
    {
        if (delta <= 0)
            throw new ArgumentOutOfRangeException(nameof(delta));

        double arcTolerance = 500.0;

        // Clean up near-collinear vertices before inflating to reduce degenerate sliver edges.
        Path64 preparedPath = Clipper.SimplifyPath(originalPath, arcTolerance, true);
        Paths64 shrinkResult1 = Clipper.BooleanOp(ClipType.Union, [preparedPath], [], FillRule.NonZero);
        Paths64 shrinkResult2 = Clipper.InflatePaths(shrinkResult1, delta, JoinType.Miter, EndType.Polygon, 2.0, 500);
        var outerResult = shrinkResult2.MaxBy(p => Math.Abs(Clipper.Area(p)));
        Path64 inflatePath = Clipper.SimplifyPath(outerResult, arcTolerance, true);

        return inflatePath;
    }
}
