struct HuffmanSymbol {
    internal int zu;
    internal int zv;
}
