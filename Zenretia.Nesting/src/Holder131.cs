internal sealed class Holder131
{
	internal static Holder131 Instance;
}
