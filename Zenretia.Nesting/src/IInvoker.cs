internal interface IInvoker
{
	long Position { get; }

	bool CanRead { get; }

	bool CanWrite { get; }

	object Invoke(object p0, object[] p1);
}
