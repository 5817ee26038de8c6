using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;
using Zenretia.Interface;

namespace Zenretia.Windows.Behaviors;

public class KeyInputBehavior : Behavior<UIElement>
{
    public static readonly DependencyProperty InputHandlerProperty = DependencyProperty.Register(
        nameof(InputHandler),
        typeof(IKeyInputHandler),
        typeof(KeyInputBehavior)
        );

    public IKeyInputHandler InputHandler
    {
        get => (IKeyInputHandler)GetValue(InputHandlerProperty);
        set => SetValue(InputHandlerProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
        AssociatedObject.PreviewKeyUp += AssociatedObject_PreviewKeyUp;
        AssociatedObject.KeyDown += AssociatedObject_KeyDown;
        AssociatedObject.KeyUp += AssociatedObject_KeyUp;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
        AssociatedObject.PreviewKeyUp -= AssociatedObject_PreviewKeyUp;
        AssociatedObject.KeyDown -= AssociatedObject_KeyDown;
        AssociatedObject.KeyUp -= AssociatedObject_KeyUp;

        base.OnDetaching();
    }

    private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        var handler = InputHandler;
        if (handler == null) return;

        handler.HandlePreviewKeyDown((UIElement)sender, e);
    }

    private void AssociatedObject_PreviewKeyUp(object sender, KeyEventArgs e)
    {
        var handler = InputHandler;
        if (handler == null) return;

        handler.HandlePreviewKeyUp((UIElement)sender, e);
    }

    private void AssociatedObject_KeyDown(object sender, KeyEventArgs e)
    {
        var handler = InputHandler;
        if (handler == null) return;

        handler.HandleKeyDown((UIElement)sender, e);
    }

    private void AssociatedObject_KeyUp(object sender, KeyEventArgs e)
    {
        var handler = InputHandler;
        if (handler == null) return;

        handler.HandleKeyUp((UIElement)sender, e);
    }
}
