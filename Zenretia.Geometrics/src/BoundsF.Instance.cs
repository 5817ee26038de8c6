using System.Numerics;

namespace Zenretia.Geometrics
	{
	public partial struct BoundsF
		{
		private float MinXValue;
		private float MinYValue;
		private float MaxXValue;
		private float MaxYValue;

		public readonly bool IsEmpty
			{
			get
				{
				return MinXValue == 1f
						&& MinYValue == 1f
						&& MaxXValue == 0
						&& MaxYValue == 0;
				}
			}

		public void SetEmpty()
			{
			MinXValue = 1f;
			MinYValue = 1f;
			MaxXValue = 0;
			MaxYValue = 0;
			}

		public BoundsF(float x, float y)
			{
			MinXValue = MaxXValue = x;
			MinYValue = MaxYValue = y;
			}

		public BoundsF(Vector2 v)
			{
			MinXValue = MaxXValue = v.X;
			MinYValue = MaxYValue = v.Y;
			}

		public BoundsF(Vector2 v1, Vector2 v2)
			{
			MinXValue = float.Min(v1.X, v2.X);
			MinYValue = float.Min(v1.Y, v2.Y);
			MaxXValue = float.Max(v1.X, v2.X);
			MaxYValue = float.Max(v1.Y, v2.Y);
			}

		public BoundsF(float minX, float minY, float maxX, float maxY)
			{
			MinXValue = minX;
			MinYValue = minY;
			MaxXValue = maxX;
			MaxYValue = maxY;
			}

		/// <summary>Create a box with a min and size.</summary>
		public BoundsF(Vector2 pos, float width, float height)
			{
			MinXValue = pos.X;
			MinYValue = pos.Y;
			MaxXValue = pos.X + width;
			MaxYValue = pos.Y + height;
			}

		//// <summary>Minimum X value of the bounds.</summary>
		public readonly float MinX => MinXValue;

		/// <summary>Minimum Y value of the bounds.</summary>
		public readonly float MinY => MinYValue;

		/// <summary>Maximum X value of the bounds.</summary>
		public readonly float MaxX => MaxXValue;

		/// <summary>Maximum Y value of the bounds.</summary>
		public readonly float MaxY => MaxYValue;

		/// <summary>Gets the center of the bounds.</summary>
		public readonly float MidX => (MinXValue + MaxXValue) * 0.5f;

		/// <summary>Gets the center of the bounds.</summary>
		public readonly float MidY => (MinYValue + MaxYValue) * 0.5f;

		/// <summary>Gets the width of the bounds.</summary>
		public readonly float Width => MaxXValue - MinXValue;

		/// <summary>Gets the height of the bounds.</summary>
		public readonly float Height => MaxYValue - MinYValue;

		/// <summary>Gets the mins as a vector.</summary>
		public readonly Vector2 Min => new(MinXValue, MinYValue);

		/// <summary>Gets the maxs as a vector.</summary>
		public readonly Vector2 Max => new(MaxXValue, MaxYValue);

		/// <summary>Gets the center of the bounds.</summary>
		public readonly Vector2 Mid => new(MidX, MidY);

		/// <summary>Gets the top-left corner of the bounds.</summary>
		public readonly Vector2 TopLeft => new(MinXValue, MaxYValue);

		/// <summary>Gets the top-right corner of the bounds.</summary>
		public readonly Vector2 TopRight => new(MaxXValue, MaxYValue);

		/// <summary>Gets the bottom-left corner of the bounds.</summary>
		public readonly Vector2 BottomLeft => new(MinXValue, MinYValue);

		/// <summary>Gets the bottom-right corner of the bounds.</summary>
		public readonly Vector2 BottomRight => new(MaxXValue, MinYValue);

		/// <summary>
		/// Return all 4 corners of the rectangle.
		/// </summary>
		public readonly Vector2[] Corners()
			{
			Vector2[] cns = new Vector2[4];

			cns[0] = new Vector2(MinXValue, MinYValue);
			cns[1] = new Vector2(MinXValue, MaxYValue);
			cns[2] = new Vector2(MaxXValue, MaxYValue);
			cns[3] = new Vector2(MaxXValue, MinYValue);
			return cns;
			}

		/// <summary>Returns the center of bounds.</summary>
		public readonly Vector2 Center()
			=> new Vector2((MinXValue + MaxXValue) / 2, (MinYValue + MaxYValue) / 2);

		/// <summary>Returns the bounds, including the position passed to it.</summary>
		public readonly BoundsF Union(float x, float y) =>
				IsEmpty ? new BoundsF(x, y) :
				new BoundsF(Math.Min(MinXValue, x),
					Math.Min(MinYValue, y),
					Math.Max(MaxXValue, x),
					Math.Max(MaxYValue, y)
					);

		/// <summary>Returns the bounds, including the position passed to it.</summary>
		public readonly BoundsF Union(Vector2 v) =>
			Union(v.X, v.Y);

		/// <summary>Returns bounds, including the passed bounds too.</summary>
		public readonly BoundsF Union(BoundsF b)
			{
			if (IsEmpty)
				{
				return b;
				}

			if (b.IsEmpty)
				{
				return this;
				}

			return new BoundsF(Math.Min(MinXValue, b.MinXValue),
				Math.Min(MinYValue, b.MinYValue),
				Math.Max(MaxXValue, b.MaxXValue),
				Math.Max(MaxYValue, b.MaxYValue)
				);
			}

		/// <summary>
		/// Returns true if the bounds contains the specified Vector2.
		/// </summary>
		public readonly bool Contains(Vector2 point)
			{
			if (IsEmpty == true)
				{
				return false;
				}

			if (point.X < MinXValue)
				{
				return false;
				}

			if (point.X > MaxXValue)
				{
				return false;
				}

			if (point.Y < MinYValue)
				{
				return false;
				}

			if (point.Y > MaxYValue)
				{
				return false;
				}

			return true;
			}

		/// <summary>
		/// Returns true if the bounds contains the specified bounds.
		/// Returns false if both are empty.
		/// </summary>
		public readonly bool Contains(BoundsF bounds)
			{
			if (IsEmpty == true || bounds.IsEmpty == true)
				{
				return false;
				}

			if (bounds.MinXValue < MinXValue)
				{
				return false;
				}

			if (bounds.MaxXValue > MaxXValue)
				{
				return false;
				}

			if (bounds.MinYValue < MinYValue)
				{
				return false;
				}

			if (bounds.MaxYValue > MaxYValue)
				{
				return false;
				}

			return true;
			}

		public readonly bool Equals(BoundsF other)
			=> MinXValue == other.MinXValue &&
				MinYValue == other.MinYValue &&
				MaxXValue == other.MaxXValue &&
				MaxYValue == other.MaxYValue;

		public override bool Equals(object? obj)
				=> obj is BoundsF b && Equals(b);

		public static bool operator ==(BoundsF a, BoundsF b) => a.Equals(b);
		public static bool operator !=(BoundsF a, BoundsF b) => !a.Equals(b);

		public override readonly int GetHashCode() =>
			HashCode.Combine(MinXValue, MinYValue, MaxXValue, MaxYValue);

		/// <summary>
		/// Transform the bounds by the specific 3x2 matrix.
		/// </summary>
		public static BoundsF Transform(BoundsF bounds, Matrix3x2 matrix)
			{
			Vector2[] points = bounds.Corners();
			BoundsF result = BoundsF.Empty;

			for (int i = 0; i < points.Length; i++)
				{
				Vector2 pos = points[i];
				result = Union(result, Vector2.Transform(pos, matrix));
				}

			return result;
			}

		/// <summary>Returns the area of the bounds.</summary>
		public readonly float Area()
			=> Width * Height;

		public override readonly string ToString()
			{
			var ctx = new System.Runtime.CompilerServices.DefaultInterpolatedStringHandler(4, 15);
			ctx.AppendFormatted(MinXValue);
			ctx.AppendLiteral("");
			ctx.AppendFormatted(MinYValue);
			ctx.AppendLiteral("");
			ctx.AppendFormatted(MaxXValue);
			ctx.AppendLiteral("");
			ctx.AppendFormatted(MaxYValue);
			return ctx.ToStringAndClear();
			}
		}
	}
