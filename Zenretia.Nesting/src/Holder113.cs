internal sealed class Holder113
{
	public static Holder113 Instance;
}
