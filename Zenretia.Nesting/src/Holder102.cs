internal sealed class Holder102
{
	public static Holder102 Instance;
}
