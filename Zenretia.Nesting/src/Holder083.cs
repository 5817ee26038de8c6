internal sealed class Holder083
{
	public static Holder083 Instance;
}
