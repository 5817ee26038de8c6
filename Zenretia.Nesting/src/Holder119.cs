internal sealed class Holder119
{
	public static Holder119 Instance;
}
