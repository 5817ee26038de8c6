internal sealed class Holder125
{
	public static Holder125 Instance;
}
