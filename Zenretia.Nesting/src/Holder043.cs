internal sealed class Holder043
{
	public static Holder043 Instance;
}
