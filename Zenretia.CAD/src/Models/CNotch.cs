/*
 * Models a notch mark placed on a vertex of an outline path, and builds the points that draw it.
 * The shape settings (type, cut flag, direction, angle in degrees, depth and width) clear the
 * cached points whenever they change, and FlattenPoints rebuilds them on demand through
 * GetFlattenPoints. That method asks GetNotchNormal which way the mark points. GetNotchNormal
 * works this out from the path winding, neighbouring mirror edges, the layer type, the piece grain
 * line or the user angle, and may rewrite Direction and Angle along the way. SetUserAngle and
 * GetUserValue convert between Angle and a clamped slider value measured between the previous and
 * next edge directions.
 */
using Zenretia.Geometrics;
using Zenretia.Numerics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.InteropServices;

namespace Zenretia.CAD.Models;

public class CNotch : CVertex
{
	private CNotchType _type;
	private bool _isCut;
	private CNotchDirection _direction;
	private double _angle;
	/// <summary>
	/// Cached result of GetFlattenPoints, where null means stale; InvalidateGeometry resets it, so
	/// any setter below that calls InvalidateGeometry forces a rebuild on the next read.
	/// </summary>
	private Vector2d[]? _flattenPoints;
	private const double Tolerance = 1e-06;

	[Category("Notch")]
	[Display(Order = 0)]
	[Editable(false)]
	public CNotchType Type
	{
		get => _type;
		set
		{
			// Only a real change invalidates, so assigning the current value keeps the cached
			// points.
			if (_type != value)
			{
				_type = value;
				InvalidateGeometry();
			}
		}
	}

	[Category("Notch")]
	[Display(Order = 1)]
	[Editable(false)]
	public bool IsCut
	{
		get => _isCut;
		set
		{
			if (_isCut != value)
			{
				_isCut = value;
				InvalidateGeometry();
			}
		}
	}

	[Category("Notch")]
	[Display(Order = 2)]
	[Editable(false)]
	public CNotchDirection Direction
	{
		get => _direction;
		set
		{
			if (_direction != value)
			{
				_direction = value;
				InvalidateGeometry();
			}
		}
	}

	[Category("Notch")]
	[Display(Order = 3)]
	[Editable(false)]
	public double Angle
	{
		get => _angle;
		set
		{
			if (_angle != value)
			{
				_angle = value;
				InvalidateGeometry();
			}
		}
	}

	[Category("Notch")]
	[Display(Order = 4)]
	[Editable(false)]
	public double Depth
	{
		get => _depth;
		set
		{
			if (_depth != value)
			{
				_depth = value;
				InvalidateGeometry();
			}
		}
	}

	[Category("Notch")]
	[Display(Order = 5)]
	[Editable(false)]
	public double Width
	{
		get => _width;
		set
		{
			if (_width != value)
			{
				_width = value;
				InvalidateGeometry();
			}
		}
	}

	/// <summary>
	/// Default depth and width come from the shared index table; field initializers run before the
	/// base(vertex) constructor call.
	/// </summary>
	private double _depth = IndexConstants.DoubleConstant(79);
	private double _width = IndexConstants.DoubleConstant(7);

	public CNotch(CVertex vertex) : base(vertex)
	{
	}

	public override CVertex Clone(bool isPicking = false)
	{
		// The setters in this initializer run InvalidateGeometry on the new object, so the clone
		// starts with no cached points and rebuilds them from its own neighbours.
		CNotch clone = new CNotch(this)
		{
			_isVisible = _isVisible,
			_isLocked = _isLocked,
			IsDogBone = IsDogBone,
			TileOffsetValue = TileOffsetValue,
			TileOffsetEnabled = TileOffsetEnabled,
			IsTile = IsTile,
			LinkedVertex = LinkedVertex,
			EdgeTileOffsetValue = EdgeTileOffsetValue,
			EdgeDuplicationEnabled = EdgeDuplicationEnabled,
			Rules = Rules.Select(m =>
			{
				// Each rule is rebuilt as a new CGRule copying Type, X and Y, so editing the
				// clone's rules leaves this notch's rules untouched.
				CGRule _m = new CGRule();
				_m.Type = m.Type;
				_m.X = m.X;
				_m.Y = m.Y;
				return _m;
			}).ToList(),
			PrevDepthExpression = PrevDepthExpression,
			PrevWidthExpression = PrevWidthExpression,
			UserDepthExpression = UserDepthExpression,
			UserWidthExpression = UserWidthExpression,
			Region = Region,
			Workflow = Workflow,
			Type = Type,
			IsCut = IsCut,
			Direction = Direction,
			Angle = Angle,
			Width = Width,
			Depth = Depth,
			BitDepthOffset = BitDepthOffset
		};

		// A picking clone leaves Transition and CutTransition at their defaults.
		if (!isPicking)
		{
			clone.Transition = Transition;
			clone.CutTransition = CutTransition;
		}

		return clone;
	}

