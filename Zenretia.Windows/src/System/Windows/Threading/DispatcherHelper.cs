namespace System.Windows.Threading;

public static class DispatcherHelper
{
  public static void RunOnMainThread(Action action) {
    if (Application.Current is not { } current) {
      return;
    }
    _ = current.Dispatcher.BeginInvoke(action);
  }

  public static void RunOnUIThread(this DispatcherObject d, Action action) {
    var dispatcher = d.Dispatcher;
    if (dispatcher.CheckAccess()) {
      action();
      return;
    }
    dispatcher.Invoke(action);
  }
}
