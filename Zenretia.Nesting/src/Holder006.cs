internal sealed class Holder006
{
	internal static Holder006 Instance;
}
