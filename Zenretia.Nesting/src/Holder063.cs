internal sealed class Holder063
{
	internal static Holder063 Instance;
}
