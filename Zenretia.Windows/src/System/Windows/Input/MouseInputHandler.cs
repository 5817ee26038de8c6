/*
 * Turns the overridable mouse hooks of MouseInputHandlerBase into public events, so callers can
 * subscribe to them instead of deriving a class. Each override passes its sender and arguments
 * unchanged to the event of the same name, and does nothing when that event has no subscribers.
 * The class keeps no state of its own and needs no call order. When the hooks run, and with which
 * arguments, is decided by the base class.
 */
namespace System.Windows.Input;
/// <summary>
/// A further subclass that overrides one of these hooks stops that event from being raised unless
/// it also calls the base override.
/// </summary>
public class MouseInputHandler : MouseInputHandlerBase
{
  public event EventHandler<QueryCursorEventArgs>? QueryCursor;
  public event EventHandler<MouseEventArgs>? MouseEnter;
  public event EventHandler<MouseEventArgs>? MouseLeave;
  public event EventHandler<MouseEventArgs>? LostMouseCapture;
  public event EventHandler<MouseEventArgs>? MouseMove;
  public event EventHandler<MouseButtonEventArgs>? MouseDown;
  /// <summary>
  /// The drag events carry MouseEventArgs rather than MouseButtonEventArgs. The per-button drag
  /// events below give handlers the split by button.
  /// </summary>
  public event EventHandler<MouseEventArgs>? MouseDrag;
  public event EventHandler<MouseButtonEventArgs>? MouseUp;
  public event EventHandler<MouseButtonEventArgs>? MouseLeftDown;
  public event EventHandler<MouseEventArgs>? MouseLeftDrag;
  public event EventHandler<MouseButtonEventArgs>? MouseLeftUp;
  public event EventHandler<MouseButtonEventArgs>? MouseMiddleDown;
  public event EventHandler<MouseEventArgs>? MouseMiddleDrag;
  public event EventHandler<MouseButtonEventArgs>? MouseMiddleUp;
  public event EventHandler<MouseButtonEventArgs>? MouseRightDown;
  public event EventHandler<MouseEventArgs>? MouseRightDrag;
  public event EventHandler<MouseButtonEventArgs>? MouseRightUp;
  public event EventHandler<MouseWheelEventArgs>? MouseWheel;
  protected override void OnMouseEnter(object sender, MouseEventArgs e)
  {
    // The pattern reads the event delegate into a local only once. The null test and the call then
    // use the same delegate, even if a handler is removed between them. Every hook below has the
    // same shape.
    if (MouseEnter is not { } callback)
      return;
    // A multicast delegate runs its handlers one after another in the order they subscribed. If
    // one handler throws, the later ones are skipped and the exception goes to whoever called this
    // hook.
    callback(sender, e);
  }

  protected override void OnMouseLeave(object sender, MouseEventArgs e)
  {
    if (MouseLeave is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnLostMouseCapture(object sender, MouseEventArgs e)
  {
    if (LostMouseCapture is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnQueryCursor(object sender, QueryCursorEventArgs e)
  {
    if (QueryCursor is not { } callback)
      return;
    callback(sender, e);
  }


  protected override void OnMouseMove(object sender, MouseEventArgs e)
  {
    if (MouseMove is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseDown(object sender, MouseButtonEventArgs e)
  {
    if (MouseDown is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseDrag(object sender, MouseEventArgs e)
  {
    if (MouseDrag is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
  {
    if (MouseUp is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseLeftDown(object sender, MouseButtonEventArgs e)
  {
    if (MouseLeftDown is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseLeftDrag(object sender, MouseEventArgs e)
  {
    if (MouseLeftDrag is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseLeftUp(object sender, MouseButtonEventArgs e)
  {
    if (MouseLeftUp is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseMiddleDown(object sender, MouseButtonEventArgs e)
  {
    if (MouseMiddleDown is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseMiddleDrag(object sender, MouseEventArgs e)
  {
    if (MouseMiddleDrag is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseMiddleUp(object sender, MouseButtonEventArgs e)
  {
    if (MouseMiddleUp is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseRightDown(object sender, MouseButtonEventArgs e)
  {
    if (MouseRightDown is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseRightDrag(object sender, MouseEventArgs e)
  {
    if (MouseRightDrag is not { } callback)
      return;
    callback(sender, e);
  }

  protected override void OnMouseRightUp(object sender, MouseButtonEventArgs e)
  {
    if (MouseRightUp is not { } callback)
      return;
    callback(sender, e);
  }

  /// <summary>
  /// Wheel input uses its own MouseWheelEventArgs type and has no per-button variant.
  /// </summary>
  protected override void OnMouseWheel(object sender, MouseWheelEventArgs e)
  {
    if (MouseWheel is not { } callback)
      return;
    callback(sender, e);
  }
}
