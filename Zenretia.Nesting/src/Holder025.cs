internal sealed class Holder025
{
	public static Holder025 Instance;
}
