internal sealed class Holder111
{
	public static Holder111 Instance;
}
