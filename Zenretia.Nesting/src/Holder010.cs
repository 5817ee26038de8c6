internal sealed class Holder010
{
	public static Holder010 Instance;
}
