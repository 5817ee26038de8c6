internal sealed class Holder061
{
	internal static Holder061 Instance;
}
