internal sealed class Holder122
{
	public static Holder122 Instance;
}
