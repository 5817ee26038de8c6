internal sealed class Holder123
{
	public static Holder123 Instance;
}
