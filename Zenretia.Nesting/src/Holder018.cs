internal sealed class Holder018
{
	internal static Holder018 Instance;
}
