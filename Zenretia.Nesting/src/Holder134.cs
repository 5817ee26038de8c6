internal sealed class Holder134
{
	internal static Holder134 Instance;
}
