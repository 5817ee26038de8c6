internal sealed class Holder077
{
	public static Holder077 Instance;
}
