using System.Collections.ObjectModel;
using System.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace Zenretia.Windows.Docking
{
    /// <summary>
    /// One docking window that the dock site shows: a document or a tool window.
    /// </summary>
    public abstract partial class DockItemViewModel : ReactiveObject
    {
        public abstract bool IsTool { get; }

        [Reactive]
        public partial string Name { get; set; }

        [Reactive]
        public partial string Title { get; set; }

        [Reactive]
        public partial bool IsActive { get; set; }

        [Reactive]
        public partial bool IsOpen { get; set; }
    }

    public partial class DockToolItemViewModel : DockItemViewModel
    {
        public override bool IsTool => true;

        [Reactive]
        public partial Size DesiredImageSize { get; set; }

        [Reactive]
        public partial Side Dock { get; set; }

        [Reactive]
        public partial bool IsAutoHidden { get; set; }
    }

    /// <summary>
    /// The docking windows that the dock site holds.
    /// </summary>
    public class DockSiteViewModel : ReactiveObject
    {
        public ObservableCollection<DockItemViewModel> DocumentItems { get; } = [];

        public ObservableCollection<DockItemViewModel> ToolItems { get; } = [];
    }
}
