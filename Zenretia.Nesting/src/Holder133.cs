internal sealed class Holder133
{
	internal static Holder133 Instance;
}
