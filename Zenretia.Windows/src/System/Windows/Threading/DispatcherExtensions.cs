namespace System.Windows.Threading;

public static class DispatcherExtensions {
  public static void DoEvents(this Dispatcher dispatcher)
  {
    dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new ThreadStart(delegate { }));
  }
}
