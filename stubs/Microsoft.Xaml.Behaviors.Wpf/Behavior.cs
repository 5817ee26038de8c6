// Stand-in for Microsoft.Xaml.Behaviors.Wpf's Behavior: attaches to one object and detaches from it.
using System.Windows;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors;

public abstract class Behavior : Animatable
{
    private readonly Type associatedType;
    private DependencyObject? associatedObject;

    protected Behavior(Type associatedType) => this.associatedType = associatedType;

    protected DependencyObject? AssociatedObject => associatedObject;

    public void Attach(DependencyObject dependencyObject)
    {
        if (dependencyObject == associatedObject) return;
        if (associatedObject is not null)
            throw new InvalidOperationException("The behavior is already attached.");
        if (dependencyObject is not null && !associatedType.IsInstanceOfType(dependencyObject))
            throw new InvalidOperationException($"The behavior attaches only to {associatedType.Name}.");
        associatedObject = dependencyObject;
        if (dependencyObject is not null) OnAttached();
    }

    public void Detach()
    {
        if (associatedObject is null) return;
        OnDetaching();
        associatedObject = null;
    }

    protected virtual void OnAttached()
    {
    }

    protected virtual void OnDetaching()
    {
    }

    protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType())!;
}

public abstract class Behavior<T> : Behavior where T : DependencyObject
{
    protected Behavior() : base(typeof(T))
    {
    }

    protected new T AssociatedObject => (T)base.AssociatedObject!;
}
