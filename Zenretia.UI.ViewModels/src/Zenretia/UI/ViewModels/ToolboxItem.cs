using ReactiveUI;
using System;

namespace Zenretia.UI.ViewModels;

public class ToolboxItem(Type toolType, string label) : ReactiveObject
{
    private bool isChecked;

    public string Label
    {
        get => label;
        set => label = value;
    }

    public bool IsChecked
    {
        get => isChecked;
        internal set => this.RaiseAndSetIfChanged(ref isChecked, value);
    }

    public Type ToolType
    {
        get => toolType;
        set => toolType = value;
    }
}
