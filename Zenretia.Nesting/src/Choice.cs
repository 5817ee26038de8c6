internal enum Choice
{
	Primary = 1,
	Secondary
}
