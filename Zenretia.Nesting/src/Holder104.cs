internal sealed class Holder104
{
	public static Holder104 Instance;
}
