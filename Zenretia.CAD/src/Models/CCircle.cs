/*
 * Models a circle entity whose center is stored as the Position of a single grading handle and
 * whose radius is a plain field. Both setters skip unchanged values and otherwise invalidate
 * cached geometry. Lengths along the outline are measured from Start, the point at angle zero, by
 * increasing angle. The static GetLength and GetNearest helpers, built on center and radius, feed
 * the nearest-point, perpendicular, Divide and overlap queries. Editing operations move the center
 * or change the radius, Divide cuts the outline into arcs between cut points sorted by that
 * length, and ConvertPath flattens it into a closed polyline path.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.InteropServices;
using Zenretia.Common;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public class CCircle : CConic
{
    /// <summary>
    /// Radius backing field; every write in this class goes through the Radius setter, so each
    /// change invalidates geometry, and a new circle starts with zero radius.
    /// </summary>
    private double _radius;
    /// <summary>
    /// The circle's only handle: its Position is the center, its Rules list backs the Rules
    /// property, and it is what Positions, GradingPositions and GetGradingPosition hand out.
    /// </summary>
    private CHandle _grading_handle;

    #region プロパティ
    /// <summary>
    /// 座標
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Center Point", Order = 11)]
    [Editable(false)]
    public Vector2d Center
    {
        get
        {
            return _grading_handle.Position;
        }
        set
        {
            // Exact equality returns early so setting the same center does not invalidate
            // geometry; otherwise the new value is written onto the handle.
            if (_grading_handle.Position == value) return;

            _grading_handle.Position = value;
            UpdateCAMObjects();
        }
    }

    /// <summary>
    /// 半径
    /// </summary>
    [Category("Attribute")]
    [Display(Order = 12)]
    [Editable(false)]
    public double Radius
    {
        get
        {
            return _radius;
        }

        set
        {
            // Compared exactly, not with a tolerance, so even a tiny change in radius invalidates
            // geometry.
            if (_radius == value) return;

            _radius = value;
            UpdateCAMObjects();
        }
    }

    /// <summary>
    /// 閉じているか
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Closed", Order = 13)]
    [Editable(false)]
    public override bool IsClosed => true;

    /// <summary>
    /// 始点
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Start Point", Order = 14)]
    public Vector2d Start => new(Center.X + Radius, Center.Y);

    /// <summary>
    /// 中途点
    /// </summary>
    [Category("Attribute")]
    [Display(Name = "Middle Point", Order = 15)]
    public Vector2d Mid => new(Center.X - Radius, Center.Y);

    /// <summary>
    /// グレーディング点
    /// </summary>
    public CHandle GradingHandle
    {
        get
        {
            return _grading_handle;
        }
        private set
        {
            _grading_handle = value;
        }
    }
    #endregion

    /// <summary>
    /// A handle passed in is adopted as it is and takes this circle as owner, keeping its own
    /// IsBase flag; without one, a fresh handle with a new unique ID is created and marked as base,
    /// so it shows up in GradingPositions.
    /// </summary>
    public CCircle(CHandle? handle = null)
    {
        if (handle != null)
        {
            handle.Owner = this;
        }

        var gradingHandle = handle;
        if (gradingHandle == null)
        {
            gradingHandle = new CHandle(this, CHandle.Unique());
            gradingHandle.IsBase = true;
        }
        GradingHandle = gradingHandle;
    }

    /// <summary>
    /// 座標を取得します
    /// </summary>
    public override IEnumerable<CPosition> Positions()
    {
        return positions();
    }

    /// <summary>
    /// 座標を取得します
    /// </summary>
    private IEnumerable<CPosition> positions()
    {
        // The handle itself is yielded, so a caller that changes its Position changes Center
        // without passing through the Center setter.
        yield return _grading_handle;
    }

    /// <summary>
    /// グレーディング座標を取得します
    /// </summary>
    public override IEnumerable<CPosition> GradingPositions()
    {
        return gradingPositions();
    }

    /// <summary>
    /// グレーディング座標を取得します
    /// </summary>
    private IEnumerable<CPosition> gradingPositions()
    {
        // Only a base handle counts as a grading position; an adopted handle that is not base
        // yields nothing until InitializeGradingPositions marks it.
        if (_grading_handle.IsBase)
        {
            yield return _grading_handle;
        }
    }

    /// <summary>
    /// グレーディング座標を取得します
    /// </summary>
    public override CPosition? GetGradingPosition(int id)
    {
        // The circle has a single grading position, so any id other than the handle's ID gives
        // null.
        if (_grading_handle.ID == id)
        {
            return _grading_handle;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 近似内包線を取得します
    /// </summary>
    public IEnumerable<Vector2d> GetFlattenPoints(int n = 64)
    {
        return getFlattenPoints(n);
    }

    /// <summary>
    /// 近似内包線を取得します
    /// </summary>
    private IEnumerable<Vector2d> getFlattenPoints(int n)
    {
        // Step angle between samples: n points are spaced 2π/n apart starting at angle zero, so
        // Start is the first point and the last stops one step short of it. With center (0,0),
        // radius 2 and n = 4 the points are about (2,0), (0,2), (-2,0) and (0,-2); n of zero or
        // less yields no points because the loop never runs.
        double area = 2.0 * Math.PI / n;
        for (int i = 0; i < n; ++i)
        {
            double theta = area * i;
            yield return Center + Radius * new Vector2d(Math.Cos(theta), Math.Sin(theta));
        }
    }

    /// <summary>
    /// サイズを取得します
    /// </summary>
    public override BoundsD GetBounds()
    {
        return BoundsD.Circle(Center, Radius);
    }

    /// <summary>
    /// 長さを取得します
    /// </summary>
    protected override double GetLength()
    {
        return 2.0 * Math.PI * Radius;
    }

    /// <summary>
    /// 位置から長さを取得します
    /// </summary>
    public double GetLength(Vector2d position, out Vector2d? lengthPoint, out Vector2d? tangent, out Vector2d? normal, out double? curvature)
    {
        return CCircle.GetLength(position, Center, Radius, out lengthPoint, out tangent, out normal, out curvature);
    }

    /// <summary>
    /// 位置から長さを取得します
    /// </summary>
    public static double GetLength(Vector2d position, Vector2d center, double radius, out Vector2d? lengthPoint, out Vector2d? tangent, out Vector2d? normal, out double? curvature)
    {
        // Unit vector from center toward position; scaled by radius it gives lengthPoint, the foot
        // of the radial line on the circle, and curvature is the constant 1/radius.
        normal = (position - center).Normalized();
        lengthPoint = center + normal * radius;
        tangent = normal.Value.RVector(false);
        curvature = 1.0 / radius;
        // Atan2 may give a negative angle; adding 2π and taking the remainder maps it into [0,
        // 2π), and multiplying by radius turns it into arc length from Start. An angle of -π/2
        // becomes 3π/2, so with radius 2 the result is 3π, about 9.42.
        return ((position - center).Atan2() + 2.0 * Math.PI) % (2.0 * Math.PI) * radius;
    }

    /// <summary>
    /// サイズを取得します
    /// </summary>
    protected override double GetArea()
    {
        return Math.PI * Math.Pow(Radius, 2);
    }

    /// <summary>
    /// オブジェクトを複製します
    /// </summary>
    public override CCircle Clone(bool isPicking = false)
    {
        // The initializer assigns through the public setters, so Center and Radius each invalidate
        // the new circle's geometry as they are set.
        var entity = new CCircle
        {
            IsVisible = _isVisible,
            IsLocked = _isLocked,
            MaterialID = MaterialID,
            Tag = Tag,
            LineType = LineType,
            Center = Center,
            Radius = Radius,
            OverlapCount = OverlapCount,
            OverlapType = OverlapType,
            UScale = UScale,
            VScale = VScale,
            JointForward = JointForward,
            JointInverse = JointInverse
        };

        // A picking clone leaves Rules and Overlaps unset; only a full clone copies them.
        if (!isPicking)
        {
            entity.Rules = Rules;
            entity.Overlaps = Overlaps;
        }
        // The handle clone becomes the new circle's handle, so from here on the new circle's
        // Center is read from that clone.
        entity.GradingHandle = _grading_handle.Clone(entity, isPicking);

        return entity;
    }

    /// <summary>
    /// 複製と判定します
    /// </summary>
    public override bool IsDuplicate(CEntity entity, double tolerance = 0.0001)
    {
        // Two circles are duplicates when their centers match within tolerance by EpsilonEquals
        // and their radii differ by no more than tolerance; any other entity type is never a
        // duplicate.
        if (entity is not CCircle circle) return false;
        if (!Center.EpsilonEquals(circle.Center, tolerance)) return false;
        if (Math.Abs(Radius - circle.Radius) > tolerance) return false;
        return true;
    }

    /// <summary>
    /// 形状の変形を行います
    /// </summary>
    public override void Transform(Matrix3x2d m)
    {
        // Only the center is mapped through m; Radius keeps its value whatever scaling m carries.
        Center = Center.Transform(m);
    }

    /// <summary>
    /// 全体平行移動を行います
    /// </summary>
    public override void Translate(Vector2d v)
    {
        Center = Center + v;
    }

    /// <summary>
    /// 回転移動を行います
    /// </summary>
    public override void Rotate(Vector2d v, double r)
    {
        Center = v.Rotate(Center - v, r);
    }

    /// <summary>
    /// 鏡移動を行います
    /// </summary>
    public override void Mirror(Vector2d v0, Vector2d v1)
    {
        // Foot of the perpendicular from the center onto the line through v0 and v1. A center
        // already on the line within 1e-9 stays put; otherwise it is placed the same distance
        // beyond the foot on the far side. With the x-axis as the line and center (3,2), the foot
        // is (3,0), the direction is (0,-1) and the distance is 2, giving (3,-2).
        var center = Center.Project(v0, v1);
        if (!Center.EpsilonEquals(center, 1e-9))
        {
            double distance = Center.DistanceToLine(v0, v1);
            Center = center + (center - Center).Normalized() * distance;
        }
        _grading_handle.Mirror(v0, v1);
    }

    /// <summary>
    /// 尺度拡大縮小を行います
    /// </summary>
    public override void Scale(double scale)
    {
        // Scaling is about the origin: the center itself is multiplied, and the radius scales by
        // the same factor.
        Center = Center * scale;
        Radius = Radius * scale;
        UpdateCAMObjects();
    }

    /// <summary>
    /// 移動
    /// </summary>
    public override void SelectedGlobalTranslate(Vector2d v) => ControlPointTranslate(v);

    /// <summary>
    /// 移動
    /// </summary>
    public override void SelectedLocalTranslate(Vector2d v) => ControlPointTranslate(v);

    /// <summary>
    /// 移動
    /// </summary>
    public override void SelectedGradingTranslate(Vector2d v) => ControlPointTranslate(v);

    /// <summary>
    /// 任意の点の位置を取得
    /// </summary>
    public Vector2d? GetPosition(double length, out Vector2d? normal)
    {
        Vector2d? position = default;

        // Only a length strictly between 0 and Length is turned into an angle of length/Radius; 0,
        // Length and anything outside that range give Start. With radius 2, a length of π gives an
        // angle of π/2.
        if (length > 0.0 && length < Length)
        {
            position = Center + Vector2d.CreateCircle(Radius, length / Radius);
        }
        else
        {
            position = Start;
        }

        // normal is recomputed from the chosen point, so it points away from the center in both
        // branches.
        normal = (position.Value - Center).Normalized();
        return position;
    }

    /// <summary>
    /// ポイントに最も近い近接線上の点を取得する
    /// </summary>
    /// <param name="position">位置</param>
    /// <param name="maxDistance">検索する最大距離</param>
    /// <param name="nearestPoint">ポイントに最も近い線上の点</param>
    public override bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint)
    {
        // isCenter is true here, so an inner point that lies nearer the center than the outline
        // reports the center as its nearest point.
        return GetNearest(position, maxDistance, out nearestPoint, out _, out _, out _, out _, out _, true);
    }

    public bool GetNearest(ref Vector2d position)
    {
        // With double.MaxValue as the search limit, the call succeeds for any finite point.
        // position is overwritten with the snapped point on the outline, or with the center for an
        // inner point closer to it.
        if (GetNearest(position, v_max_distance, out Vector2d? nearestPoint, out _, out _, out _, out _, out _, true))
        {
            position = nearestPoint.Value;
            return true;
        }
        return false;
    }

    public bool GetNearest(Vector2d position, double? tolerance = null)
    {
        return GetNearest(position, out _, out _, tolerance);
    }

    public bool GetNearest(Vector2d position, out Vector2d? tangent, out Vector2d? normal, double? tolerance = null)
    {
        Vector2d? nearestPoint;
        // Without a tolerance, the default of 1.0 is used for the final distance test; startLength
        // only serves as the out argument below.
        double startLength = tolerance ?? v_nearest_tolerance;
        if (tolerance == null)
        {
            tolerance = startLength;
        }
        // The search limit passed on is always 1, whatever the tolerance, and isCenter is false,
        // so inner points are projected onto the outline. With center (0,0) and radius 5: (5.5,0)
        // is 0.5 from the circle and passes; (7,0) is 2 away and fails at the limit even with a
        // larger tolerance; (4,0) is found, but its distance of 1 is not below the default
        // tolerance of 1.
        double d = 1;
        bool result = GetNearest(position, d, out nearestPoint, out tangent, out normal, out _, out _, out startLength, false);
        if (result)
        {
            if (!(nearestPoint == null))
            {
                Vector2d v1 = nearestPoint.Value - position;
                double v1l = v1.Length;
                result = v1l < tolerance;
            }
        }
        return result;
    }

    /// <summary>
    /// ポイントに最も近い近接線上の点を取得する
    /// </summary>
    /// <param name="position">位置</param>
    /// <param name="nearestPoint">始点から距離以上離れていて、ポイントに最も近い線上の点</param>
    /// <param name="tangent">接ベクトル</param>
    /// <param name="normal">法線ベクトル</param>
    /// <param name="curvature">曲率</param>
    /// <param name="isStart">近接点に始点があるか</param>
    /// <param name="startLength">近接点の始点からの長さ</param>
    /// <param name="maxDistance">検索する最大距離</param>
    /// <param name="isCenter">中心線を使うか</param>
    public bool GetNearest(Vector2d position, double maxDistance, out Vector2d? nearestPoint, out Vector2d? tangent, out Vector2d? normal, out double? curvature, out bool isStart, out double startLength, bool isCenter = true)
        => GetNearest(position, Center, Radius, maxDistance, out nearestPoint, out tangent, out normal, out curvature, out isStart, out startLength, isCenter);

    /// <summary>
    /// ポイントに最も近い近接線上の点を取得する
    /// </summary>
    /// <param name="position">位置</param>
    /// <param name="center">中心</param>
    /// <param name="radius">半径</param>
    /// <param name="maxDistance">検索する最大距離</param>
    /// <param name="nearestPoint">始点から距離以上離れていて、ポイントに最も近い線上の点</param>
    /// <param name="tangent">接ベクトル</param>
    /// <param name="normal">法線ベクトル</param>
    /// <param name="curvature">曲率</param>
    /// <param name="isStart">近接点に始点があるか</param>
    /// <param name="startLength">近接点の始点からの長さ</param>
    /// <param name="isCenter">中心線を使うか</param>
    public static bool GetNearest(Vector2d position, Vector2d center, double radius, double maxDistance, out Vector2d? nearestPoint, out Vector2d? tangent, out Vector2d? normal, out double? curvature, out bool isStart, out double startLength, bool isCenter = true)
    {
        bool result;
        // isStart is set to true on every path and never changed.
        isStart = true;
        Vector2d v1 = position - center;
        double v1l = v1.Length;
        double s = Math.Abs(v1l - radius);
        // A point strictly inside always succeeds regardless of maxDistance, since GetLength
        // projects it onto the outline.
        if (v1l < radius)
        {
            result = true;
            startLength = GetLength(position, center, radius, out nearestPoint, out tangent, out normal, out curvature);
            // With isCenter, an inner point nearer the center than the outline snaps to the
            // center, with startLength 0 and the direction outputs set to null. With radius 5, a
            // point 2 from the center is 3 from the outline and snaps to the center; a point 3
            // from the center is 2 from the outline and stays on it.
            if (isCenter && nearestPoint != null)
            {
                Vector2d v = position - nearestPoint.Value;
                double vl = v.Length;
                if (v1l < vl)
                {
                    result = true;
                    startLength = 0;
                    tangent = null;
                    normal = null;
                    curvature = null;
                    nearestPoint = center;
                }
            }
        }
        else
        {
            // A point on or outside the circle succeeds only when its gap to the outline, the
            // absolute difference of distance and radius, is below maxDistance; otherwise every
            // output is null or zero and false is returned.
            if (s < maxDistance)
            {
                result = true;
                startLength = GetLength(position, center, radius, out nearestPoint, out tangent, out normal, out curvature);
            }
            else
            {
                result = false;
                nearestPoint = null;
                tangent = null;
                normal = null;
                curvature = null;
                startLength = 0.0;
            }
        }
        return result;
    }

    /// <summary>
    /// ポイントから垂直になる近接線上の点を取得する
    /// </summary>
    /// <param name="point">位置</param>
    /// <param name="tangent">接ベクトル</param>
    public Vector2d? GetPerpendicular(Vector2d point, out Vector2d? tangent)
        => GetPerpendicular(point, out tangent, out _, out _, out _);

    /// <summary>
    /// ポイントから垂直になる近接線上の点を取得する
    /// </summary>
    /// <param name="point">位置</param>
    /// <param name="tangent">接ベクトル</param>
    /// <param name="normal">法線ベクトル</param>
    /// <param name="curvature">曲率</param>
    /// <param name="startLength">近接した点の始点からの距離</param>
    public Vector2d? GetPerpendicular(Vector2d point, out Vector2d? tangent, out Vector2d? normal, out double? curvature, out double startLength)
    {
        // The unbounded search limit means a nearest point is found for any finite point; the test
        // below decides whether it counts as perpendicular.
        double tol = v_max_distance;
        Vector2d? nearestPoint;
        GetNearest(point, tol, out nearestPoint, out tangent, out normal, out curvature, out _, out startLength);
        if (nearestPoint != null)
        {
            if (normal != null)
            {
                // normal is the unit radial direction and point minus nearestPoint lies along the
                // same radius, so this dot product is the signed radial gap. The point is accepted
                // only within about 0.785 (π/4) of the outline; a snap to the center leaves normal
                // null and gives null.
                if (Math.Abs(normal.Value.Dot(point - nearestPoint.Value)) < (System.Math.PI * 0.25))
                {
                    return nearestPoint;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// ポイントから垂直になる近接線上の点を取得する
    /// </summary>
    /// <param name="point">位置</param>
    /// <param name="referencePoint">参照ポイント</param>
    public Vector2d? GetPerpendicular(Vector2d point, Vector2d referencePoint)
    {
        Vector2d? nearestPoint = null;
        double l = 0.0;
        // The minimum starts at double.MaxValue, so the candidate closest to referencePoint wins.
        // Candidates come from the tuple's GetIntersection of (point, Center) with this circle,
        // and having none gives null.
        double minDistance = v_max_distance;
        Vector2d tangent;
        foreach (var p in (point, Center).GetIntersection(Center, Radius))
        {
            tangent = p - referencePoint;
            l = tangent.Length;
            if (l < minDistance)
            {
                minDistance = l;
                nearestPoint = p;
            }
        }
        if (nearestPoint == null)
        {
            return null;
        }
        return nearestPoint;
    }

    /// <summary>
    /// 交点をすべて取得する
    /// </summary>
    public List<Vector2d> GetIntersection(CObject @object, out List<CObject> targets, out List<CObject> tools, bool isInside = true)
    {
        targets = new List<CObject>();
        tools = new List<CObject>();

        // With isInside, bounding boxes that do not meet, with v_nearest_tolerance passed as
        // tolerance, end the search early with an empty result.
        if (isInside)
        {
            var b = Bounds;
            if (b.IntersectsWith(@object.GetBounds(false), v_nearest_tolerance) == false)
            {
                return new List<Vector2d>();
            }
        }
        // targets and tools grow in step with intersections: entry i of each names this circle and
        // the edge, circle or arc that produced point i. Points within 1e-9 of one already found
        // are dropped, and objects of other types give an empty list.
        List<Vector2d> intersections = new List<Vector2d>();
        if (@object is CEdge edge)
        {
            foreach (var v in edge.GetIntersection(Center, Radius, isInside))
            {
                if (intersections.Exists(w => w.EpsilonEquals(v, 1e-9)) == false)
                {
                    intersections.Add(v);
                    targets.Add(this);
                    tools.Add(edge);
                }
            }
        }
        else if (@object is CSegment segment)
        {
            foreach (var edg in segment.Edges)
            {
                foreach (var v in edg.GetIntersection(Center, Radius, isInside))
                {
                    if (intersections.Exists(w => w.EpsilonEquals(v, 1e-9)) == false)
                    {
                        intersections.Add(v);
                        targets.Add(this);
                        tools.Add(edg);
                    }
                }
            }
        }
        else if (@object is CPath path)
        {
            foreach (var edg in path.Edges())
            {
                foreach (var v in edg.GetIntersection(Center, Radius, isInside))
                {
                    if (intersections.Exists(w => w.EpsilonEquals(v, 1e-9)) == false)
                    {
                        intersections.Add(v);
                        targets.Add(this);
                        tools.Add(edg);
                    }
                }
            }
        }
        else if (@object is CCircle circle)
        {
            foreach (var v in GetIntersection(circle, isInside))
            {
                if (intersections.Exists(w => w.EpsilonEquals(v, 1e-9)) == false)
                {
                    intersections.Add(v);
                    targets.Add(this);
                    tools.Add(circle);
                }
            }
        }
        else if (@object is Arc arc)
        {
            foreach (var v in GetIntersection(arc, isInside))
            {
                if (intersections.Exists(w => w.EpsilonEquals(v, 1e-9)) == false)
                {
                    intersections.Add(v);
                    targets.Add(this);
                    tools.Add(arc);
                }
            }
        }
        return intersections;
    }

    /// <summary>
    /// 交点をすべて取得する
    /// </summary>
    public IEnumerable<Vector2d> GetIntersection(Vector2d start, Vector2d end, bool isInside = true)
    {
        return getIntersection(start, end, isInside);
    }

    /// <summary>
    /// 交点をすべて取得する
    /// </summary>
    private IEnumerable<Vector2d> getIntersection(Vector2d start, Vector2d end, bool isInside)
    {
        // With isInside, points from the tuple's intersection are kept only if IsBetween start and
        // end; otherwise all are returned.
        foreach (var p in (start, end).GetIntersection(Center, Radius))
        {
            if (isInside)
            {
                if (p.IsBetween(start, end))
                {
                    yield return p;
                }
            }
            else
            {
                yield return p;
            }
        }
    }

    /// <summary>
    /// 交点をすべて取得する
    /// </summary>
    public IEnumerable<Vector2d> GetIntersection(Vector2d center, double radius, bool isInside = true)
    {
        // A circle with exactly the same center and radius yields nothing, rather than an infinite
        // set of shared points.
        if (Center == center && Radius == radius) yield break;

        foreach (var p in (Center, Radius).GetIntersection(center, radius))
        {
            yield return p;
        }
    }

    /// <summary>
    /// 交点をすべて取得する
    /// </summary>
    public IEnumerable<Vector2d> GetIntersection(CCircle circle, bool isInside = true)
    {
        return getIntersection(circle, isInside);
    }

    /// <summary>
    /// 交点をすべて取得する
    /// </summary>
    private IEnumerable<Vector2d> getIntersection(CCircle circle, bool isInside)
    {
        // The same object, or one with an exactly equal center and radius, yields no points.
        if (this == circle) yield break;
        if (Center == circle.Center && Radius == circle.Radius) yield break;

        foreach (var p in (Center, Radius).GetIntersection(circle.Center, circle.Radius))
        {
            yield return p;
        }
    }

    /// <summary>
    /// 交点をすべて取得する
    /// </summary>
    public IEnumerable<Vector2d> GetIntersection(Arc arc, bool isInside = true)
    {
        return getIntersection(arc, isInside);
    }

    /// <summary>
    /// 交点をすべて取得する
    /// </summary>
    private IEnumerable<Vector2d> getIntersection(Arc arc, bool isInside)
    {
        if (Center == arc.Center && Radius == arc.Radius) yield break;

        // Arc endpoints lying on this circle within 1e-9 are yielded first; the circle-circle step
        // below may yield them again, and GetIntersection(CObject) drops such repeats.
        if (arc.StartPoint.IsOnCircle(Center, Radius, 1e-9))
        {
            yield return arc.StartPoint;
        }
        if (arc.EndPoint.IsOnCircle(Center, Radius, 1e-9))
        {
            yield return arc.EndPoint;
        }
        foreach (var p in (Center, Radius).GetIntersection(arc.Center, arc.Radius))
        {
            if (isInside)
            {
                // With isInside, a point of the full circle-circle intersection is kept only if
                // arc.GetNearest(p) returns true for it.
                if (arc.GetNearest(p))
                {
                    yield return p;
                }
            }
            else
            {
                yield return p;
            }
        }
    }

    /// <summary>
    /// 中心を指定して生成する
    /// </summary>
    public static CCircle Create(Vector2d center)
    {
        // Produces a circle with a fresh base handle placed at center and zero radius.
        return new CCircle
        {
            Center = center,
            Radius = 0.0
        };
    }

    /// <summary>
    /// パスを生成する
    /// </summary>
    public override CPath ConvertPath(int? count = null)
    {
        // Flattening uses 24 points unless a count is given.
        int cnt = count ?? 24;
        List<Vector2d> coords = GetFlattenPoints(cnt).ToList();
        // GetFlattenPoints never repeats the first point, so a closing copy is added unless the
        // last point is already within 1.0 of the first. With 24 points that gap is 2·r·sin(7.5°):
        // about 2.61 for radius 10, so the copy is added, but only about 0.13 for radius 0.5, so
        // it is not.
        if (coords[0].EpsilonEquals(coords[coords.Count - 1], v_nearest_tolerance) == false) coords.Add(coords[0]);
        CPath path = new CPath(CSegment.Create(coords, true));

        path.IsVisible = _isVisible;
        path.IsLocked = _isLocked;
        path.MaterialID = MaterialID;
        path.Tag = Tag;
        path.LineType = LineType;
        // A closed path is trimmed at the start vertex of its first edge; if Trim returns null,
        // the untrimmed path is kept.
        if (path.IsClosed)
        {
            if (path.Segments.Count > 0)
            {
                CVertex? vertex = path.Segments[0].Edges[0].StartVertex;
                if (vertex != null)
                {
                    path = path.Trim([vertex.Position]) ?? path;
                }
            }
        }
        path.UpdateGeometry();

        return path;
    }

    /// <summary>
    /// 切断線で線分を切断したリストを取得する
    /// </summary>
    public List<CEntity> Divide(Vector2d position)
    {
        CCircle me = this;
        // Builds a one-element list in place: SetCount sizes it without adding items, and the span
        // writes the cut point straight into its storage.
        int divPointNum = 1;
        List<Vector2d> positions = new(divPointNum);
        CollectionsMarshal.SetCount(positions, divPointNum);

        Span<Vector2d> pts = CollectionsMarshal.AsSpan(positions);
        pts[0] = position;

        return me.Divide(positions);
    }

    /// <summary>
    /// 切断線で線分を切断したリストを取得する
    /// </summary>
    public List<CEntity> Divide(List<Vector2d> positions)
    {
        List<Vector2d> points = new();
        foreach (var v in positions)
        {
            // The first pass keeps only points that GetNearest accepts with its defaults, that is,
            // less than 1.0 from the outline, inside or out.
            if (GetNearest(v))
            {
                points.Add(v);
            }
        }
        if (points.Count == 0)
        {
            return new List<CEntity>();
        }
        List<Tuple<double, Vector2d>> t = new();
        foreach (var v in points)
        {
            // The second pass gets each point's arc length from Start. isCenter is true here, so
            // an inner point nearer the center than the outline reports length 0.
            if (GetNearest(v, v_nearest_tolerance, out _, out _, out _, out _, out _, out double l, true))
            {
                t.Add(Tuple.Create(l, v));
            }
        }
        // Sorting by length orders the cut points by increasing angle from Start.
        t.Sort((m, n) => m.Item1.CompareTo(n.Item1));
        if (t.Count == 0)
        {
            return new List<CEntity>();
        }
        List<Vector2d> pts = new();
        foreach (var v in t)
        {
            // Cut points within 1.0 of one already kept are dropped, keeping the first in sorted
            // order.
            if (!v.Item2.EpsilonEquals(pts, v_nearest_tolerance))
            {
                pts.Add(v.Item2);
            }
        }
        // The first point is appended again so the last piece wraps round to it; a single cut
        // gives [p, p].
        pts.Add(pts[0]);

        List<CEntity> diveded = new List<CEntity>();
        switch (pts.Count)
        {
            case > 1:
                {
                    int total = 0;
                    for (int n = 0; n < pts.Count - 1; ++n)
                    {
                        var left = pts[n];
                        var right = pts[n + 1];
                        // Start and end points are rebuilt by rotating Start by each cut point's
                        // angle, so they lie on the outline even when the cut point was up to 1.0
                        // off it.
                        double angle = Vector2d.Angle(Center, Start, left);
                        var startPoint = Center.Rotate(Start - Center, angle);
                        // When both ends are the same point, as with a single cut, the end angle
                        // is pulled back by 1e-6 so the two ends differ and the arc runs round to
                        // just short of its start.
                        if (left.EpsilonEquals(right, 1e-9))
                        {
                            angle -= 1e-6;
                        }
                        else
                        {
                            angle = Vector2d.Angle(Center, Start, right);
                        }
                        var endPoint = Center.Rotate(Start - Center, angle);
                        // Arcs that Arc.Create rejects are skipped, and each accepted arc is
                        // marked counterclockwise; two cuts at A and B give the arcs A→B and B→A.
                        Arc arc = Arc.Create(Center, startPoint, endPoint);
                        if (arc != null)
                        {
                            arc.IsCCW = true;
                            diveded.Add(arc);
                            ++total;
                        }
                    }
                    if (total > 0)
                    {
                        foreach (CEntity en in diveded)
                        {
                            // Pieces inherit only material, tag and line type; visibility, lock
                            // and grading data are not copied here.
                            en.MaterialID = MaterialID;
                            en.Tag = Tag;
                            en.LineType = LineType;
                        }
                        return diveded;
                    }
                    break;
                }
            default:
                break;
        }

        return diveded;
    }

    /// <summary>
    /// 平行移動します
    /// </summary>
    /// <param name="dist">面から離す距離を指定</param>
    public bool Parallel(double dist)
    {
        // A result of zero or below is refused.
        if (Radius + dist <= 0.0)
        {
            return false;
        }
        else
        {
            Radius = Radius + dist;
        }
        return true;
    }

    /// <summary>
    /// 平行移動します
    /// </summary>
    /// <param name="distance">面から離す距離を指定</param>
    /// <param name="isCCW">回転方向</param>
    public CCircle Parallel(double distance, bool isCCW)
    {
        // CCW grows the radius by distance and otherwise shrinks it, with no check on the result,
        // and the same circle is returned.
        if (isCCW)
        {
            Radius = Radius + distance;
        }
        else
        {
            Radius = Radius - distance;
        }
        return this;
    }

    /// <summary>
    /// オブジェクトが線上に重なっているか
    /// </summary>
    public override bool IsOverlapLine(CObject obj, double tolerance = 1e-2)
    {
        // Null, or the circle itself, never counts as overlapping.
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(obj, this))
        {
            return false;
        }
        // Every flattened point of obj must pass GetNearest with the given tolerance, which also
        // requires it to lie within 1 of the outline; an empty point set passes.
        IEnumerable<Vector2d> pts = obj.GetFlattenPoints();
        if (pts == null)
        {
            return false;
        }
        foreach (var p in pts)
        {
            if (this.GetNearest(p, tolerance) == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 点が内部に位置するか
    /// </summary>
    public override bool IsInside(Vector2d v)
    {
        var l = (Center - v).Length;
        // Points exactly on the outline count as inside.
        if (l <= Radius)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// オブジェクトの制御点を初期化します
    /// </summary>
    public override CEntity InitializeGradingPositions()
    {
        // Marking the handle as base makes GradingPositions return it.
        _grading_handle.IsBase = true;
        return this;
    }

    /// <summary>
    /// グレーディングを行います
    /// </summary>
    public override void UpdateGrading(int sizeID)
    {
        // Stops for a circle whose parent is a symbol; a sizeID with no rule also leaves the
        // circle unchanged.
        if (IsIndependent == false) return;
        if (_grading_handle.Rules.Count <= sizeID)
        {
            return;
        }
        // The rule's Y value is added to the current center, so each call shifts it again rather
        // than setting an absolute position.
        Center = Center + _grading_handle.Rules[sizeID].Y;
    }

    /// <summary>
    /// グレーディングルールを更新します
    /// </summary>
    public override void UpdateGRules(CPosition position, int sampleIndex = -1)
    {
    }

    /// <summary>
    /// Search limit that lets every finite point through GetNearest.
    /// </summary>
    private const double v_max_distance = double.MaxValue;
    /// <summary>
    /// Default snap distance, also the bounding-box slack in GetIntersection, the dedup distance in
    /// Divide and the closing-point test in ConvertPath.
    /// </summary>
    private const double v_nearest_tolerance = 1.0;

    /// <summary>
    /// A circle drawn as part of a symbol is graded with the symbol, not by itself.
    /// </summary>
    private bool IsIndependent => Parent is not CSymbol;

    /// <summary>
    /// Every change to center or radius through the setters funnels here to invalidate cached
    /// geometry.
    /// </summary>
    private void UpdateCAMObjects() => InvalidateGeometry();

    /// <summary>
    /// All three selected-translate overrides land here, so global, local and grading moves all
    /// shift the whole circle by v.
    /// </summary>
    private void ControlPointTranslate(Vector2d v) => Translate(v);

    [Browsable(false)] public int OverlapCount { get; set; }
    [Browsable(false)] public int OverlapType { get; set; }
    [Browsable(false)] public double UScale { get; set; } = 1.0;
    [Browsable(false)] public double VScale { get; set; } = 1.0;
    [Browsable(false)] public bool JointForward { get; set; }
    [Browsable(false)] public bool JointInverse { get; set; }
    [Browsable(false)] public object? Overlaps { get; set; }
    /// <summary>
    /// Rules lives on the grading handle, so replacing the handle replaces the rules seen here.
    /// </summary>
    [Browsable(false)] public List<CGRule> Rules { get => _grading_handle.Rules; set => _grading_handle.Rules = value; }

    /// <summary>
    /// Same as ConvertPath, with the same default of 24 points.
    /// </summary>
    public CPath ToPath(int? count = null) => ConvertPath(count);
}
