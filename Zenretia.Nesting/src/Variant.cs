internal enum Variant
{
	Alpha,
	Beta,
	Gamma,
	Delta = 4
}
