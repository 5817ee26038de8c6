internal sealed class Holder075
{
	public static Holder075 Instance;
}