	/// <summary>
	/// Replaces this notch with a plain vertex by relinking the neighbouring edges to it; the notch
	/// itself is left still pointing at those edges.
	/// </summary>
	public CVertex ToVertex()
	{
		CVertex vertex = new CVertex(this);

		CEdge prevEdge = PrevEdge;
		if (prevEdge is not null)
		{
			prevEdge.SetEndVertex(vertex);
		}

		CEdge nextEdge = NextEdge;
		if (nextEdge is not null)
		{
			nextEdge.SetStartVertex(vertex);
		}

		return vertex;
	}

	/// <summary>
	/// A null vertex changes nothing; otherwise the given vertex is recorded as the previous
	/// pattern vertex and this notch as the current one.
	/// </summary>
	public override void CopyPattern(CVertex? vertex)
	{
		if (vertex is null)
		{
			return;
		}

		PreviousPatternVertex = vertex;
		PatternVertex = this;
	}

	public override void Transform(Matrix3x2d m)
	{
		base.Transform(m);

		// The rotation taken from the matrix is added to Angle, so the mark turns with the shape;
		// a NaN result leaves Angle as it was.
		double angle = m.GetRotationAngle(m);

		if (!double.IsNaN(angle))
		{
			Angle = Angle + angle;
		}
	}

	public override void Translate(Vector2d v)
	{
		base.Translate(v);
	}

	public override void Rotate(Vector2d v, double r)
	{
		base.Rotate(v, r);
		// r is in radians while Angle is stored in degrees, hence the conversion.
		Angle = Angle + r.ToDegree();
	}

	public override void Mirror(Vector2d v0, Vector2d v1)
	{
		// The tip one unit along the current direction is taken before the point moves, and the
		// new Angle is measured from the mirrored point to the mirrored tip. For example, a notch
		// at angle 0 mirrored across the y axis gets an angle of 180.
		Vector2d normal = Vector2d.UnitX.Rotate(Angle.ToRadian());
		Vector2d tip = Point + normal;

		base.Mirror(v0, v1);

		double angle = (tip.Mirror(v0, v1) - Point).Angle().ToDegree();

		if (!double.IsNaN(angle))
		{
			Angle = angle;
		}
	}

	public override void Scale(double scale)
	{
		base.Scale(scale);
		// Uniform scaling resizes the mark with the shape.
		Width = Width * scale;
		Depth = Depth * scale;
	}

	public override void Scale(Vector2d scale)
	{
		// Non-uniform scaling moves only the point and keeps Width, Depth and Angle.
		base.Scale(scale);
	}

	public override void InvalidateGeometry()
	{
		base.InvalidateGeometry();
		_flattenPoints = null;
	}

	internal void ComputeFlattenPoints()
	{
		_flattenPoints = GetFlattenPoints();
	}

	[Browsable(false)]
	public Vector2d[] FlattenPoints
	{
		// GetFlattenPoints may set Direction, Angle or IsCut, which clears the field again, but
		// ??= assigns after the call returns, so its result is still cached.
		get => _flattenPoints ??= GetFlattenPoints();
	}

