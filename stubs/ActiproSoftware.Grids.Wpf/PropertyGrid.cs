// Stand-in for the Grids library's PropertyGrid: lists the public properties of its data object by name and value.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Grids;

public class PropertyGrid : ItemsControl
{
    public PropertyGrid()
    {
        DataContextChanged += (_, _) => Refresh();
    }

    public void Refresh()
    {
        Items.Clear();
        if (DataContext is null) return;
        foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(DataContext))
        {
            if (!property.IsBrowsable) continue;
            var row = new DockPanel();
            var name = new TextBlock { Text = property.DisplayName, MinWidth = 120, Margin = new Thickness(2) };
            DockPanel.SetDock(name, Dock.Left);
            row.Children.Add(name);
            row.Children.Add(new TextBlock { Text = Convert.ToString(property.GetValue(DataContext)), Margin = new Thickness(2) });
            Items.Add(row);
        }
    }
}
