internal sealed class Holder032
{
	public static Holder032 Instance;
}
