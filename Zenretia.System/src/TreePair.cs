/// <summary>
/// Holds the literal tree and distance tree that CreateTrees builds together.
/// </summary>
sealed class TreePair {
    internal HuffmanNode LiteralTree;
    internal HuffmanNode DistanceTree;
}
