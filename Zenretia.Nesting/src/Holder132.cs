internal sealed class Holder132
{
	public static Holder132 Instance;
}
