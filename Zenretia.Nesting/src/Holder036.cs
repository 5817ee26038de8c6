internal sealed class Holder036
{
	internal static Holder036 Instance;
}
