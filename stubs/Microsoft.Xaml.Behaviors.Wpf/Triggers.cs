// Stand-in for Microsoft.Xaml.Behaviors.Wpf's triggers: an event of the element that runs actions, and the action that runs a command.
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors;

public abstract class TriggerAction : Animatable
{
    public abstract void Invoke(object? parameter);

    protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType())!;
}

public sealed class TriggerActionCollection : FreezableCollection<TriggerAction>
{
    protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
}

public class InvokeCommandAction : TriggerAction
{
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
        nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
        nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction));

    public ICommand? Command
    {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object? CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public override void Invoke(object? parameter)
    {
        var argument = ReadLocalValue(CommandParameterProperty) == DependencyProperty.UnsetValue ? parameter : CommandParameter;
        if (Command?.CanExecute(argument) == true) Command.Execute(argument);
    }
}

[ContentProperty(nameof(Actions))]
public class EventTrigger : Behavior<DependencyObject>
{
    private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
        nameof(Actions), typeof(TriggerActionCollection), typeof(EventTrigger), new PropertyMetadata(null));

    private Delegate? handler;
    private EventInfo? subscribed;

    public EventTrigger() => SetValue(ActionsPropertyKey, new TriggerActionCollection());

    public string? EventName { get; set; }

    public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsPropertyKey.DependencyProperty);

    protected override void OnAttached()
    {
        subscribed = EventName is null ? null : AssociatedObject.GetType().GetEvent(EventName);
        if (subscribed is null) return;
        var invoke = GetType().GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance)!;
        handler = Delegate.CreateDelegate(subscribed.EventHandlerType!, this, invoke);
        subscribed.AddEventHandler(AssociatedObject, handler);
    }

    protected override void OnDetaching()
    {
        if (subscribed is not null && handler is not null) subscribed.RemoveEventHandler(AssociatedObject, handler);
        subscribed = null;
        handler = null;
    }

    private void OnEvent(object sender, EventArgs e)
    {
        foreach (var action in Actions) action.Invoke(e);
    }
}
