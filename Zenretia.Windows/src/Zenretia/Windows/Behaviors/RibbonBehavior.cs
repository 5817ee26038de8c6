#region

using System.Linq;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Bars;
using Microsoft.Xaml.Behaviors;

#endregion

namespace Zenretia.Windows.Behaviors;

public class RibbonBehavior : Behavior<Ribbon>
{
    public static readonly DependencyProperty IsLockProperty =
        DependencyProperty.Register("IsLock", typeof(bool), typeof(RibbonBehavior), new PropertyMetadata(false));

    public static readonly DependencyProperty SelectedTabProperty =
        DependencyProperty.Register(nameof(SelectedTab),
            typeof(string),
            typeof(RibbonBehavior),
            new PropertyMetadata(string.Empty,
                (
                        d,
                        e) =>
                    {
                        if (d is not RibbonBehavior behavior)
                        {
                            return;
                        }

                        var ribbon = behavior.AssociatedObject;
                        var selectedTab = ribbon.Tabs.OfType<RibbonTabItem>()
                            .FirstOrDefault(p => p.Text == (string)e.NewValue);

                        if (selectedTab == null)
                        {
                            return;
                        }

                        ribbon.SelectedTab = selectedTab;
                    }));

    public string SelectedTab
    {
        get => (string)this.GetValue(SelectedTabProperty);
        set => this.SetValue(SelectedTabProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        this.AssociatedObject.PreviewMouseWheel += this.OnPreviewMouseWheel;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();

        this.AssociatedObject.PreviewMouseWheel -= this.OnPreviewMouseWheel;
    }

    private void OnPreviewMouseWheel(
            object sender,
            MouseWheelEventArgs e) =>
            UIHelper.OnMouseWheelConsumed(e, Keyboard.Modifiers == ModifierKeys.Shift);
}
