internal sealed class Holder047
{
	internal static Holder047 Instance;
}
