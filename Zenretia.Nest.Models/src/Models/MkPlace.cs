using Clipper2Lib;
using ReactiveUI;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Zenretia.CAD.Models;
using Zenretia.Geometrics;
using Zenretia.Nesting;
using Zenretia.Numerics;
namespace Zenretia.Nest.Models;

public class MkPlace : MkObject
{

    #region Constructor

    public MkPlace(long uid, MkPart part)
    {
        _id = uid;
        _part = part;
        this.Angle = part.Angle;
    }

    public MkPlace(long uid, MkPart part, double angle, Point64 offset64) : this(uid, part)
    {
        this.Angle = angle;
        this.Offset64 = offset64;
    }

    public MkPlace(MkPart part) : this(NewID(), part)
    {
    }

    public MkPlace(MkPart part, double angle, Point64 offset64) : this(NewID(), part, angle, offset64)
    {
    }

    public MkPlace(double angle, Vector2d offset, bool isLocked, int reginonIndex, int partIdex, int placeIndex, MkPart part)
    {
        _id = NewID();
        _part = part;
        this.Angle = angle;
        this.Offset64 = new Point64(new PointD(offset.X, offset.Y));
        this.IsLocked = isLocked;
        this.RegionIndex = reginonIndex;
        this.PartIndex = partIdex;
        this.PlaceIndex = placeIndex;
    }

    #endregion

    #region Basic

    private static long NewID() => Tools.NewID();

    private NestPlaceType _placeType;
    [System.ComponentModel.Browsable(false)]
    public NestPlaceType PlaceType { get => _placeType; set => _placeType = value; }

