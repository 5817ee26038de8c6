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

		public bool HasGrading => !Delta.X.EqualsTo(0) || !Delta.Y.EqualsTo(0) || !Translate.X.EqualsTo(0) || !Translate.Y.EqualsTo(0);
	}
}
