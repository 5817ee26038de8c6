internal sealed class Holder024
{
	internal static Holder024 Instance;
}
