internal sealed class Holder035
{
	public static Holder035 Instance;
}
