/// <summary>
/// Mutable binary tree node holding color and leaf flags, a rank and a symbol index, with no logic
/// of its own.
/// </summary>
internal sealed class TreeNode
{
    internal bool IsRed;

    internal ushort Rank;

    internal bool IsLeaf;

    internal ushort SymbolIndex;

    internal TreeNode Left;

    internal TreeNode Right;
}
