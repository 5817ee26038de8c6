using System.Collections.Generic;

namespace Zenretia.CAD.Models
{
	/// <summary>
	/// Elements of a marker diecut that do not belong to its base pattern.
	/// <see cref="FullyOutside"/> holds elements entirely outside the pattern;
	/// <see cref="PartiallyOutside"/> holds elements that extend outside somewhere.
	/// </summary>
	public sealed class OutsideElementResult
	{
		readonly HashSet<CObject> fullyOutside = new();
		readonly HashSet<CObject> partiallyOutside = new();

		public HashSet<CObject> FullyOutside => fullyOutside;

		public HashSet<CObject> PartiallyOutside => partiallyOutside;
	}
}
