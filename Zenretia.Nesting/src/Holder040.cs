internal sealed class Holder040
{
	public static Holder040 Instance;
}
