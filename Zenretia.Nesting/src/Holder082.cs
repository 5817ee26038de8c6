internal sealed class Holder082
{
	internal static Holder082 Instance;
}
