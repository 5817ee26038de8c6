internal enum Kind
{
	Kind0,
	Kind1,
	Kind2,
	Kind3
}
