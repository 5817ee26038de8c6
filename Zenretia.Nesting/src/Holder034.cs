internal sealed class Holder034
{
	internal static Holder034 Instance;
}
