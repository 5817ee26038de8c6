internal struct DeflateSymbol
{
    internal int Code;
    internal int Length;
}
