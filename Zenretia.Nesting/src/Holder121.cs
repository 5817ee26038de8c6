internal sealed class Holder121
{
	public static Holder121 Instance;
}
