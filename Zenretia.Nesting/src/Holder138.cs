internal sealed class Holder138
{
	internal static Holder138 Instance;
}
