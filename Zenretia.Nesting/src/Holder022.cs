internal sealed class Holder022
{
	internal static Holder022 Instance;
}
