internal sealed class Holder112
{
	public static Holder112 Instance;
}
