internal sealed class Holder048
{
	public static Holder048 Instance;
}
