internal sealed class Holder117
{
	public static Holder117 Instance;
}
