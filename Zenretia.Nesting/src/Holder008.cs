internal sealed class Holder008
{
	public static Holder008 Instance;
}
