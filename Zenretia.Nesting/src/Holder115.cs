internal sealed class Holder115
{
	public static Holder115 Instance;
}
