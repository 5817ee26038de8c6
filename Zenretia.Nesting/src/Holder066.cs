internal sealed class Holder066
{
	internal static Holder066 Instance;
}
