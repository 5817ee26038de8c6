using System.Collections.Generic;

namespace Zenretia.CAD.Models
{
	/// <summary>
	/// A run of consecutive pieces of a <see cref="CPath"/> that together can be replaced by
	/// one straight line.
	///
	/// <para><see cref="FirstEdgeIndex"/>/<see cref="EdgeCount"/> give the run's span within the
	/// path.</para>
	/// </summary>
	public sealed class StraightCandidateRun
	{
		public required CPath Path { get; init; }
		public required List<CObject> Sections { get; init; }
		public required int FirstEdgeIndex { get; init; }
		public required int EdgeCount { get; init; }
	}
}
