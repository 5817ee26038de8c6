internal sealed class Holder028
{
	internal static Holder028 Instance;
}
