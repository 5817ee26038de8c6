internal sealed class Holder109
{
	public static Holder109 Instance;
}
