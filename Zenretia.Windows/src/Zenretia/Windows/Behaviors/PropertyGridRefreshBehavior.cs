using ActiproSoftware.Windows.Controls.Grids;
using Microsoft.Xaml.Behaviors;
using System.Windows;

namespace Zenretia.Windows.Behaviors;

public class PropertyGridRefreshBehavior : Behavior<PropertyGrid>
{
    public static readonly DependencyProperty RefreshProperty = DependencyProperty.Register(
        nameof(Refresh),
        typeof(int),
        typeof(PropertyGridRefreshBehavior),
        new PropertyMetadata(propertyChangedCallback: Refresh_PropertyChanged));

    private static void Refresh_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not PropertyGridRefreshBehavior behavior) return;
        if (behavior.AssociatedObject is not PropertyGrid propertyGrid) return;

        propertyGrid.Refresh();
    }

    public int Refresh
    {
        get => (int)GetValue(RefreshProperty);
        set => SetValue(RefreshProperty, value);
    }
}
