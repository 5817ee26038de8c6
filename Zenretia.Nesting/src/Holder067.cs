internal sealed class Holder067
{
	internal static Holder067 Instance;
}
