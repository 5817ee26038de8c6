internal sealed class Holder072
{
	internal static Holder072 Instance;
}
