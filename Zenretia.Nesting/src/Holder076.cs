internal sealed class Holder076
{
	internal static Holder076 Instance;
}
