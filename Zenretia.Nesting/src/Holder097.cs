internal sealed class Holder097
{
	public static Holder097 Instance;
}
