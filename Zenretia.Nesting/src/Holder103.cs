internal sealed class Holder103
{
	public static Holder103 Instance;
}
