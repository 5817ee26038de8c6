internal sealed class Holder019
{
	public static Holder019 Instance;
}
