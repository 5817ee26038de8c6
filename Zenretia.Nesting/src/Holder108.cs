internal sealed class Holder108
{
	public static Holder108 Instance;
}
