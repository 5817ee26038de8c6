internal sealed class Holder129
{
	internal static Holder129 Instance;
}
