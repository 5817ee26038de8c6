internal sealed class Holder051
{
	internal static Holder051 Instance;
}
