// Stand-in for the Bars library's Ribbon: a tab control whose tab content folds away when minimized.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Bars;

public class Ribbon : TabControl
{
    public static readonly DependencyProperty IsMinimizedProperty = DependencyProperty.Register(
        nameof(IsMinimized), typeof(bool), typeof(Ribbon),
        new FrameworkPropertyMetadata(false, (d, _) => ((Ribbon)d).UpdateContentVisibility()));

    public static readonly DependencyProperty ApplicationButtonLabelProperty = DependencyProperty.Register(
        nameof(ApplicationButtonLabel), typeof(string), typeof(Ribbon));

    public static readonly DependencyProperty CollapseButtonToolTipProperty = DependencyProperty.Register(
        nameof(CollapseButtonToolTip), typeof(object), typeof(Ribbon));

    public event EventHandler<BarMenuEventArgs>? MenuOpening;

    public bool IsMinimized
    {
        get => (bool)GetValue(IsMinimizedProperty);
        set => SetValue(IsMinimizedProperty, value);
    }

    public string? ApplicationButtonLabel
    {
        get => (string?)GetValue(ApplicationButtonLabelProperty);
        set => SetValue(ApplicationButtonLabelProperty, value);
    }

    public object? CollapseButtonToolTip
    {
        get => GetValue(CollapseButtonToolTipProperty);
        set => SetValue(CollapseButtonToolTipProperty, value);
    }

    public IList Tabs => Items;

    public RibbonTabItem? SelectedTab
    {
        get => SelectedItem as RibbonTabItem;
        set => SelectedItem = value;
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        UpdateContentVisibility();
    }

    protected override void OnContextMenuOpening(ContextMenuEventArgs e)
    {
        var args = new BarMenuEventArgs(BarMenuKind.ItemContextMenu);
        MenuOpening?.Invoke(this, args);
        if (args.Handled) e.Handled = true;
        else base.OnContextMenuOpening(e);
    }

    private void UpdateContentVisibility()
    {
        if (GetTemplateChild("PART_SelectedContentHost") is UIElement host)
            host.Visibility = IsMinimized ? Visibility.Collapsed : Visibility.Visible;
    }
}

public class RibbonTabItem : TabItem
{
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text), typeof(string), typeof(RibbonTabItem),
        new FrameworkPropertyMetadata(null, (d, e) => ((RibbonTabItem)d).Header = e.NewValue));

    public string? Text
    {
        get => (string?)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
}

public class RibbonQuickAccessToolBar : ToolBar
{
    public static readonly DependencyProperty IsCustomizeButtonVisibleProperty = DependencyProperty.Register(
        nameof(IsCustomizeButtonVisible), typeof(bool), typeof(RibbonQuickAccessToolBar), new FrameworkPropertyMetadata(true));

    public static readonly DependencyProperty CustomizeButtonToolTipProperty = DependencyProperty.Register(
        nameof(CustomizeButtonToolTip), typeof(object), typeof(RibbonQuickAccessToolBar));

    public bool IsCustomizeButtonVisible
    {
        get => (bool)GetValue(IsCustomizeButtonVisibleProperty);
        set => SetValue(IsCustomizeButtonVisibleProperty, value);
    }

    public object? CustomizeButtonToolTip
    {
        get => GetValue(CustomizeButtonToolTipProperty);
        set => SetValue(CustomizeButtonToolTipProperty, value);
    }
}

public class RibbonWindow : Window
{
}

public class StandaloneToolBar : ToolBar
{
}

public enum BarMenuKind
{
    ItemContextMenu,
}

public class BarMenuEventArgs : EventArgs
{
    public BarMenuEventArgs(BarMenuKind menuKind) => MenuKind = menuKind;

    public BarMenuKind MenuKind { get; }

    public bool Handled { get; set; }
}