    private readonly long _id;
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Category("Part")]
    [Display(Order = 2)]
    public long ID => _id;

    private int _regionIndex;
    public int RegionIndex
    {
        get => _regionIndex;
        set => _regionIndex = value;
    }

    private int _partIndex;
    public int PartIndex
    {
        get => _partIndex;
        set => _partIndex = value;
    }

    private int _placeIndex;
    public int PlaceIndex
    {
        get => _placeIndex;
        set => _placeIndex = value;
    }

    private long _lastModified = 0;

    /// <summary>
    /// 最後に変化した日時（ティック）
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.Category("Debug")]
    public long LastModified { get => _lastModified; private set => _lastModified = value; }

    public void TouchLastModified()
    {
        this.LastModified = Environment.TickCount64;
    }

    /// <summary>
    /// ジオメトリ（Geometry）用キャッシュを無効化する
    /// </summary>
    public void InvalidateGeometry()
    {
        this._matrixPieceToPlace = null;
        this._shape64 = null;
        this._bounds = null;
    }
    #endregion

    #region Piece/Size

    [System.ComponentModel.Category("Part")]
    [System.ComponentModel.DisplayName("Piece")]
    [Display(Order = 3)]
    public string PieceName => this.Part.Name;

    [System.ComponentModel.Category("Part")]
    [System.ComponentModel.DisplayName("Size")]
    [Display(Order = 4)]
    public MkSize Size => this.Part.Size;

    public MkPieceShape Shape => this.Part.Shape;

    public CPiece ZenretiaPiece => this.Part.ZenretiaPiece;

    public bool Flip => this.Part.Flip;
    public double Buffer => this.Part.Buffer;

    #endregion

    #region Geometry

    private double _angle = 0;

    [System.ComponentModel.Category("Geometry")]
    [Display(Order = 2)]
    public double Angle
    {
        get => _angle;
        set
        {
            value = Unit.Rounding(value);
            if (_angle != value)
            {
                _angle = value;
                this.InvalidateGeometry();
                this.InvalidateOutOfMarker();
                this.InvalidateOverlap();
            }
        }
    }

    public bool IsWrongAngle()
    {
        return !this.Part.Angles.Any(this.IsSameAngle);
    }

    [System.ComponentModel.Category("Geometry")]
    [System.ComponentModel.DisplayName("Position")]
    [Display(Order = 1)]
    public Vector2d Offset => new Vector2d(this.Offset64.X, this.Offset64.Y);

    private Point64 _offset64 = new Point64(0, 0);

    [System.ComponentModel.Browsable(false)]
    public Point64 Offset64
    {
        get => _offset64;
        set
        {
            if (_offset64 != value)
            {
                _offset64 = value;
                this.InvalidateGeometry();
                this.InvalidateOutOfMarker();
                this.InvalidateOverlap();
            }
        }
    }
    #endregion

    #region State

    [System.ComponentModel.Browsable(false)]
    public bool IsSelected { get; set; } = false;

    private bool _isLocked;

    [System.ComponentModel.Category("State")]
    public bool IsLocked { get => _isLocked; set => _isLocked = value; }

    public bool CanMove()
    {
        return this.IsLocked == false;
    }

    #endregion

    #region Part

    private readonly MkPart _part;
    [System.ComponentModel.Browsable(false)]
    public MkPart Part => _part;

    #endregion

    #region Marker

    private MkMarker _marker;
    [System.ComponentModel.Browsable(false)]
    public MkMarker Marker
    {
        get => _marker;
        set
        {
            if (!object.ReferenceEquals(_marker, value))
            {
                if (_marker != null)
                {
                    this.Part.PartCount--;
                    if (this.IsNormal)
                        this.Part.NormalPartCount--;
                    else
                        this.Part.OddPartCount--;
                }
                _marker = value;
                if (_marker != null)
                {
                    this.Part.PartCount++;
                    if (this.IsNormal)
                        this.Part.NormalPartCount++;
                    else
                        this.Part.OddPartCount++;
                }
                else
                {
                    this.IsSelected = false;
                }

                this.InvalidateOutOfMarker();
            }
        }
    }

    public bool IsNormal => this.Part.IsNormal;

    #endregion

    #region Area

    [System.ComponentModel.Category("Geometry")]
    [Display(Order = 3)]
    public double Area => this.Part.Area;

    private BoundsD? _bounds = null;

    [System.ComponentModel.Category("Geometry")]
    [System.ComponentModel.Browsable(false)]
    public BoundsD Bounds
    {
        get
        {
            if (_bounds == null)
            {
                var bounds = this.ComputeBounds();
                _bounds = bounds;
                return bounds;
            }
            else
                return _bounds.Value;
        }
    }

    private BoundsD ComputeBounds()
    {
        var b = ExtRect64.GetRect64(this.Shape64);
        return new BoundsD(b.left, b.top, b.right, b.bottom);
    }
    #endregion

    #region Geometry for NestPiece

    private NestShape _shape64 = null;
    [System.ComponentModel.Browsable(false)]
    public NestShape Shape64
    {
        get
        {
            var shape = _shape64;
            if (shape == null)
                shape = this._shape64 = this.BuildShape();
            return shape;
        }
    }

    private NestShape BuildShape()
    {
        var key = GetShapeKey();
        var shape = this.Part.ShapeSource.Cache.BuildShape64(key);
        return shape.Mov(this.Offset64);
    }
    #endregion

    #region NestShapeKey/PlaceKey

    public ShapeKey GetShapeKey()
    {
        return new ShapeKey(this.Shape.ID,
            this.Flip,
            this.Buffer,
            this.Angle);
    }
    public PlaceKey GetPlaceKey()
    {
        return new PlaceKey(GetShapeKey(), this.Offset64);
    }
    [System.ComponentModel.Browsable(false)]
    public long ShapeID => this.Shape.ID;
	#endregion

	#region OutOfMarker

    private bool? _isOutOfMarker = null;

    public bool IsOutOfMarker
    {
        get
        {
            var b = _isOutOfMarker;
            if (b == null)
                b = this._isOutOfMarker = this.ComputeOutOfMarker();
            return b.Value;
        }
    }

    private bool ComputeOutOfMarker()
    {
        if (this.Marker == null)
            return true;

        var msb = ExtRect64.GetRect64(this.Marker.Shape64);
        msb.right = Convert.ToInt64(this.Marker.Length);
        var prb = this.Shape64.Bounds64;

        if (msb.left > prb.left)
            return true;

        if (msb.right < prb.right)
            return true;

        if (msb.top > prb.top)
            return true;

        if (msb.bottom < prb.bottom)
            return true;

        return false;
    }

    public void InvalidateOutOfMarker()
    {
        this._isOutOfMarker = null;
    }
    #endregion


    #region IsOverlapped

    private bool? _isOverlapped = null;

    [System.ComponentModel.Category("State")]
    public bool IsOverlapped
    {
        get
        {
            var b = _isOverlapped;
            if (b == null)
                b = this._isOverlapped = false;
            return b.Value;
        }
    }

    public void InvalidateOverlap()
    {
        this._isOverlapped = null;
    }
    #endregion


    #region Label

    public string GetLabelText(MkLabelOptions options)
    {
        var b = new StringBuilder();
        b.AppendLine(this.Part.CreateLabelString(options));
        if (options.ShowPlaceNo)
        {
            b.AppendFormat("{0}/{1}", this.PlaceIndex + 1, this.Part.Quantity);

        }

        return b.ToString();
    }
    #endregion

    #region Matrix

    private Zenretia.Numerics.Matrix3x2d? _matrixPieceToPlace = null;

    [System.ComponentModel.Browsable(false)]
    public Zenretia.Numerics.Matrix3x2d MatrixPieceToPlace
    {
        get
        {
            var mat = _matrixPieceToPlace;
            if (mat == null)
                mat = _matrixPieceToPlace = this.Part.GetMatrixPieceToPlace(this.Flip, this.Buffer, this.Angle);
            return mat.Value;
        }
    }

    [System.ComponentModel.Browsable(false)]
    public Zenretia.Numerics.Matrix3x2d GetMatrixPieceToPlace() =>
          Matrix3x2d.Identity * Matrix3x2d.RotateDeg(this.Angle)
        * Matrix3x2d.Translate(this.Offset.X, this.Offset.Y);
    #endregion

    #region Hit

    /// <summary>
    /// 指定の座標が範囲内にあるか確認する
    /// </summary>
    public bool HitTest(Vector2d hit)
    {
        if (this.Marker is null)
            return false;

        return Clipper.PointInPolygon(new Point64(Convert.ToInt64(hit.X), Convert.ToInt64(hit.Y)), this.Shape64.Path64)
            is PointInPolygonResult.IsOn or PointInPolygonResult.IsInside;
    }
    /// <summary>
    /// 指定の矩形と接するか確認する
    /// </summary>
    public bool HitTestBounds(BoundsD bounds)
    {
        if (this.Marker is null)
            return false;

        return bounds.HasIntersect(this.Bounds);
    }

    #endregion

    #region ZenretiaPlaceGroup
    public MkPlaceGroup Group { get; set; }
	#endregion

	private bool IsSameAngle(double a) => Swarms.Commons.SwarmSolution.AngleDistance(a, this.Angle) <= (.495 / 1000000.0);
}
