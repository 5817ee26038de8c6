#nullable enable
using ReactiveUI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;

namespace Zenretia.UI.ViewModels;

public class MultiSelection<T> : ReactiveObject
{
    private readonly ObservableCollection<T> items;
    private readonly ObservableCollection<T> selectedItems;

    public ObservableCollection<T> Items => items;

    public ObservableCollection<T> SelectedItems => selectedItems;

    public MultiSelection(IEnumerable<T> items)
    {
        this.items = new ObservableCollection<T>(items);
        this.selectedItems = new ObservableCollection<T>();
    }


    public MultiSelection(IEnumerable<T> items, IEnumerable<T> selectedItems)
    {
        this.items = new ObservableCollection<T>(items);
        this.selectedItems = new ObservableCollection<T>(selectedItems);
    }
}
