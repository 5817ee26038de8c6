#nullable enable

using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.UI.ViewModels;

public partial class Selection<T> : ReactiveObject
{
    private IList<T> items;
    [Reactive]
    private T selectedItem;

    public IList<T> Items { get => items; set => items = value; }

    public Selection(IEnumerable<T> items) : this(items, default(T))
    {
    }

    public Selection(IEnumerable<T> items, T selectedItem)
    {
        var list = new List<T>();
        list.AddRange(items);

        Items = list;
        SelectedItem = selectedItem;
    }

    public Selection(IEnumerable<T> items, Predicate<T> selector)
    {
        var list = new List<T>();
        list.AddRange(items);

        Items = list;
        SelectedItem = Items.FirstOrDefault(e => selector(e));
    }
}
