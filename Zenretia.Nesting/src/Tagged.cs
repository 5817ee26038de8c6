internal struct Tagged
{
	public Kind Kind;

	public object Payload;
}
