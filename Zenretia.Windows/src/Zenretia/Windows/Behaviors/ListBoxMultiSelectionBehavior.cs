using Microsoft.Xaml.Behaviors;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Zenretia.Windows.Behaviors;

public class ListBoxMultiSelectionBehavior : Behavior<ListBox>
{
    public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
        name: nameof(SelectedItems),
        propertyType: typeof(IList),
        ownerType: typeof(ListBoxMultiSelectionBehavior),
        typeMetadata: new FrameworkPropertyMetadata(
            defaultValue: null));

    public IList SelectedItems
    {
        get => (IList)GetValue(SelectedItemsProperty);
        set => SetValue(SelectedItemsProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.SelectionChanged += SelectionChanged;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();

        AssociatedObject.SelectionChanged -= SelectionChanged;
    }

    private void SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (SelectedItems == null) return;

        foreach (var item in e.AddedItems)
        {
            SelectedItems.Add(item);
        }

        foreach (var item in e.RemovedItems)
        {
            if (SelectedItems.Contains(item))
            {
                SelectedItems.Remove(item);
            }
        }
    }
}
