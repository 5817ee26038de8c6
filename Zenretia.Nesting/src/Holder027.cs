internal sealed class Holder027
{
	internal static Holder027 Instance;
}
