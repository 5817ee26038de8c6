internal sealed class Holder053
{
	public static Holder053 Instance;
}
