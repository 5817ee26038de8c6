/*
 * Builds, copies, compares and moves the arc, and finds points at a given arc length. Transforms
 * rewrite the center, radius or angles through the property setters and then call
 * InvalidateGeometry, which also marks the grading handle for recomputation. GetPosition walks
 * from either end by rotating that end's radius vector through length/Radius radians. The grading
 * handle uses it to sit at half the length.
 */
using Zenretia.CAD.Models.Utils;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class Arc : CConic
{
    // 使わない場合は null。
    CHandle? mGradingHandle;

    /// <summary>
    /// Starts valid, so a handle set by the constructor keeps its position until the geometry first
    /// changes.
    /// </summary>
    bool mIsGradingHandleValid = true;

    public Arc(CHandle? handle = null)
    {
        // A given handle serves as both Handle and grading handle. Otherwise a new grading handle
        // at infinity is created, and Handle falls back to it.
        if (handle != null)
        {
            Handle = handle;
        }

        var g = handle;
        if (g == null)
        {
            g = new CHandle(this, Vector2d.PositiveInfinity);
            g.IsGrading = true;
        }

        GradingHandle = g;
    }

    public override Arc Clone(bool isPicking = false)
    {
        var c = new Arc()
        {
            IsVisible = this.IsVisible,
            IsLocked = this.IsLocked,

            Layer = this.Layer,
            LineType = this.LineType,
            LineWeight = this.LineWeight,
            Color = this.Color,

            Center = this.Center,
            Radius = this.Radius,
            IsCCW = this.IsCCW,

            StartAngle = this.StartAngle,
            EndAngle = this.EndAngle,

            IsX0 = this.IsX0,
            IsY0 = this.IsY0,
            IsGY045 = this.IsGY045,
            IsGY405 = this.IsGY405,
            IsGY090 = this.IsGY090,
        };

        // The link to the source arc and its rules is carried over only for a picking copy.
        if (isPicking)
        {// ピッキング対象として複製。
            c.OriginalEntity = this.OriginalEntity;
            c.OriginalGRules = this.OriginalGRules;
        }

        // The handle is cloned for the copy, and the copy keeps the separate grading handle made
        // by its constructor.
        c.Handle = this.Handle.Clone(c, isPicking);

        return c;
    }

    public override bool IsDuplicate(CEntity entity, double tolerance = 0.0001)
    {
        if (entity is not Arc arc)
            return false;

        if (!Center.AreEqual(arc.Center, tolerance))
            return false;

        if (Math.Abs(Radius - arc.Radius) > tolerance)
            return false;

        // The ends must match pairwise, either way round, so the same arc traced the other way
        // still counts as a duplicate.
        if (!Start.AreEqual(arc.Start, tolerance))
        {
            if (!Start.AreEqual(arc.End, tolerance) || !End.AreEqual(arc.Start, tolerance))
                return false;
        }
        else if (!End.AreEqual(arc.End, tolerance))
            return false;

        // Matching ends still allow a 90° arc and its 270° complement; comparing sweep magnitudes
        // separates them.
        if (Math.Abs(Math.Abs(SweepAngle) - Math.Abs(arc.SweepAngle)) > tolerance)
            return false;

        return true;
    }

    public override void Transform(Matrix3x2d m)
    {
        // Radius and direction are left as they are; only the center and the two end angles follow
        // the matrix.
        var start = Vector2d.Transform(Start, m);
        var end = Vector2d.Transform(End, m);

        Center = Vector2d.Transform(Center, m);
        StartAngle = (start - Center).Angle().ToDegree();
        EndAngle = (end - Center).Angle().ToDegree();

        InvalidateGeometry();
    }

    public override void Translate(Vector2d v)
    {
        Center = Center + v;
        InvalidateGeometry();
    }

    public override void Rotate(Vector2d v, double r)
    {
        Center = Vector2d.Rotate(v, Center - v, r);

        // r is in radians and is converted for the degree angles.
        StartAngle = StartAngle + r.ToDegree();
        EndAngle = EndAngle + r.ToDegree();

        InvalidateGeometry();
    }

    /// <param name="v0">GPickCommand.RESULT_1</param>
    /// <param name="v1">GPickCommand.RESULT_2</param>
    public override void Mirror(Vector2d v0, Vector2d v1)
    {
        var start = Start;
        // Each point is reflected by going from its foot on the line the same distance again. With
        // the x-axis as the line, (0,2) projects to (0,0) and lands at (0,-2). Points on the line
        // stay.
        var projectedStart = Start.Project(v0, v1);
        if (!Start.AreEqual(projectedStart, 0.0001))
        {
            var distance = Start.DistanceToLine(v0, v1);
            start = projectedStart + (projectedStart - Start).Normalized() * distance;
        }

        var end = End;
        var projectedEnd = End.Project(v0, v1);
        if (!End.AreEqual(projectedEnd, 0.0001))
        {
            var distance = End.DistanceToLine(v0, v1);
            end = projectedEnd + (projectedEnd - End).Normalized() * distance;
        }

        var projectedCenter = Center.Project(v0, v1);
        if (!Center.AreEqual(projectedCenter, 0.0001))
        {
            var distance = Center.DistanceToLine(v0, v1);
            Center = projectedCenter + (projectedCenter - Center).Normalized() * distance;
        }

        StartAngle = (start - Center).Angle().ToDegree();
        EndAngle = (end - Center).Angle().ToDegree();
        // Reflection reverses orientation, so the direction flips.
        IsCCW = !IsCCW;

        Handle.Mirror(v0, v1);

        InvalidateGeometry();
    }

    public override void Scale(double scale)
    {
        // Scales about the origin; angles are unchanged.
        Center = Center * scale;
        Radius = Radius * scale;

        InvalidateGeometry();
    }

    public override void SelectedGlobalTranslate(Vector2d v) => Translate(v);
    public override void SelectedLocalTranslate(Vector2d v) => Translate(v);
    public override void SelectedGradingTranslate(Vector2d v) => Translate(v);

    /// <param name="isStart">始点側かどうか</param>
    public Vector2d? GetPosition(double length, bool isStart = true) => GetPosition(length, out _, isStart);

    public Vector2d? GetPosition(double length, out Vector2d? normal, bool isStart = true)
    {
        Vector2d position;

        // Lengths are clamped: zero or less gives the chosen end, and Length or more gives the
        // opposite end.
        if (length <= 0)
        {
            position = isStart ? Start : End;
        }
        else if (length >= Length)
        {
            position = isStart ? End : Start;
        }
        else if (isStart)
        {
            // Rotation is by length/Radius radians. With center (0,0), Radius 2, start angle 0,
            // length π and a counterclockwise arc, (2,0) turns by π/2 to (0,2).
            position = IsCCW
                ? Vector2d.Rotate(Center, Start - Center, length / Radius)
                : Vector2d.Rotate(Center, Start - Center, -length / Radius);
        }
        else
        {
            position = IsCCW
                ? Vector2d.Rotate(Center, End - Center, -length / Radius)
                : Vector2d.Rotate(Center, End - Center, length / Radius);
        }

        // The normal is the outward unit radial at the result.
        normal = (position - Center).Normalized();

        return position;
    }
}
