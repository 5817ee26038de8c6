internal sealed class Holder038
{
	internal static Holder038 Instance;
}
