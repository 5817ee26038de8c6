internal sealed class Holder090
{
	public static Holder090 Instance;
}
