using System.Windows;
using System.Windows.Threading;

namespace Zenretia.Nest.ViewModels;

public class BusyIndicator : IDisposable
{
  NestingViewModel? _nester;
  public BusyIndicator(NestingViewModel nester, bool showResult = false)
  {
    _nester = nester;
    Application.Current.Dispatcher.BeginInvoke(() => nester.BeginBusy(showResult));
  }

  public void Dispose()
  {
    var nester = Interlocked.Exchange(ref _nester, null);
    if (nester is null) return;

    Application.Current.Dispatcher.BeginInvoke(nester.EndBusy);
  }
}
