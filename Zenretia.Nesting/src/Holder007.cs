internal sealed class Holder007
{
	public static Holder007 Instance;
}
