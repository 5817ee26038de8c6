internal sealed class Holder093
{
	public static Holder093 Instance;
}
