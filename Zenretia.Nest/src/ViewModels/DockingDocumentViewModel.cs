using ActiproSoftware.Windows.Controls.Docking;
using Zenretia.Windows.Docking;

namespace Zenretia.Nest.ViewModels;

public abstract class DockingDocumentViewModel : ClientViewModel
{
    public DockDocumentItemViewModel DockingItem { get; }

    public DockingDocumentViewModel(MainViewModel main, string title, string name) : base(main)
    {
        var doc = new DockDocumentItemViewModel(this)
        {
            Title = title,
            Name = name,
        };
        DockingItem = doc;
    }
}
