internal sealed class Holder049
{
	public static Holder049 Instance;
}
