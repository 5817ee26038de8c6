internal sealed class Holder091
{
	public static Holder091 Instance;
}
