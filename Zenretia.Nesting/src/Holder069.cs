internal sealed class Holder069
{
	public static Holder069 Instance;
}
