/// <summary>
/// Holds the literal/length and distance decoding trees as one pair.
/// </summary>
internal sealed class HuffmanTrees
{
    internal TreeNode LiteralLengthTree = null!;
    internal TreeNode DistanceTree = null!;
}
