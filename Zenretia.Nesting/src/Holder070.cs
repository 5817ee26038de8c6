internal sealed class Holder070
{
	public static Holder070 Instance;
}
