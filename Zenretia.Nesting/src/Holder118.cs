internal sealed class Holder118
{
	public static Holder118 Instance;
}
