internal sealed class Holder014
{
	internal static Holder014 Instance;
}
