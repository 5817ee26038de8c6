using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Zenretia;

/// <summary>
/// Observable collection of the model and the view models. Besides the changes of the list itself
/// it reports the property changes of its items as ChildPropertyChanged.
/// </summary>
public class CCollection<T> : ObservableCollection<T>
{
    public event NotifyChildPropertyChangedEventHandler? ChildPropertyChanged;

    public CCollection() { }

    public CCollection(IEnumerable<T> items) : base(items)
    {
        foreach (var item in this)
            Attach(item);
    }

    public bool NotContains(T item) => !Contains(item);

    /// <summary>
    /// Adds the items not yet held, as one Add change.
    /// </summary>
    public void Union(IEnumerable<T> items)
    {
        var added = items.Distinct().Where(NotContains).ToList();
        if (added.Count == 0)
            return;
        CheckReentrancy();
        int index = Count;
        foreach (var item in added)
        {
            Items.Add(item);
            Attach(item);
        }
        RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, index));
    }

    /// <summary>
    /// Removes the items held, as one Remove change.
    /// </summary>
    public void Subtract(IEnumerable<T> items)
    {
        var removed = items.Distinct().Where(Contains).ToList();
        if (removed.Count == 0)
            return;
        CheckReentrancy();
        foreach (var item in removed)
        {
            Items.Remove(item);
            Detach(item);
        }
        RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
    }

    /// <summary>
    /// Removes <paramref name="removed"/> and adds <paramref name="added"/>, as one Replace change.
    /// </summary>
    public void Replace(IEnumerable<T> added, IEnumerable<T> removed)
    {
        var newItems = added.Distinct().Where(NotContains).ToList();
        var oldItems = removed.Distinct().Where(Contains).ToList();
        CheckReentrancy();
        foreach (var item in oldItems)
        {
            Items.Remove(item);
            Detach(item);
        }
        foreach (var item in newItems)
        {
            Items.Add(item);
            Attach(item);
        }
        RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItems, oldItems));
    }

    public void RemoveRange(IEnumerable<T> items) => Subtract(items);

    public void AddRange(IEnumerable<T> items) => Union(items);

    /// <summary>
    /// Empties the collection and reports a Reset, even when it was empty already.
    /// </summary>
    public void ResetRobust()
    {
        CheckReentrancy();
        foreach (var item in Items)
            Detach(item);
        Items.Clear();
        RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    protected override void InsertItem(int index, T item)
    {
        base.InsertItem(index, item);
        Attach(item);
    }

    protected override void RemoveItem(int index)
    {
        Detach(this[index]);
        base.RemoveItem(index);
    }

    protected override void SetItem(int index, T item)
    {
        Detach(this[index]);
        base.SetItem(index, item);
        Attach(item);
    }

    protected override void ClearItems()
    {
        foreach (var item in Items)
            Detach(item);
        base.ClearItems();
    }

    private void RaiseChanged(NotifyCollectionChangedEventArgs e)
    {
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(e);
    }

    private void Attach(T item)
    {
        if (item is INotifyPropertyChanged notify)
            notify.PropertyChanged += OnItemPropertyChanged;
    }

    private void Detach(T item)
    {
        if (item is INotifyPropertyChanged notify)
            notify.PropertyChanged -= OnItemPropertyChanged;
    }

    private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is T item)
            ChildPropertyChanged?.Invoke(this, new NotifyChildPropertyChangedEventArgs(this, IndexOf(item), item, e.PropertyName ?? string.Empty));
    }
}

/// <summary>
/// Read-only view of a list, as the model hands it out.
/// </summary>
public class ReadOnlyCCollection<T>(IList<T> list) : ReadOnlyCollection<T>(list);

public static class UCCollection
{
    public static CCollection<T> Empty<T>() => new();
}
