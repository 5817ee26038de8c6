internal sealed class Holder130
{
	public static Holder130 Instance;
}
