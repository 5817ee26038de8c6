internal sealed class Holder055
{
	public static Holder055 Instance;
}
