internal sealed class Holder058
{
	public static Holder058 Instance;
}
