using ReactiveUI;

namespace Zenretia.Nest.ViewModels;

public partial class NestingViewModel : ReactiveObject
{
}
