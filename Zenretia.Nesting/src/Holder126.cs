internal sealed class Holder126
{
	internal static Holder126 Instance;
}
