// Stand-in for Microsoft.Xaml.Behaviors.Wpf's Interaction: the attached lists that attach behaviors and triggers to an element.
using System.Collections.Specialized;
using System.Windows;

namespace Microsoft.Xaml.Behaviors;

public static class Interaction
{
    private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
        "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

    public static BehaviorCollection GetBehaviors(DependencyObject obj)
    {
        if (obj.GetValue(BehaviorsProperty) is not BehaviorCollection behaviors)
        {
            behaviors = new BehaviorCollection(obj);
            obj.SetValue(BehaviorsProperty, behaviors);
        }
        return behaviors;
    }

    private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
        "ShadowTriggers", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

    public static BehaviorCollection GetTriggers(DependencyObject obj)
    {
        if (obj.GetValue(TriggersProperty) is not BehaviorCollection triggers)
        {
            triggers = new BehaviorCollection(obj);
            obj.SetValue(TriggersProperty, triggers);
        }
        return triggers;
    }
}

public sealed class BehaviorCollection : FreezableCollection<Behavior>
{
    private readonly DependencyObject owner;
    private readonly List<Behavior> attached = [];

    internal BehaviorCollection(DependencyObject owner)
    {
        this.owner = owner;
        ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
    }

    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (Behavior behavior in attached.Except(this).ToList())
        {
            behavior.Detach();
            attached.Remove(behavior);
        }
        foreach (Behavior behavior in this.Except(attached).ToList())
        {
            behavior.Attach(owner);
            attached.Add(behavior);
        }
    }

    protected override Freezable CreateInstanceCore() => throw new NotSupportedException();
}
