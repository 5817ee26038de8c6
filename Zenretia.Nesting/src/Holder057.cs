internal sealed class Holder057
{
	internal static Holder057 Instance;
}
