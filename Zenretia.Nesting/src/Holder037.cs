internal sealed class Holder037
{
	internal static Holder037 Instance;
}
