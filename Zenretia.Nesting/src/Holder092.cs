internal sealed class Holder092
{
	internal static Holder092 Instance;
}
