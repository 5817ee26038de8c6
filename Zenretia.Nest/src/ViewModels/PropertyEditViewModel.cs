namespace Zenretia.Nest.ViewModels;

public partial class PropertyEditViewModel(MainViewModel main) : DockingToolViewModel(main, Resources.Strings.Property)
{
    [Reactive] public partial object? DataObject { get; set; }

    [Reactive] public partial int RefreshTick { get; private set; }

    public void Clear()
    {
        DataObject = null;
    }

    public void Refresh()
    {
        var i = RefreshTick;
        RefreshTick = ++i;
    }
}
