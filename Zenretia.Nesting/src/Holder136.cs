internal sealed class Holder136
{
	public static Holder136 Instance;
}
