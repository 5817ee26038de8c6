internal sealed class Holder021
{
	public static Holder021 Instance;
}
