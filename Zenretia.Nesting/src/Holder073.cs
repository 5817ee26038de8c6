internal sealed class Holder073
{
	internal static Holder073 Instance;
}
