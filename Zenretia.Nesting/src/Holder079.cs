internal sealed class Holder079
{
	public static Holder079 Instance;
}
