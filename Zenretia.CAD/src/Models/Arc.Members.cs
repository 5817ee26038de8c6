/*
 * Holds the arc's shape as center, radius, direction, and start and end angles in degrees. From
 * these it derives the sweep, the two end points and a grading handle. Each setter calls
 * InvalidateGeometry only when the value actually changes. That call marks the grading handle
 * stale, so its next read places it at half the arc length. Handle falls back to the grading
 * handle when none is assigned.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Zenretia.CAD.Models.Utils;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public partial class Arc
{
    #region Profile

    /// <summary>
    /// The center stays at positive infinity until assigned.
    /// </summary>
    Vector2d mCenter = Vector2d.PositiveInfinity;
    double mRadius = 1.0;

    bool mIsCCW = true;

    /// <summary>単位は度。</summary>
    double mStartAngle = 0;

    /// <summary>単位は度。</summary>
    double mEndAngle = 0;

    #endregion

    #region Attribute

    [CategoryAttribute("Attribute")]
    [Display(Name = "Center Point", Order = 11)]
    [Editable(false)]
    public Vector2d Center
    {
        get => mCenter;
        set
        {
            // Equal values skip invalidation, so assigning an unchanged value keeps the grading
            // handle where it is.
            if (mCenter != value)
            {
                mCenter = value;
                InvalidateGeometry();
            }
        }
    }

    [CategoryAttribute("Attribute")]
    [Display(Order = 12)]
    [Editable(false)]
    public double Radius
    {
        get => mRadius;
        set
        {
            if (mRadius != value)
            {
                mRadius = value;
                InvalidateGeometry();
            }
        }
    }

    [CategoryAttribute("Attribute")]
    [Display(Name = "Closed", Order = 13)]
    [Editable(false)]
    public override bool IsClosed => false;

    [CategoryAttribute("Attribute")]
    [Display(Name = "CCW", Order = 14)]
    [Editable(false)]
    public bool IsCCW
    {
        get => mIsCCW;
        set
        {
            if (mIsCCW != value)
            {
                mIsCCW = value;
                InvalidateGeometry();
            }
        }
    }

    [CategoryAttribute("Attribute")]
    [Display(Name = "Start Angle", Order = 15)]
    [Editable(false)]
    public double StartAngle
    {
        get => mStartAngle;
        set
        {
            if (mStartAngle != value)
            {
                mStartAngle = value;
                InvalidateGeometry();
            }
        }
    }

    [CategoryAttribute("Attribute")]
    [Display(Name = "End Angle", Order = 16)]
    [Editable(false)]
    public double EndAngle
    {
        get => mEndAngle;
        set
        {
            if (mEndAngle != value)
            {
                mEndAngle = value;
                InvalidateGeometry();
            }
        }
    }

    /// <summary>
    /// Derived on each read; the rest of the class treats it as positive counterclockwise and
    /// negative clockwise.
    /// </summary>
    [CategoryAttribute("Attribute")]
    [Display(Name = "Sweep Angle", Order = 17)]
    public double SweepAngle => StartAngle.SweepAngle(EndAngle, IsCCW);

    [CategoryAttribute("Attribute")]
    [Display(Name = "Start Point", Order = 18)]
    public Vector2d Start => Vector2d.FromAngleRad(Center, Radius, StartAngle.ToRadian());

    [CategoryAttribute("Attribute")]
    [Display(Name = "End Point", Order = 19)]
    public Vector2d End => Vector2d.FromAngleRad(Center, Radius, EndAngle.ToRadian());

    [CategoryAttribute("Attribute")]
    [Display(Name = "Middle Point", Order = 20)]
    public Vector2d Mid => Handle.Position;

    #endregion

    #region grading.

    /// <summary>
    /// 弧の長さの中点に置かれる。
    /// </summary>
    public CHandle GradingHandle
    {
        get
        {
            // Recomputed lazily: InvalidateGeometry clears the flag, and the next read moves the
            // handle to half the length from the start. The constructor always assigns a handle,
            // which the null-forgiving reads rely on.
            if (!mIsGradingHandleValid)
            {
                var position = GetPosition(Length / 2, true);
                mGradingHandle!.Position = position ?? Vector2d.PositiveInfinity;
                mIsGradingHandleValid = true;
            }

            return mGradingHandle!;
        }
        private set
        {
            // Assigning a handle marks it valid, so its given position is kept until the next
            // geometry change.
            mGradingHandle = value;
            mIsGradingHandleValid = true;
        }
    }

    public override IEnumerable<CPosition> Positions()
    {
        yield return Handle;
    }

    public override IEnumerable<CPosition> GradingPositions()
    {
        // A handle not marked for grading is left out.
        if (Handle.IsGrading)
        {
            yield return Handle;
        }
    }

    /// <summary>
    /// 見つからない場合は null。
    /// </summary>
    public override CPosition? GetGradingPosition(int id) => Handle.ID == id ? Handle : null;

    #endregion

    #region IGAL

    protected internal override void InvalidateGeometry()
    {
        base.InvalidateGeometry();
        // Resetting the flag here makes GradingHandle follow changes to center, radius, direction
        // or angles.
        mIsGradingHandleValid = false;
    }

    #endregion

    #region Handles and attributes

    CHandle? mHandle;

    /// <summary>
    /// The main handle of the arc; without one of its own it is the grading handle at the middle.
    /// </summary>
    [Browsable(false)]
    public new CHandle Handle
    {
        get => mHandle ?? GradingHandle;
        set => mHandle = value;
    }

    [Browsable(false)] public bool IsX0 { get; set; }
    [Browsable(false)] public bool IsY0 { get; set; }
    [Browsable(false)] public bool IsGY045 { get; set; }
    [Browsable(false)] public bool IsGY405 { get; set; }
    [Browsable(false)] public bool IsGY090 { get; set; }

    /// <summary>
    /// On a copy made for picking: the arc it was made from and that arc's grading rules.
    /// </summary>
    [Browsable(false)] public CEntity? OriginalEntity { get; set; }
    [Browsable(false)] public List<CGRule>? OriginalGRules { get; set; }

    /// <summary>
    /// Aliases of Start and End, computed on each read.
    /// </summary>
    [Browsable(false)] public Vector2d StartPosition => Start;
    [Browsable(false)] public Vector2d EndPosition => End;
    [Browsable(false)] public Vector2d StartPoint => Start;
    [Browsable(false)] public Vector2d EndPoint => End;

    /// <summary>
    /// True when <paramref name="v"/> lies on the arc, within <paramref name="tolerance"/> of its
    /// circle and inside its sweep.
    /// </summary>
    public bool IsInside(Vector2d v, double? tolerance)
        => v.IsNearest(Center, Radius, Start, Math.Abs(SweepAngle), IsCCW, tolerance ?? IndexConstants.DoubleConstant(9));

    /// <summary>
    /// Alias of IsInside with a required tolerance. The single-argument IsInside override reports
    /// false, so on-arc tests use this pair.
    /// </summary>
    public bool Contains(Vector2d v, double tolerance) => IsInside(v, tolerance);

    #endregion
}
