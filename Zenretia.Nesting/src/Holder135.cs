internal sealed class Holder135
{
	internal static Holder135 Instance;
}
