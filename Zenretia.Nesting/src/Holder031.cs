internal sealed class Holder031
{
	internal static Holder031 Instance;
}
