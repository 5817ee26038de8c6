internal sealed class Holder012
{
	public static Holder012 Instance;
}
