internal sealed class Holder009
{
	public static Holder009 Instance;
}
