using System.Collections.Generic;

namespace Zenretia.CAD.Models
{
	/// <summary>
	/// Where each unlocked marker diecut sits in relation to its locked base's bounds:
	/// <see cref="Inside"/>, <see cref="Outside"/>, <see cref="Straddling"/>, or
	/// <see cref="SameAsBoundary"/> when its bounds equal the base's.
	/// </summary>
	public sealed class UnlockedSeamResult
	{
		readonly HashSet<CObject> inside = new();
		readonly HashSet<CObject> outside = new();
		readonly HashSet<CObject> straddling = new();
		readonly HashSet<CObject> sameAsBoundary = new();

		public HashSet<CObject> Inside => inside;

		public HashSet<CObject> Outside => outside;

		public HashSet<CObject> Straddling => straddling;

		public HashSet<CObject> SameAsBoundary => sameAsBoundary;
	}
}
