using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zenretia.Windows.Behaviors;

public class ListViewBehavior : Behavior<ListView>
{
    private object _itemUnderMouse;

    protected override void OnAttached()
    {
        base.OnAttached();

        if (!VirtualizingPanel.GetIsVirtualizing(AssociatedObject)) return;

        AssociatedObject.SelectionChanged += OnSelectionChanged;
        AssociatedObject.MouseMove += OnMouseMove;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();

        AssociatedObject.SelectionChanged -= OnSelectionChanged;
    }

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (_itemUnderMouse != null)
        {
            AssociatedObject.ScrollIntoView(_itemUnderMouse);
        }
    }

    private void OnMouseMove(object sender, MouseEventArgs e)
    {
        if (!VirtualizingPanel.GetIsVirtualizing(AssociatedObject)) return;

        if (AssociatedObject.SelectedItem != null)
        {
            _itemUnderMouse = AssociatedObject.SelectedItem;
        }
    }
}
