internal sealed class Holder017
{
	internal static Holder017 Instance;
}
