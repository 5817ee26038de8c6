internal sealed class Holder052
{
	internal static Holder052 Instance;
}
