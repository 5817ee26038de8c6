internal sealed class Holder116
{
	public static Holder116 Instance;
}
