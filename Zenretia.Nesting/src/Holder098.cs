internal sealed class Holder098
{
	public static Holder098 Instance;
}
