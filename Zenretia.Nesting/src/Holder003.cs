internal sealed class Holder003
{
	public static Holder003 Instance;
}
