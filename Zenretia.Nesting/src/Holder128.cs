internal sealed class Holder128
{
	internal static Holder128 Instance;
}
