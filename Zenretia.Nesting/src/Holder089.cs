internal sealed class Holder089
{
	public static Holder089 Instance;
}
