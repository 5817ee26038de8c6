internal enum Phase
{
	Stage0,
	Stage1,
	Stage2,
	Stage3,
	Stage4,
	Stage5
}
