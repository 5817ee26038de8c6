internal sealed class Holder050
{
	internal static Holder050 Instance;
}
