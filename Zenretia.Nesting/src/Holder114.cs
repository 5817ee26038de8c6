internal sealed class Holder114
{
	public static Holder114 Instance;
}
