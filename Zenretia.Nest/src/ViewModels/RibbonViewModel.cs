using ActiproSoftware.Windows.DocumentManagement;

namespace Zenretia.Nest.ViewModels;

public partial class RibbonViewModel : ReactiveObject
{
    public RecentDocumentManager RecentDocManager { get; } = new() { MaxFilteredDocumentCount = 24 };

    [Reactive] public partial bool IsApplicationMenuOpen { get; set; }
    [AllowNull]
    [Reactive] public partial string ContextualTabGroupKey { get; set; }
}
