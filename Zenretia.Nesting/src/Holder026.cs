internal sealed class Holder026
{
	internal static Holder026 Instance;
}
