internal sealed class TreeNode
{
    internal bool IsLeaf;
    internal ushort SymbolIndex;
    internal TreeNode? Left;
    internal TreeNode? Right;
}
