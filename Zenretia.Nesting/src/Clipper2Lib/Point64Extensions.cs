namespace Clipper2Lib;

public static class Point64Extensions
{
	public static bool IsZero(this Point64 point)
	{
		return point.X == 0 && point.Y == 0;
	}

	public static Point64 Translate(this Point64 point, Point64 offset)
	{
		return point + offset;
	}
}
