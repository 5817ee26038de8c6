internal sealed class Holder002
{
	internal static Holder002 Instance;
}
