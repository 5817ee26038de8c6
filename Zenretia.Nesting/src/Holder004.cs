internal sealed class Holder004
{
	internal static Holder004 Instance;
}
