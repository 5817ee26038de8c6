internal sealed class Holder107
{
	public static Holder107 Instance;
}
