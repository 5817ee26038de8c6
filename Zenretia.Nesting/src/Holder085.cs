internal sealed class Holder085
{
	public static Holder085 Instance;
}
