internal sealed class Holder095
{
	public static Holder095 Instance;
}
