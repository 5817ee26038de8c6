internal sealed class Holder124
{
	internal static Holder124 Instance;
}
