internal sealed class Holder127
{
	public static Holder127 Instance;
}