	public Vector2d[] GetFlattenPoints()
	{
		// A notch with no type, no direction or no resolvable normal draws nothing.
		if (Type == CNotchType.None)
		{
			return Array.Empty<Vector2d>();
		}

		if (Direction == CNotchDirection.None)
		{
			return Array.Empty<Vector2d>();
		}

		Vector2d? notchNormal = GetNotchNormal(out Vector2d? prevUnit, out Vector2d? nextUnit);

		if (notchNormal is null)
		{
			return Array.Empty<Vector2d>();
		}

		// Unit side vector across the notch, used to spread the width on both sides of the axis.
		Vector2d unit = notchNormal.Value.Perpendicular(true).Unit();

		List<Vector2d> vertices = new List<Vector2d>();

		// Tip of the mark at Depth along the normal, e.g. Point (0,0), normal (0,2) and Depth 5
		// give A = (0,5).
		Vector2d A = Point + notchNormal.Value.Unit() * Depth;

		if (Type == CNotchType.Line)
		{
			vertices = [Point, A];
		}
		else if (Type == CNotchType.TShape)
		{
			// T-shape: the crossbar runs from B to C through the tip.
			Vector2d B = A - unit * Width * IndexConstants.DoubleConstant(6);
			Vector2d C = A + unit * Width * IndexConstants.DoubleConstant(6);

			vertices = [Point, A, B, C];
		}
		else
		{
			if (Type == CNotchType.UShape)
			{
				// For the U-shape the tip is pulled back toward Point by the scaled width, so the
				// rounded end still reaches Depth.
				A = Point + notchNormal.Value.Unit() * (Depth - Width * IndexConstants.DoubleConstant(6));
			}

			Vector2d innerLeft = A - unit * Width * IndexConstants.DoubleConstant(6);
			Vector2d baseLeft = Point - unit * Width * IndexConstants.DoubleConstant(6);
			Vector2d innerRight = A + unit * Width * IndexConstants.DoubleConstant(6);
			Vector2d baseRight = Point + unit * Width * IndexConstants.DoubleConstant(6);
			// Each outer point lies past the base point, on the line from the inner point through
			// the base point, so the side line can cross the outline even where the outline is not
			// straight.
			Vector2d outerLeft = innerLeft + (baseLeft - innerLeft).Unit() * Depth * IndexConstants.DoubleConstant(17);
			Vector2d outerRight = innerRight + (baseRight - innerRight).Unit() * Depth * IndexConstants.DoubleConstant(17);

			Vector2d? left = null;
			Vector2d? right = null;
			// The first hit wins, searched on the path, then the previous edge, then the next
			// edge; if none is found, the straight base point is used.
			if (Path is not null)
			{
				left = Path.Intersect(innerLeft, outerLeft, baseLeft, true);
				right = Path.Intersect(innerRight, outerRight, baseRight, true);
			}
			if (PrevEdge is not null)
			{
				left ??= PrevEdge.Intersect(innerLeft, outerLeft, baseLeft, true);
				right ??= PrevEdge.Intersect(innerRight, outerRight, baseRight, true);
			}
			if (NextEdge is not null)
			{
				left ??= NextEdge.Intersect(innerLeft, outerLeft, baseLeft, true);
				right ??= NextEdge.Intersect(innerRight, outerRight, baseRight, true);
			}

			left ??= baseLeft;
			right ??= baseRight;

			if (Type == CNotchType.Triangle || Type == CNotchType.InvertedTriangle)
			{
				vertices = [left.Value, A, right.Value];

				// An inverted triangle is always marked as cut, which also invalidates the
				// geometry.
				if (Type == CNotchType.InvertedTriangle)
				{
					if (!IsCut)
					{
						IsCut = true;
					}
				}
			}
			else if (Type == CNotchType.HalfTriangle)
			{
				// Half triangle: one side runs along the axis from Point, the other closes on the
				// right crossing.
				vertices = [Point, A, right.Value];
			}
			else if (Type == CNotchType.Rectangle)
			{
				vertices = [left.Value, innerLeft, innerRight, right.Value];
			}
			else if (Type == CNotchType.UShape)
			{
				// The points produced by GetDividePoints between the inner corners around A are
				// framed by the two outline crossings.
				vertices = A.GetDividePoints(innerLeft, innerRight, IndexConstants.IntConstant(12));
				vertices.Insert(0, left.Value);
				vertices.Add(right.Value);
			}
		}

		return vertices.ToArray();
	}

