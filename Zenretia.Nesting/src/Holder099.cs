internal sealed class Holder099
{
	public static Holder099 Instance;
}
