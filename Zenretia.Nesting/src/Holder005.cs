internal sealed class Holder005
{
	internal static Holder005 Instance;
}
