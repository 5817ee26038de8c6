internal sealed class Holder096
{
	public static Holder096 Instance;
}