	public Vector2d? GetNotchNormal(out Vector2d? prevUnit, out Vector2d? nextUnit)
	{
		Vector2d? normal = InternalGetNotchNormal(out prevUnit, out nextUnit, out bool isOutlineEdge);

		// On an open path the raw normal is returned, and Direction and Angle are not touched.
		if (Path is null || !Path.IsClosed)
		{
			return normal;
		}

		// Auto on an internal line turns into Custom and keeps the stored Angle, passed through
		// Angle() so it lands in that method's range; otherwise Angle follows the computed normal.
		if (Direction == CNotchDirection.Auto)
		{
			if (Path.Layer.Type == CLayerType.InternalLine)
			{
				Direction = CNotchDirection.Custom;

				normal = Vector2d.UnitX.Rotate(Angle.ToRadian());

				double angle = normal.Value.Angle().ToDegree();

				if (double.IsNaN(angle))
				{
					Angle = 0;
				}
				else
				{
					Angle = angle;
				}

				return normal;
			}

			return InternalSetAngle(normal);
		}

		// Internal lines always use the stored Angle, whatever the direction mode.
		if (Path.Layer.Type == CLayerType.InternalLine)
		{
			return Vector2d.UnitX.Rotate(Angle.ToRadian());
		}

		// Grain picks the grain-line direction allowed between the edges. If the piece or grain
		// line gives none, the mode falls back to Auto.
		if (Direction == CNotchDirection.Grain)
		{
			if (Path.Piece is null)
			{
				return InternalSetAngle(normal);
			}

			Vector2d? grainNormal = CalculateMaxNormal(normal, prevUnit, nextUnit, isOutlineEdge);

			if (grainNormal.HasValue)
			{
				Angle = grainNormal.Value.Angle().ToDegree();

				return grainNormal;
			}

			Direction = CNotchDirection.Auto;

			return InternalSetAngle(normal);
		}

		// Custom angles are kept only while they stay inside the span of the two edges around the
		// normal; otherwise the mode reverts to Auto and Angle is recomputed.
		Vector2d userNormal = Vector2d.UnitX.Rotate(Angle.ToRadian());

		if (CalculatePolygonNormalContraints(normal, prevUnit, nextUnit, isOutlineEdge,
			out Vector2d r, out double t, out double v))
		{
			if (IsInRange(userNormal, r, t, v))
			{
				return userNormal;
			}
		}

		Direction = CNotchDirection.Auto;

		return InternalSetAngle(normal);
	}

	private Vector2d? InternalGetNotchNormal(out Vector2d? prevUnit, out Vector2d? nextUnit, out bool isOutlineEdge)
	{
		Vector2d? normal = GetNormal(out prevUnit, out nextUnit);

		isOutlineEdge = false;

		if (Path is null || !Path.IsClosed)
		{
			return normal;
		}

		// The normal is flipped according to path winding so it points to one consistent side; an
		// inverted triangle uses the opposite winding test, so it points the other way.
		bool isClockwise = !Path.IsCounterClockwise;

		if (Type == CNotchType.InvertedTriangle)
		{
			isClockwise = Path.IsCounterClockwise;
		}

		if (normal is not null)
		{
			if (!isClockwise)
			{
				normal = normal.Value.Opposite();
			}
		}

		// Next to a mirror edge the notch follows that edge's direction instead, and isOutlineEdge
		// disables the angle constraints.
		if (PrevEdge is not null && NextEdge is not null)
		{
			if (PrevEdge.IsMirror)
			{
				normal = prevUnit;

				isOutlineEdge = true;
			}
			else if (NextEdge.IsMirror)
			{
				normal = nextUnit;

				isOutlineEdge = true;
			}

			if (isOutlineEdge)
			{
				if (normal is not null && Type == CNotchType.InvertedTriangle)
				{
					normal = normal.Value.Opposite();
				}
			}
		}

		return normal;
	}

	Vector2d? InternalSetAngle(Vector2d? normal)
	{
		if (normal is null)
		{
			return default;
		}

		// A zero vector gives a NaN angle, which is stored as 0.
		double _ = normal.Value.Angle().ToDegree();

		if (double.IsNaN(_))
		{
			Angle = 0;
		}
		else
		{
			Angle = _;
		}

		return normal;
	}

