using System.Numerics;
namespace Zenretia.Geometrics;

public partial struct BoundsF : IEquatable<BoundsF>
{
	private static BoundsF CreateEmpty()
	{
		BoundsF empty = default;
		empty.SetEmpty();
		return empty;
	}

	public static readonly BoundsF Empty = CreateEmpty();
}
