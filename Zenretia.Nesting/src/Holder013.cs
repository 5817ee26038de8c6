internal sealed class Holder013
{
	internal static Holder013 Instance;
}
