internal sealed class Holder064
{
	public static Holder064 Instance;
}
