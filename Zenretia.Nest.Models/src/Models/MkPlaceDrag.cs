using System.Numerics;
using Zenretia.Geometrics;
using Zenretia.Numerics;

namespace Zenretia.Nest.Models
{
	public class MkPlaceDrag
	{
		public Vector2d? StartPoint { get; set; }
		public Vector2d? Position { get; set; }
		public bool IsDirection { get; set; }

		public Vector2d? Lead
		{
			get
			{
				var a = StartPoint;
				var b = Position;
				if (!a.HasValue || b == null) return null;

				return Vector2d.Subtract(a!.Value, b!.Value);
			}
		}

		public MkPlaceDrag(Vector2d startPoint)
		{
			StartPoint = startPoint;
		}
	}
}
