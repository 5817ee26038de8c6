#nullable enable

using ReactiveUI;
using ReactiveUI.SourceGenerators;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.UI.ViewModels;

public partial class Toolbox : ReactiveObject
{
    private readonly List<ToolboxItem> items;

    [Reactive] private ToolboxItem selectedItem;

    public List<ToolboxItem> Items => items;


    public Toolbox(IEnumerable<ToolboxItem> toolboxItems)
    {
        this.items = toolboxItems.ToList();
    }

    [ReactiveCommand]
    public void SwitchTool(ToolboxItem item)
    {
        var oldItem = SelectedItem;
        if (oldItem is not null)
            oldItem.IsChecked = false;

        SelectedItem = item;

        if (SelectedItem is not null)
            SelectedItem.IsChecked = true;
    }
}
