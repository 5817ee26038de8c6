internal sealed class Holder080
{
	internal static Holder080 Instance;
}
