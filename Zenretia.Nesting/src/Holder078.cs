internal sealed class Holder078
{
	internal static Holder078 Instance;
}
