internal sealed class Holder011
{
	public static Holder011 Instance;
}
