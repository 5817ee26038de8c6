internal sealed class Holder105
{
	public static Holder105 Instance;
}
