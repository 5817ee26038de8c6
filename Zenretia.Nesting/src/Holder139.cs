internal sealed class Holder139
{
	public static Holder139 Instance;
}
