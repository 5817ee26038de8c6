internal sealed class Holder106
{
	public static Holder106 Instance;
}
