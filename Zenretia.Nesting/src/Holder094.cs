internal sealed class Holder094
{
	public static Holder094 Instance;
}
