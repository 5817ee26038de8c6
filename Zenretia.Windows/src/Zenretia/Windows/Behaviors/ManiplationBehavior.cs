using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;
using Zenretia.Interface;

namespace Zenretia.Windows.Behaviors;

public class ManiplationBehavior : Behavior<UIElement>
{
    public static readonly DependencyProperty HandlerProperty = DependencyProperty.Register(
        nameof(Handler),
        typeof(IManiplationHandler),
        typeof(ManiplationBehavior)
        );

    public IManiplationHandler Handler
    {
        get => (IManiplationHandler)GetValue(HandlerProperty);
        set => SetValue(HandlerProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.ManipulationStarting += AssociatedObject_Core;
        AssociatedObject.ManipulationDelta += AssociatedObject_Core;
        AssociatedObject.ManipulationCompleted += AssociatedObject_Core;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.ManipulationStarting -= AssociatedObject_Core;
        AssociatedObject.ManipulationDelta -= AssociatedObject_Core;
        AssociatedObject.ManipulationCompleted -= AssociatedObject_Core;

        base.OnDetaching();
    }

    private void AssociatedObject_Core(object sender, ManipulationStartingEventArgs e)
    {
        if (Handler == null) return;

        Handler.HandleManiplationStaring(sender, e);
    }

    private void AssociatedObject_Core(object sender, ManipulationDeltaEventArgs e)
    {
        if (Handler == null) return;

        Handler.HandleManiplationDelta(sender, e);
    }

    private void AssociatedObject_Core(object sender, ManipulationCompletedEventArgs e)
    {
        if (Handler == null) return;

        Handler.HandleManiplationCompleted(sender, e);
    }
}
