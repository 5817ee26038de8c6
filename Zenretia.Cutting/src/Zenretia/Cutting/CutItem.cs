namespace Zenretia.Cutting;


/// <summary>
/// Cut items are the basic elements composing a cut tree.
/// </summary>
public abstract class CutItem
{
    private static long counter = 0;
    private static long NextCounter()
    {
        var x = counter;
        counter += 1L;
        return x;
    }

    public long Uid { get => uid; }
    private readonly long uid = NextCounter();

    protected CutItem() { }

    /// <summary>
    /// The item as the items that it stands for.
    /// </summary>
    public virtual CutItem[] GetValue() => [this];
}
