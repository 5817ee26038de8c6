internal sealed class Holder041
{
	internal static Holder041 Instance;
}
