/*
 * Models an endless straight guide line in the plane. It is stored as a point it passes through
 * and a type that fixes the direction at 0 (Horizontal), 90 (Vertical) or a free Angle in degrees.
 * Direction and Normal are worked out from Degree on every read: distance, projection and move
 * work through the normal, while segments and intersection work through the direction. The
 * parameterized constructor routes through SetType, so lines built by the factories, Offset and
 * Clone hold Angle 0 or 90 for the axis types. MathD and Arithmetic supply the trig wrappers and
 * the 1e-9 tolerance.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public class CGuideLine : CObject
{
    private CGuideLineType type;
    private Vector2d position;
    /// <summary>
    /// Degrees from the X axis; SetType stores 0 or 90 here for the axis types, but setting Angle
    /// directly skips the wrap and leaves Type unchanged.
    /// </summary>
    private double angle;

    /// <summary>ガイド線の種類を取得または設定します。</summary>
    [Category("Attribute")]
    [Display(Name = "Type", Order = 11)]
    public CGuideLineType Type { get => type; set => type = value; }

    /// <summary>ガイド線が通る位置を取得または設定します。</summary>
    [Category("Attribute")]
    [Display(Name = "Position", Order = 12)]
    public Vector2d Position { get => position; set => position = value; }

    /// <summary>種類が「Oblique」の場合のX軸からの角度を取得または設定します。</summary>
    [Category("Attribute")]
    [Display(Name = "Angle", Order = 13)]
    public double Angle { get => angle; set => angle = value; }

    /// <summary>ガイド線が水平かどうかを取得します。</summary>
    [Browsable(false)]
    public bool IsHorizontal => Type == CGuideLineType.Horizontal;

    /// <summary>ガイド線が垂直かどうかを取得します。</summary>
    [Browsable(false)]
    public bool IsVertical => Type == CGuideLineType.Vertical;

    /// <summary>ガイド線の方向(0～360)を取得します。</summary>
    [Browsable(false)]
    public double Degree => Type == CGuideLineType.Horizontal ? 0 : Type == CGuideLineType.Vertical ? 90 : Angle;

    /// <summary>ガイド線の方向ベクトルを取得します。</summary>
    [Browsable(false)]
    public Vector2d Direction
    {
        get
        {
            // Degrees become radians and then (cos, sin), a unit vector; for Vertical the X part
            // may be a tiny rounding residue rather than exactly 0.
            var radian = MathD.ToRadians(Degree);

            return new(MathD.Cos(radian), MathD.Sin(radian));
        }
    }

    /// <summary>ガイド線の法線ベクトルを取得します。</summary>
    [Browsable(false)]
    public Vector2d Normal
    {
        get
        {
            var n = Direction;

            // Turning the direction 90 degrees counterclockwise gives a unit normal: Horizontal
            // (1,0) yields (0,1), so a Horizontal line at y=2 puts point (5,7) at signed distance
            // 5, with nearest point (5,2); Vertical yields about (-1,0), so its distances grow
            // toward -X.
            return new(-n.Y, n.X);
        }
    }

    /// <summary>水平垂直オフセットの方向ベクトルを取得します。</summary>
    [Browsable(false)]
    public Vector2d OffsetDirection => Type switch
    {
        CGuideLineType.Horizontal => new(0, 1),
        CGuideLineType.Vertical => new(1, 0),
        _ => Normal.Normalize(),
    };


    /// <summary>パラメーターが初期化された<see cref="CGuideLine"/>クラスのインスタンスを生成します。</summary>
    public CGuideLine() { }

    /// <summary>種類を指定して、<see cref="CGuideLine"/>クラスのインスタンスを生成します。</summary>
    /// <param name="type">ガイド線の種類。</param>
    /// <param name="position">ガイド線が通る位置。</param>
    /// <param name="angle">種類が「Oblique」の場合のX軸からの角度。</param>
    public CGuideLine(CGuideLineType type, Vector2d position, double angle = 0)
    {
        Position = position;
        // SetType runs last, so an angle passed with Horizontal or Vertical is thrown away and
        // replaced by 0 or 90.
        SetType(type, angle);
    }


    /// <summary>角度を指定して方向を設定します。</summary>
    public void SetType(CGuideLineType type, double angle = 0)
    {
        Type = type;
        // Type must be assigned first because Degree reads it; for the Angle type the value is
        // wrapped instead, e.g. -30 becomes 330.
        Angle = type is CGuideLineType.Angle ? Normalize(angle) : Degree;
    }

    /// <summary>Y座標を指定して<see cref="CGuideLineType.Horizontal"/>タイプのインスタンスを生成します。</summary>
    /// <param name="y">Y座標。</param>
    /// <returns>生成されたインスタンス。</returns>
    public static CGuideLine CreateHorizontal(double y) => new(CGuideLineType.Horizontal, new(0, y));

    /// <summary>X座標を指定して<see cref="CGuideLineType.Vertical"/>タイプのインスタンスを生成します。</summary>
    /// <param name="x">X座標。</param>
    /// <returns>生成されたインスタンス。</returns>
    public static CGuideLine CreateVertical(double x) => new(CGuideLineType.Vertical, new(x, 0));

    /// <summary>２点を指定してインスタンスを生成します。</summary>
    /// <param name="start">開始点。</param>
    /// <param name="end">終了点。</param>
    /// <returns>
    /// 生成されたインスタンス。
    /// 同じ点の場合は<see langword="null"/>。
    /// </returns>
    public static CGuideLine? CreateTwoPoint(Vector2d start, Vector2d end)
    {
        var vector = end - start;

        // Points closer together than Epsilon give no direction, so null is returned instead of a
        // line.
        if (vector.ToLength() < Arithmetic.Epsilon) return null;

        // Atan2 yields -180 to 180, which is wrapped to 0 to 360; e.g. start (0,0) and end (0,-5)
        // give -90, then 270, which matches neither test below and becomes an Angle line, as a
        // leftward pair at 180 does.
        var degree = Normalize(MathD.ToDegrees(MathD.Atan2(vector.Y, vector.X)));      // Degree

        if (degree.Abs() < Arithmetic.Epsilon) return new(CGuideLineType.Horizontal, start);

        // Only directions within Epsilon of 0 or 90 snap to the axis types, and they are anchored
        // at start.
        if ((degree - 90).Abs() < Arithmetic.Epsilon) return new(CGuideLineType.Vertical, start);

        return new(CGuideLineType.Angle, start, degree);
    }

    /// <summary>度数を正規化します。</summary>
    /// <param name="degree">度数。</param>
    /// <returns>正規化した度数。</returns>
    public static double Normalize(double degree)
    {
        // C# % keeps the sign of the dividend: -450 % 360 is -90, which the next line lifts to
        // 270; 725 gives 5.
        degree %= 360;

        return degree < 0 ? degree + 360 : degree;
    }


    /// <summary>点と、ガイド線の有効な向きにより定義された符号付き距離を取得します。</summary>
    /// <param name="point">点。</param>
    /// <returns>符号付きの距離。</returns>
    public double GetSignedDistance(Vector2d point) => MathD.Dot(point - Position, Normal);

    /// <summary>点とガイド線の距離を取得します。</summary>
    /// <param name="point">点。</param>
    /// <returns>点との距離。</returns>
    public double GetDistance(Vector2d point) => MathD.Abs(GetSignedDistance(point));

    /// <summary>ガイド線上の最も近い点を取得します。</summary>
    /// <param name="point">点。</param>
    /// <returns>点に最も近いガイド線上の座標。</returns>
    public Vector2d GetNearest(Vector2d point) => point - Normal * GetSignedDistance(point);

    /// <summary>ガイド線が点を通るように移動します。</summary>
    /// <param name="point">点。</param>
    public void MoveTo(Vector2d point) => Position += Normal * GetSignedDistance(point);

    /// <summary>オフセットしたガイド線を生成します。</summary>
    /// <param name="distance">オフセット距離。</param>
    /// <returns>新しいインスタンス。</returns>
    public CGuideLine Offset(double distance)
        => new(Type, Position + OffsetDirection * distance, Angle);

    /// <summary>２点セグメントを取得します。</summary>
    /// <param name="halfLength">半分の長さ。</param>
    /// <returns>２点セグメント。</returns>
    public (Vector2d Start, Vector2d End) GetSegment(double halfLength)
    {
        var direction = Direction;
        // The segment is centred on Position and is 2 × halfLength long, because Direction has
        // unit length.
        return (Position - direction * halfLength, Position + direction * halfLength);
    }

    /// <summary>２点セグメントを取得します。</summary>
    /// <param name="bounds">描画境界。</param>
    /// <returns>２点セグメント。</returns>
    public (Vector2d Start, Vector2d End) GetSegment(BoundsD bounds)
    {
        // Empty bounds have no centre to project, so a segment of length 2 around Position is
        // returned.
        if (bounds.IsEmpty) return GetSegment(1);

        var center = bounds.Center();
        var start = GetNearest(center);
        var direction = Direction;
        // The segment is centred on the projection of the bounds centre, and its half length is
        // the full diagonal plus 1, which reaches past every corner; e.g. 30×40 bounds give 51
        // each way.
        var halfLength = bounds.Size.ToLength() + 1;

        return (start - direction * halfLength, start + direction * halfLength);
    }

    /// <summary>２つのガイド線の交差点を取得します。</summary>
    /// <param name="other">比較対象。</param>
    /// <returns>交差点。平行および重複している場合は<see langword="null"/>。</returns>
    public Vector2d? GetIntersection(CGuideLine other)
    {
        var direction = Direction;
        var otherNormal = other.Normal;
        // The divider is the direction dotted with the other normal, and it is near zero when the
        // lines are parallel or coincide, in which case result stays null.
        var divider = direction.Dot(otherNormal);
        Vector2d? result = null;

        if (divider.Abs() >= Arithmetic.Epsilon)
        {
            // Solves (Position + direction·rate − other.Position)·otherNormal = 0 for rate; e.g.
            // Horizontal y=2 with Vertical x=3 gives a divider of about -1, rate 3 and point
            // (3,2).
            var rate = (other.Position - Position).Dot(otherNormal) / divider;
            result = Position + direction * rate;
        }

        return result;
    }


    /// <summary>現在のインスタンスのコピーを生成します。</summary>
    /// <returns>新しいインスタンス。</returns>
    public CGuideLine Clone() => new(Type, Position, Angle);


    /// <inheritdoc/>
    public override string ToString() => $"{Position}, {Type}, {Degree}";
}

/// <summary>
/// The arithmetic of the guide lines: angles in degrees and radians, products and the tolerance of
/// their comparisons.
/// </summary>
internal static class MathD
{
    public static double ToRadians(double degrees) => degrees.ToRadian();
    public static double ToDegrees(double radians) => radians.ToDegree();
    public static double Cos(double radians) => Math.Cos(radians);
    public static double Sin(double radians) => Math.Sin(radians);
    public static double Atan2(double y, double x) => Math.Atan2(y, x);
    public static double Dot(Vector2d a, Vector2d b) => Vector2d.Dot(a, b);
    public static double Abs(double value) => Math.Abs(value);
}

internal static class Arithmetic
{
    /// <summary>
    /// One absolute tolerance serves the zero-length test, the axis snapping and the parallel test,
    /// and it does not scale with the size of the coordinates.
    /// </summary>
    public const double Epsilon = 1e-9;

    public static double Abs(this double value) => Math.Abs(value);
}
