internal sealed class Holder045
{
	internal static Holder045 Instance;
}
