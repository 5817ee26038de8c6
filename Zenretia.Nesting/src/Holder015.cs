internal sealed class Holder015
{
	internal static Holder015 Instance;
}
