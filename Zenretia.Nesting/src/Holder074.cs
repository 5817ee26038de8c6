internal sealed class Holder074
{
	public static Holder074 Instance;
}