	private static double SignedAngle(Vector2d m, Vector2d n)
	{
		// Angle from m to n in radians, positive counter-clockwise, e.g. m = (1,0) and n = (0,1)
		// give π/2.
		return Math.Atan2(Vector2d.Cross(m, n), Vector2d.Dot(m, n));
	}

	private static bool CalculatePolygonNormalContraints(Vector2d? m, Vector2d? n, Vector2d? p, bool o,
		out Vector2d r, out double t, out double v)
	{
		r = default;
		t = 0;
		v = 0;

		if (o || !m.HasValue || !n.HasValue || !p.HasValue)
		{
			return false;
		}

		double prevAngle = SignedAngle(m.Value, n.Value);
		double nextAngle = SignedAngle(m.Value, p.Value);

		// The two edges must lie on opposite sides of the normal. For example, with normal (1,0),
		// a previous edge of (0,1) gives +π/2 and a next edge of (0,-1) gives −π/2, so the product
		// is negative and the check passes.
		if (prevAngle * nextAngle >= 0)
		{
			return false;
		}

		r = m.Value;
		t = prevAngle;
		v = nextAngle;

		return true;
	}

	private static bool IsInRange(Vector2d normal, Vector2d reference, double prevAngle, double nextAngle)
	{
		double angle = SignedAngle(reference, normal);
		// The limit is taken from the edge on the same side as the candidate. With limits +π/2 and
		// −π/2, a candidate at −π/4 is tested against π/2 plus the indexed slack.
		double limit = Math.Sign(angle) == Math.Sign(prevAngle) ? prevAngle : nextAngle;

		return Math.Abs(angle) <= Math.Abs(limit) + IndexConstants.DoubleConstant(80);
	}

	/// <summary>
	/// Sets the notch angle from a user value that lies between the previous and the next edge.
	/// </summary>
	/// <param name="userValue">User defined value.</param>
	/// <returns>Returns whether the angle was set successfully.</returns>
	public bool SetUserAngle(double userValue)
	{
		if (Path is null || !Path.IsClosed)
		{
			return false;
		}

		if (Path.Layer.Type == CLayerType.InternalLine)
		{
			return false;
		}

		if (!CalculatePolygonNormalContraints(
			InternalGetNotchNormal(out Vector2d? m, out Vector2d? n, out bool o), m, n, o,
			out Vector2d r, out double t, out double v))
		{
			return false;
		}

		// The clamped value is a slider position: 0 maps to the previous edge angle t, the pivot
		// constant maps to the reference normal, and values above it move toward the next edge
		// angle v; halfway to the pivot gives u = t/2.
		userValue = Math.Clamp(userValue, 0, IndexConstants.DoubleConstant(8));

		double u = userValue <= IndexConstants.DoubleConstant(7) ?
			t * (IndexConstants.DoubleConstant(7) - userValue) / IndexConstants.DoubleConstant(7) :
			v * (userValue - IndexConstants.DoubleConstant(7)) / IndexConstants.DoubleConstant(7)
			;

		// The rotated reference becomes a Custom angle in degrees; a NaN result leaves everything
		// unchanged.
		double dy = r.Rotate(u).Angle().ToDegree();

		if (double.IsNaN(dy))
		{
			return false;
		}

		Direction = CNotchDirection.Custom;
		Angle = dy;

		return true;
	}

	public double? GetUserValue()
	{
		if (Path is null || !Path.IsClosed)
		{
			return default;
		}

		if (!CalculatePolygonNormalContraints(
			InternalGetNotchNormal(out Vector2d? m, out Vector2d? n, out bool o), m, n, o,
			out Vector2d r, out double t, out double v))
		{
			return default;
		}

		// This is the inverse of SetUserAngle: u = 0 gives the pivot, u = t gives 0, and angles on
		// the next edge's side rise above the pivot in proportion to u/v before clamping.
		double u = SignedAngle(r, Vector2d.UnitX.Rotate(Angle.ToRadian()));

		return Math.Clamp(
			(
				u == 0 ? IndexConstants.DoubleConstant(7) :
				Math.Sign(u) == Math.Sign(t) ?
				IndexConstants.DoubleConstant(7) - IndexConstants.DoubleConstant(7) * u / t :
				IndexConstants.DoubleConstant(7) + IndexConstants.DoubleConstant(7) * u / v
			), 0, IndexConstants.DoubleConstant(8));
	}

