using System.Collections.Generic;

namespace Zenretia.CAD.Models
{
	/// <summary>
	/// Result of a duplicate line check. <see cref="FullDuplicates"/> holds elements that fully
	/// duplicate another line; <see cref="PartialOverlaps"/> holds those that only partially
	/// cover another line.
	/// </summary>
	public sealed class DuplicateLineResult
	{
		readonly HashSet<CObject> fullDuplicates = new();
		readonly HashSet<CObject> partialOverlaps = new();

		public HashSet<CObject> FullDuplicates => fullDuplicates;

		public HashSet<CObject> PartialOverlaps => partialOverlaps;
	}
}
