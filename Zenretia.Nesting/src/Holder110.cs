internal sealed class Holder110
{
	public static Holder110 Instance;
}
