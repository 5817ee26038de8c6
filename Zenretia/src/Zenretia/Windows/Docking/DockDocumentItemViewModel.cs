using ActiproSoftware.Windows.Controls.Docking;
using ReactiveUI.SourceGenerators;

namespace Zenretia.Windows.Docking
{
    public partial class DockDocumentItemViewModel : DockItemViewModel
    {
        public override bool IsTool => false;

        [Reactive]
        public partial string FileName { get; set; }

        [Reactive]
        public partial bool IsReadOnly { get; set; }

        [Reactive]
        public partial object Content { get; set; }

        public DockDocumentItemViewModel(object content)
        {
            Content = content;
        }
    }
}
