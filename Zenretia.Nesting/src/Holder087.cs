internal sealed class Holder087
{
	public static Holder087 Instance;
}
