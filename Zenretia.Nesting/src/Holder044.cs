internal sealed class Holder044
{
	public static Holder044 Instance;
}
