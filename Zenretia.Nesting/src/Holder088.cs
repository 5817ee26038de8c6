internal sealed class Holder088
{
	internal static Holder088 Instance;
}
