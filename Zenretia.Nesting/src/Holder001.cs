internal sealed class Holder001
{
	internal static Holder001 Instance;
}
