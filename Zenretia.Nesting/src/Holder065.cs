internal sealed class Holder065
{
	internal static Holder065 Instance;
}
