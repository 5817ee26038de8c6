internal sealed class Holder071
{
	public static Holder071 Instance;
}
