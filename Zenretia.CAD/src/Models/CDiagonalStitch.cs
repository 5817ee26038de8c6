/*
 * Builds a line symbol that draws short slanted stitch lines along the path through its handles.
 * Changing a setting through a property setter calls MarkAsUpdated, and Create then rebuilds
 * Entities from the handles. Create trims a guide copy of the path to a whole number of intervals
 * and puts one stitch at each division. It adds an extra stitch at the last handle when the path
 * was trimmed. Data stores the four settings as a DiagonalStitchOption JSON string.
 */
using System.Text.Json;
using Zenretia.Common;
using Zenretia.Dxf;
using Zenretia.Numerics;

namespace Zenretia.CAD.Models;

public class CDiagonalStitch : CLineSymbol
{
    /// <summary>
    /// interval
    /// </summary>
    private double Interval_;
    /// <summary>
    /// length
    /// </summary>
    private double Length_;
    /// <summary>
    /// stitch angle
    /// </summary>
    private double StitchAngle_;
    /// <summary>
    /// with middle point flag
    /// </summary>
    private bool WithMiddle_;

    /// <summary>
    /// interval
    /// </summary>
    public double Interval { get => Interval_; set { if (SetProperty(ref Interval_, value)) { this.MarkAsUpdated(); } } }
    /// <summary>
    /// length
    /// </summary>
    public double Length { get => Length_; set { if (SetProperty(ref Length_, value)) { this.MarkAsUpdated(); } } }
    /// <summary>
    /// stitch angle
    /// </summary>
    public double StitchAngle { get => StitchAngle_; set { if (SetProperty(ref StitchAngle_, value)) { this.MarkAsUpdated(); } } }
    /// <summary>
    /// with middle point flag
    /// </summary>
    public bool WithMiddle { get => WithMiddle_; set { if (SetProperty(ref WithMiddle_, value)) { this.MarkAsUpdated(); } } }

    /// <summary>
    /// The settings are serialized as a DiagonalStitchOption record, so the four values round-trip
    /// by name.
    /// </summary>
    public override string Data => JsonSerializer.Serialize(new DiagonalStitchOption(Interval, Length, StitchAngle, WithMiddle));

    #region 生成
    /// <summary>
    /// 斜縫
    /// </summary>
    /// <param name="points"></param>
    public CDiagonalStitch(IEnumerable<Vector2d> points, double interval, double length, double stitchAngle, bool withMiddle, bool bCreate = true) : base(CSymbolType.DiagonalStitch, points)
    {
        Interval_ = interval;
        StitchAngle_ = stitchAngle;
        WithMiddle_ = withMiddle;
        Length_ = length;

        // With bCreate false the fields are set without MarkAsUpdated, as Clone does before
        // copying the common properties.
        if (bCreate)
        {
            this.MarkAsUpdated();
        }
    }

    /// <summary>
    /// 斜縫 ※シンボルはシンボルシートに登録されている必要があります。
    /// 一般使用の生成コンストラクタ
    /// </summary>
    /// <param name="handles"></param>
    public CDiagonalStitch(IEnumerable<CHandle> handles, double interval, double length, double stitchAngle, bool withMiddle) : base(CSymbolType.DiagonalStitch, handles)
    {
        Interval_ = interval;
        StitchAngle_ = stitchAngle;
        WithMiddle_ = withMiddle;
        Length_ = length;

        this.MarkAsUpdated();
    }

    protected override void Create()
    {
        // IsCreating stops re-entry while Entities is being rebuilt, and a zero Interval or Length
        // leaves the old entities untouched.
        if (IsCreating 
            || Interval == default || Length == default)
        {
            return;
        }
        this.SetSymbolCreating(true);
        try
        {
            this.DeleteAll();
            Entities.Clear();
            // These early returns happen inside try, so the finally still clears the creating
            // flag, but OnCreated is skipped.
            if (Count < 2)
            {
                if (Count == 1)
                {
                    Location = this[0];
                }
                return;
            }

            var patternPath = CPath.Create(this.Select(handle => handle.ToPoint()));
            var guidePath = patternPath.Clone(false);
            // Lengths are converted to whole units by truncating casts, so a path shorter than one
            // unit gives zero.
            var pathUnits = (int)(patternPath.Length * IntConstants.DoubleConstant(60));
            var intervalUnits = (int)(Interval * IntConstants.DoubleConstant(60));
            if (intervalUnits == 0)
            {
                return;
            }

            // Integer division drops the partial last interval; for example 250 path units with 60
            // interval units gives 250/60=4, 4*60=240 units, then the value is converted back and
            // rounded to two decimals.
            var stitchLength = Math.Round(pathUnits / intervalUnits * intervalUnits / IntConstants.DoubleConstant(60), 2);
            var isTrimmed = false;
            // Both sides are rounded to two decimals, so the guide is only split when the
            // whole-interval length really differs from the path length.
            if (Math.Round(guidePath.Length, 2) != stitchLength)
            {
                var splitPoint = guidePath.GetPointAtLength(stitchLength, true);
                // Only the first piece of the split is kept; if it is not a CPath, the untrimmed
                // guide is used instead.
                guidePath = guidePath.SplitAt(splitPoint.Value, false).FirstOrDefault() as CPath ?? guidePath;
                isTrimmed = true;
            }

            // The division count is the truncated number of intervals that fit in the trimmed
            // guide.
            var points = guidePath.GetDivisions((int)(guidePath.Length / Interval)).ToList();
            if (WithMiddle)
            {
                // With WithMiddle the full, untrimmed path is drawn as well as the stitches.
                Entities.Add(patternPath);
            }

            void AddStitch(CPath path, Vector2d point)
            {
                path.GetNearestPointAndDirection(point, IntConstants.DoubleConstant(18), out var nearestPoint, out var direction);
                if (nearestPoint.HasValue && direction.HasValue)
                {
                    // Before rotation the stitch lies along the path direction, reaching Length
                    // scaled by a constant on each side of the point.
                    var start = point + direction.Value * Length * IntConstants.DoubleConstant(17);
                    var end   = point - direction.Value * Length * IntConstants.DoubleConstant(17);
                    var line = CPath.CreateLine(start, end);
                    // Rotating about the division point turns the tangent line by StitchAngle.
                    line.Rotate(point, StitchAngle);
                    Entities.Add(line);
                }
            }

            foreach (var point in points)
            {
                AddStitch(guidePath, point);
            }
            if (isTrimmed)
            {
                // The tail cut off by trimming gets no division point, so a stitch is added at the
                // last handle on the full path.
                AddStitch(patternPath, this[^1]);
            }
            Location = this[0];
        }
        finally
        {
            this.SetSymbolCreating(false);
        }
        this.OnCreated();
    }
    #endregion

    #region コピー
    public override CEntity Clone(bool isPicking = false)
    {
        // The clone gets its settings here and its handles and other state from
        // CopyCommonProperties.
        var cloned = new CDiagonalStitch([default(Vector2d)], Interval, Length, StitchAngle, WithMiddle, bCreate: false);
        // The parent flag is set only while the common properties are copied and is cleared even
        // if the copy throws.
        cloned.SetParent(true);
        try
        {
            this.CopyCommonProperties(cloned, isPicking);
        }
        finally
        {
            cloned.SetParent(false);
        }
        return cloned;
    }
    #endregion
}
