internal sealed class Holder100
{
	public static Holder100 Instance;
}
