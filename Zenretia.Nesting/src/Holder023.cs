internal sealed class Holder023
{
	internal static Holder023 Instance;
}
