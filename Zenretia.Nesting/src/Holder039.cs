internal sealed class Holder039
{
	internal static Holder039 Instance;
}
