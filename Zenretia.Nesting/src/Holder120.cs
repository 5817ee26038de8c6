internal sealed class Holder120
{
	public static Holder120 Instance;
}
