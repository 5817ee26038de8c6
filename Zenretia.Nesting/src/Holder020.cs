internal sealed class Holder020
{
	public static Holder020 Instance;
}
