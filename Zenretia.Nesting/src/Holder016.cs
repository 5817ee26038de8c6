internal sealed class Holder016
{
	internal static Holder016 Instance;
}
