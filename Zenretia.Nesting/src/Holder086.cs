internal sealed class Holder086
{
	public static Holder086 Instance;
}
