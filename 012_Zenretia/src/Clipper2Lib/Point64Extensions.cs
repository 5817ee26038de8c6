namespace Clipper2Lib;

public static class Point64Extensions
{
	public static bool IsZero(this Point64 point)
	{
		return point.X == 0 && point.Y == 0;
	}
}
