internal sealed class Holder042
{
	internal static Holder042 Instance;
}
