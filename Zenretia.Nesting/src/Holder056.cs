internal sealed class Holder056
{
	public static Holder056 Instance;
}
