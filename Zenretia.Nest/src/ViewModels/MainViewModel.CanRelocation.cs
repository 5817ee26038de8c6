using System;
using System.Reactive.Linq;
using ReactiveUI;

namespace Zenretia.Nest.ViewModels;

public partial class MainViewModel : ReactiveObject, IDisposable
{
    public IObservable<bool> CanRelocation => this.WhenAnyValue(
        x => x.CurrentWork,
        x => x.CurrentWork.Nester.IsBusy,
        x => x.PlaceCount,
        (w, b, c) => w is { CanDoNesting: true } && !b && c > 0
    ).StartWith(false);
}
