internal sealed class Holder054
{
	public static Holder054 Instance;
}
