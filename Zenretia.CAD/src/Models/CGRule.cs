using Zenretia.Numerics;

namespace Zenretia.CAD.Models
{
	/// <summary>
	/// A single size rule: the size and the corresponding Delta/Translate per axis.
	/// </summary>
	public class CGRule
	{
		string sz = string.Empty;
		Vector2d dt;
		Vector2d tr;

		public string Size
		{
			get => sz;
			set => sz = value;
		}

		public Vector2d Delta
		{
			get => dt;
			set => dt = value;
		}

		public Vector2d Translate
		{
			get => tr;
			set => tr = value;
		}

		public bool HasGrading => !Delta.EqualsTo(Vector2d.Zero) || !Translate.EqualsTo(Vector2d.Zero);

		/// <summary>The size the rule belongs to.</summary>
		public string Type { get => Size; set => Size = value; }

		/// <summary>The step from the neighbouring size nearer the sample.</summary>
		public Vector2d X { get => Delta; set => Delta = value; }

		/// <summary>The total offset of the size from the sample.</summary>
		public Vector2d Y { get => Translate; set => Translate = value; }

		/// <summary>The step from the neighbouring size (X) and the total offset from the sample (Y).</summary>
		public Vector2d Relative { get => Delta; set => Delta = value; }

		public Vector2d Absolute { get => Translate; set => Translate = value; }

		public void SetX(Vector2d x) => Delta = x;

		public void SetY(Vector2d y) => Translate = y;

		public object Clone() => new CGRule { Size = Size, Delta = Delta, Translate = Translate };
	}
}
