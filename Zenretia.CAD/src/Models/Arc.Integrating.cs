/*
 * Turns the arc into point runs and measures. It gives flattened or evenly divided points from
 * start to end, bounds, length and sector area. It also gives the arc length from an end to where
 * a point projects radially onto the circle.
 */
using Zenretia.CAD.Models.Utils;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class Arc
{
    public IEnumerable<Vector2d> GetFlattenPoints(int n = 16)
    {
        // Integer division adds n steps per full 90° of sweep on top of a base n. A 200° sweep
        // with n 16 gives 2*16+16 = 48 steps, and the loop then yields 49 points with both ends
        // included.
        var pointCount = (int)Math.Abs(SweepAngle) / 90 * n + n;
        var step = SweepAngle / pointCount;

        for (var j = 0; j < pointCount + 1; j++)
        {
            var angle = StartAngle + step * j;

            yield return Vector2d.FromAngleRad(Center, Radius, angle.ToRadian());
        }
    }

    public IEnumerable<Vector2d> GetDividePoints(int n = 8)
    {
        var step = SweepAngle / n;
        for (var j = 0; j < n + 1; j++)
        {
            var angle = StartAngle + step * j;

            yield return Vector2d.FromAngleRad(Center, Radius, angle.ToRadian());
        }
    }

    public override BoundsD GetBounds() => BoundsD.FromArc(Center, Start, End, IsCCW, true);

    public BoundsD Oval() => new BoundsD(
        Center - new Vector2d(Radius, Radius),
        Center + new Vector2d(Radius, Radius));

    protected override double GetLength() => Radius * Math.Abs(SweepAngle).ToRadian();

    /// <returns>始点（isStart が false なら終点）からの弧の長さ。</returns>
    public double GetLength(Vector2d position,
        out Vector2d? lengthPoint, out Vector2d? tangent, out Vector2d? normal, out double? curvature, bool isStart = true)
    {
        normal = (position - Center).Normalized();

        lengthPoint = Center + normal * Radius;

        var angle = (position - Center).Angle().ToDegree();

        tangent = normal.GetValueOrDefault().Tangent(false);
        curvature = 1 / Radius;

        // The angle runs from StartAngle to the point, or from the point to EndAngle, in the arc's
        // direction; only its magnitude becomes length.
        var arcLength = isStart
            ? StartAngle.SweepAngle(angle, IsCCW)
            : angle.SweepAngle(EndAngle, IsCCW);

        return Radius * Math.Abs(arcLength).ToRadian();
    }

    /// <summary>
    /// Radius/2 times arc length is the sector area, R²θ/2.
    /// </summary>
    protected override double GetArea() => Radius / 2 * Length;

    #region Modification

    public void Reverse() => (IsCCW, StartAngle, EndAngle) = (!IsCCW, EndAngle, StartAngle);

    #endregion
}
