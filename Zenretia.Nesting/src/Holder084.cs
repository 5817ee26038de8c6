internal sealed class Holder084
{
	public static Holder084 Instance;
}