	private Vector2d? CalculateMaxNormal(Vector2d? m, Vector2d? n, Vector2d? p, bool o)
	{
		if (!CalculatePolygonNormalContraints(
			m, n, p, o,
			out Vector2d r, out double t, out double v))
		{
			return default;
		}

		CPath? path = Path;

		CPath? grainLine = path?.Piece?.GrainLine;

		Vector2d? q = grainLine?.Start;

		if (!q.HasValue)
		{
			return default;
		}

		Vector2d? end = grainLine!.End;

		if (!end.HasValue)
		{
			return default;
		}

		Vector2d w = end.Value;

		// A grain line whose ends nearly coincide has no usable direction.
		if (q.Value.IsNear(w, IndexConstants.DoubleConstant(9)))
		{
			return default;
		}

		Vector2d y = (w - q.Value).Unit();

		// Both senses of the grain line are candidates, since a notch may point either way along
		// it.
		Vector2d[] z = [y, y.Opposite()];

		Vector2d? maxNormal = default;
		double maxCos = IndexConstants.DoubleConstant(81);

		foreach (Vector2d b in z)
		{
			if (IsInRange(b, r, t, v))
			{
				// Of the candidates within range, the one closest to the reference normal wins;
				// for reference (0,1) and grain (0,−1), the reversed sense gives a dot of 1 and is
				// chosen.
				double cos = Vector2d.Dot(b, r);

				if (cos > maxCos)
				{
					maxCos = cos;
					maxNormal = b;
				}
			}
		}

		return maxNormal;
	}

	[Browsable(false)] public bool IsDogBone { get; set; }
	[Browsable(false)] public double TileOffsetValue { get; set; }
	[Browsable(false)] public bool TileOffsetEnabled { get; set; }
	[Browsable(false)] public bool IsTile { get; set; }
	[Browsable(false)] public CVertex? LinkedVertex { get; set; }
	[Browsable(false)] public double EdgeTileOffsetValue { get; set; }
	[Browsable(false)] public bool EdgeDuplicationEnabled { get; set; }
	[Browsable(false)] public string? PrevDepthExpression { get; set; }
	[Browsable(false)] public string? PrevWidthExpression { get; set; }
	[Browsable(false)] public string? UserDepthExpression { get; set; }
	[Browsable(false)] public string? UserWidthExpression { get; set; }
	[Browsable(false)] public object? Region { get; set; }
	[Browsable(false)] public object? Workflow { get; set; }
	[Browsable(false)] public double BitDepthOffset { get; set; }
	[Browsable(false)] public object? Transition { get; set; }
	[Browsable(false)] public object? CutTransition { get; set; }
	[Browsable(false)] public CVertex? PreviousPatternVertex { get; set; }
	[Browsable(false)] public CVertex? PatternVertex { get; set; }

	/// <summary>
	/// Points and Corners return the same cached array as FlattenPoints, so they share its rebuild
	/// behaviour.
	/// </summary>
	[Browsable(false)] public Vector2d[] Points => FlattenPoints;

	internal void ProcessGeometry() => ComputeFlattenPoints();

	[Browsable(false)] public CNotchType NotchType { get => Type; set => Type = value; }

	/// <summary>
	/// The outline of the notch mark, from where it leaves the outline to where it comes back.
	/// </summary>
	[Browsable(false)] public Vector2d[] Corners => FlattenPoints;

	/// <summary>
	/// Height and GetLength both read Depth, and NotchType writes through Type, so they also
	/// invalidate geometry.
	/// </summary>
	[Browsable(false)] public double Height { get => Depth; set => Depth = value; }

	public IEnumerable<Vector2d> GetPoints() => FlattenPoints;

	/// <summary>
	/// Coordinates come from the inherited Position.
	/// </summary>
	public double GetX() => Position.X;

	public double GetY() => Position.Y;

	public double GetLength() => Depth;

	/// <summary>
	/// The angle the notch is fixed at, in degrees.
	/// </summary>
	public double GetFix() => Angle;

	public EMarginLine MarginLine { get; set; }
}
