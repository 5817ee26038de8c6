namespace System.Windows.Input;

public class WaitCursor : IDisposable
{
  public WaitCursor()
  {
    Mouse.OverrideCursor = Cursors.Wait;
  }

  public void Dispose()
  {
    Mouse.OverrideCursor = null;
  }
}
