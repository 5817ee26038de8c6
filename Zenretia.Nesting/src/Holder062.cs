internal sealed class Holder062
{
	internal static Holder062 Instance;
}
