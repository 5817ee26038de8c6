internal sealed class Holder137
{
	public static Holder137 Instance;
}
