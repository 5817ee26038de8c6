internal sealed class Holder033
{
	public static Holder033 Instance;
}
