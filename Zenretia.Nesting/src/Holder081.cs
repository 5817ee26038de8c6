internal sealed class Holder081
{
	public static Holder081 Instance;
}
