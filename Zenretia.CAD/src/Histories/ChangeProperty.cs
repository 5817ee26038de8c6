/*
 * Records a property change as an undo step. Apply writes the new value at once and returns a
 * memento holding both values. Each Execute writes the stored undo value and returns a memento
 * with the two values swapped, so successive calls alternate between undo and redo.
 */
namespace Zenretia.CAD.Histories;

/// <summary>
/// プロパティの変更を取り消すための記録。実行すると undoValue を書き込み、
/// 逆向きの記録を返す。
/// </summary>
public class ChangeProperty<T>(Action<T> apply, T undoValue, T redoValue) : IMemento
{
    private readonly Action<T> applyAction = apply;
    private readonly T undoValue = undoValue;
    private readonly T redoValue = redoValue;

    public IMemento Execute()
    {
        applyAction(undoValue);
        return new ChangeProperty<T>(applyAction, redoValue, undoValue);
    }
}

/// <summary>
/// ChangeProperty の型推論用ファクトリ。
/// </summary>
public static class ChangeProperty
{
    /// <summary>
    /// newValue を書き込み、oldValue に戻すための記録を返す。
    /// </summary>
    public static IMemento Apply<T>(T oldValue, T newValue, Action<T> apply)
    {
        apply(newValue);
        return new ChangeProperty<T>(apply, oldValue, newValue);
    }
}
