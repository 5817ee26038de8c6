internal sealed class Holder101
{
	public static Holder101 Instance;
}
