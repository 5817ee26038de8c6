internal sealed class Holder046
{
	internal static Holder046 Instance;
}
