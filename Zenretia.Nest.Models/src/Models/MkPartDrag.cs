using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models
{
	public class MkPartDrag
	{
		readonly IReadOnlyList<MkPart> fParts;

		public IReadOnlyList<MkPart> Parts => fParts;

		public MkPart Part => fParts.Count > 0 ? fParts[0] : null;

		public Vector2d? Position { get; set; }

		public MkPartDrag(MkPart part) : this([part]) { }

		public MkPartDrag(IReadOnlyList<MkPart> parts)
		{
			fParts = parts;
		}

		public bool CanDrop()
		{
			if (Part == null) return false;
			var p = Position;
			if (p == null) return false;
			return true;
		}

		public Vector2d PositionOf(MkPart part)
		{
			var p = Position!.Value;
			p = p + part.Bounds.Center();
			p -= Part.Bounds.Center();
			return p;
		}
	}
}
