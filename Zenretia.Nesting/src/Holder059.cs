internal sealed class Holder059
{
	public static Holder059 Instance;
}
