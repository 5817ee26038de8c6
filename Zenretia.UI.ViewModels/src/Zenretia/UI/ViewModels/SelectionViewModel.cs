#nullable enable

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Zenretia.UI.ViewModels;

public class SelectionViewModel<T>
{
    private T selectedItem;
    private ObservableCollection<T> items;

    public T SelectedItem { get => selectedItem; set => selectedItem = value; }

    public ObservableCollection<T> Items { get => items; set => items = value; }

    public SelectionViewModel(IEnumerable<T> items, int selectedIndex)
    {
        Items = new ObservableCollection<T>(items);
        SelectedItem = Items[selectedIndex];
    }
}
