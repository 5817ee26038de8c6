namespace System.Windows.Input;

using Zenretia.Interface;

public class MouseInputHandlerBase : IMouseInputHandler
{
  public MouseButton? ActiveButton;
  public Point? DownPoint;
  protected Point? LeadPoint;
  public int DragCount;
  public int MoveCount;

  bool _isDragged;
  bool _isDoubleClick;
  bool _ignoreLostMouseCapture;

  public void HandleMouseEnter(object sender, MouseEventArgs e) {
    if (e.Handled) {
      return;
    }

    OnMouseEnter(sender, e);
  }

  public void HandleMouseLeave(object sender, MouseEventArgs e) {
    if (e.Handled) {
      return;
    }

    OnMouseLeave(sender, e);
  }

  public void HandleLostMouseCapture(object sender, MouseEventArgs e) {
    if (_ignoreLostMouseCapture) {
      return;
    }

    ActiveButton = null;

    OnLostMouseCapture(sender, e);
    _isDragged = false;
    DragCount = 0;
    _isDoubleClick = false;
    DownPoint = null;
  }

  public void HandleQueryCursor(object sender, QueryCursorEventArgs e) {
    if (e.Handled) {
      return;
    }

    OnQueryCursor(sender, e);
  }

  public void HandleMouseMove(object sender, MouseEventArgs e) {
    if (e.Handled) {
      return;
    }

    if (sender is not UIElement element) {
      return;
    }
    LeadPoint = e.GetPosition(element);
    if (element.IsMouseCaptured) {
      if (ActiveButton is { } activeButton) {
        if (!_isDragged) {
          var offset = e.GetPosition(element) - DownPoint!.Value;
          if (Math.Abs(offset.X) > SystemParameters.MinimumHorizontalDragDistance)
          {
            _isDragged = true;
          }
          else if (Math.Abs(offset.Y) > SystemParameters.MinimumVerticalDragDistance)
          {
            _isDragged = true;
          }
        }

        if (_isDragged && !_isDoubleClick) {
          DragCount++;
          switch (activeButton)
          {
            case MouseButton.Left:
              OnMouseLeftDrag(sender, e);
              break;
            case MouseButton.Middle:
              OnMouseMiddleDrag(sender, e);
              break;
            case MouseButton.Right:
              OnMouseRightDrag(sender, e);
              break;
          }

          OnMouseDrag(sender, e);
        }

        return;
      }
    }
    if (!_isDoubleClick) {
      MoveCount++;
      OnMouseMove(sender, e);
    }
  }

  public void HandleMouseDown(UIElement sender, MouseButtonEventArgs e) {
    if (e.Handled) {
      return;
    }
    if (!sender.IsMouseCaptured) {
      _isDoubleClick = true;
      if (sender.CaptureMouse()) {
        _isDoubleClick = false;

        // Mouse down
        {
          DownPoint = e.GetPosition(sender);
          var mouseButton = e.ChangedButton;
          ActiveButton = mouseButton;
          LeadPoint = DownPoint;
          _isDragged = false;
          DragCount = 0;
          switch (mouseButton)
          {
            case MouseButton.Left:
              OnMouseLeftDown(sender, e);
              break;
            case MouseButton.Middle:
              OnMouseMiddleDown(sender, e);
              break;
            case MouseButton.Right:
              OnMouseRightDown(sender, e);
              break;
          }
          OnMouseDown(sender, e);
        }
      }
    }
  }

  public void HandleMouseUp(UIElement sender, MouseButtonEventArgs e) {
    if (e.Handled) {
      return;
    }
    if (sender.IsMouseCaptured) {
      var mouseButton = e.ChangedButton;
      if (mouseButton == ActiveButton) {
        try {
          _ignoreLostMouseCapture = true;
          sender.ReleaseMouseCapture();
        }
        finally {
          _ignoreLostMouseCapture = false;
        }
     
        switch (mouseButton)
        {
          case MouseButton.Left:
            OnMouseLeftUp(sender, e);
            break;
          case MouseButton.Middle:
            OnMouseMiddleUp(sender, e);
            break;
          case MouseButton.Right:
            OnMouseRightUp(sender, e);
            break;
        }
        OnMouseUp(sender, e);

        // Finish
        {
          DownPoint = null;
          ActiveButton = null;
          DragCount = 0;
        }
      }
    }
  }

  public void HandleMouseWheel(object sender, MouseWheelEventArgs e) {
    if (e.Handled) {
      return;
    }

    OnMouseWheel(sender, e);
  }

  protected virtual void OnMouseEnter(object sender, MouseEventArgs e) { }
  protected virtual void OnMouseLeave(object sender, MouseEventArgs e) { }
  protected virtual void OnLostMouseCapture(object sender, MouseEventArgs e) { }
  protected virtual void OnQueryCursor(object sender, QueryCursorEventArgs e) { }
  protected virtual void OnMouseMove(object sender, MouseEventArgs e) { }
  protected virtual void OnMouseDown(object sender, MouseButtonEventArgs e) { }
  protected virtual void OnMouseDrag(object sender, MouseEventArgs e) { }
  protected virtual void OnMouseUp(object sender, MouseButtonEventArgs e) { }
  protected virtual void OnMouseLeftDown(object sender, MouseButtonEventArgs e) { }
  protected virtual void OnMouseLeftDrag(object sender, MouseEventArgs e) { }
  protected virtual void OnMouseLeftUp(object sender, MouseButtonEventArgs e) { }
  protected virtual void OnMouseMiddleDown(object sender, MouseButtonEventArgs e) { }
  protected virtual void OnMouseMiddleDrag(object sender, MouseEventArgs e) { }
  protected virtual void OnMouseMiddleUp(object sender, MouseButtonEventArgs e) { }
  protected virtual void OnMouseRightDown(object sender, MouseButtonEventArgs e) { }
  protected virtual void OnMouseRightDrag(object sender, MouseEventArgs e) { }
  protected virtual void OnMouseRightUp(object sender, MouseButtonEventArgs e) { }
  protected virtual void OnMouseWheel(object sender, MouseWheelEventArgs e) { }
}
