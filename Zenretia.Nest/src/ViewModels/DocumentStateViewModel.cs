namespace Zenretia.Nest.ViewModels;

public partial class DocumentStateViewModel : ReactiveObject
{
    [Reactive] public partial bool IsLoaded { get; set; }
    [Reactive] public partial bool IsDirty { get; set; }
}
