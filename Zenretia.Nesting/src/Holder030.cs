internal sealed class Holder030
{
	internal static Holder030 Instance;
}
