internal sealed class Holder068
{
	internal static Holder068 Instance;
}
