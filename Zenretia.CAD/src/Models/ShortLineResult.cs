using System.Collections.Generic;

namespace Zenretia.CAD.Models
{
	/// <summary>
	/// Result of a short line check. <see cref="UnderLength"/> holds segments that are
	/// implausibly short; <see cref="ZeroLength"/> holds segments of near-zero length.
	/// </summary>
	public sealed class ShortLineResult
	{
		readonly HashSet<CObject> underLength = new();
		readonly HashSet<CObject> zeroLength = new();

		public HashSet<CObject> UnderLength => underLength;

		public HashSet<CObject> ZeroLength => zeroLength;
	}
}
