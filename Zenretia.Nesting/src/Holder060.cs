internal sealed class Holder060
{
	public static Holder060 Instance;
}
