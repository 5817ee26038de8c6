using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;
using Zenretia.Interface;

namespace Zenretia.Windows.Behaviors;

public class MouseInputBehavior : Behavior<UIElement>
{
    public static readonly DependencyProperty InputHandlerProperty = DependencyProperty.Register(
        nameof(InputHandler),
        typeof(IMouseInputHandler),
        typeof(MouseInputBehavior)
        );

    public IMouseInputHandler InputHandler
    {
        get => (IMouseInputHandler)GetValue(InputHandlerProperty);
        set => SetValue(InputHandlerProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.MouseDown += AssociatedObject_MouseDown;
        AssociatedObject.MouseUp += AssociatedObject_MouseUp;
        AssociatedObject.MouseMove += AssociatedObject_MouseMove;
        AssociatedObject.MouseWheel += AssociatedObject_MouseWheel;
        AssociatedObject.MouseEnter += AssociatedObject_MouseEnter;
        AssociatedObject.PreviewMouseMove += AssociatedObject_PreviewMouseMove;
        AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
        AssociatedObject.QueryCursor += AssociatedObject_QueryCursor;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.MouseDown -= AssociatedObject_MouseDown;
        AssociatedObject.MouseUp -= AssociatedObject_MouseUp;
        AssociatedObject.MouseMove -= AssociatedObject_MouseMove;
        AssociatedObject.MouseWheel -= AssociatedObject_MouseWheel;
        AssociatedObject.MouseEnter -= AssociatedObject_MouseEnter;
        AssociatedObject.PreviewMouseMove -= AssociatedObject_PreviewMouseMove;
        AssociatedObject.MouseLeave -= AssociatedObject_MouseLeave;
        AssociatedObject.QueryCursor -= AssociatedObject_QueryCursor;

        base.OnDetaching();
    }

    private void AssociatedObject_QueryCursor(object sender, QueryCursorEventArgs e)
    {
        if (InputHandler == null) return;

        InputHandler.HandleQueryCursor((UIElement)sender, e);
    }

    private void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (InputHandler == null) return;

        InputHandler.HandleMouseDown((UIElement)sender, e);
    }

    private void AssociatedObject_MouseUp(object sender, MouseButtonEventArgs e)
    {
        if (InputHandler == null) return;

        InputHandler.HandleMouseUp((UIElement)sender, e);
    }

    private void AssociatedObject_MouseMove(object sender, MouseEventArgs e)
    {
        if (InputHandler == null) return;

        InputHandler.HandleMouseMove((UIElement)sender, e);
    }

    private void AssociatedObject_MouseWheel(object sender, MouseWheelEventArgs e)
    {
        if (InputHandler == null) return;

        InputHandler.HandleMouseWheel((UIElement)sender, e);
    }

    private void AssociatedObject_MouseEnter(object sender, MouseEventArgs e)
    {
        if (InputHandler == null) return;

        InputHandler.HandleMouseEnter((UIElement)sender, e);
    }

    private void AssociatedObject_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (InputHandler == null) return;

        InputHandler.HandlePreviewMouseMove((UIElement)sender, e);
    }

    private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
    {
        if (InputHandler == null) return;

        InputHandler.HandleMouseLeave((UIElement)sender, e);
    }
}
