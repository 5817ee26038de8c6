internal sealed class Holder029
{
	internal static Holder029 Instance;
}
