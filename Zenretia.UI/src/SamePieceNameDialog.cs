using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls;
using Zenretia.UI.Properties;

namespace Zenretia.UI;

public static class SamePieceNameDialog
{
    public static UserPromptStandardResult Show(List<string> changedFiles)
    {
        var fontSize = SystemFonts.MessageFontSize;

        TextBlock sampleLabel = new();
        sampleLabel.Measure(new(double.PositiveInfinity, double.PositiveInfinity));
        var headerHeight = Math.Max(sampleLabel.DesiredSize.Height, 1.15);

        var itemFactory = new FrameworkElementFactory(typeof(TextBlock));

        ScrollViewer scrollView = new()
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            MaxHeight = changedFiles.Count > 5 ? ((headerHeight * 5) + 20) : double.PositiveInfinity,
            Content = new ItemsControl()
            {
                ItemsSource = changedFiles,
                Margin = new Thickness(10, 5, 10, 10),
                ItemTemplate = new DataTemplate(typeof(string))
                {
                    VisualTree = itemFactory,
                }
            }
        };

        itemFactory.SetValue(TextBlock.TextProperty, new Binding());
        itemFactory.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
        itemFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);
        itemFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(10, 15, 10, 15));
        itemFactory.SetValue(TextBlock.FontSizeProperty, fontSize);

        var mainControl = new UserPromptControl
        {
            Header = ThemeStrings.ExportScenario,
            Content = scrollView,
            StandardButtons = UserPromptStandardButtons.OK,
        };

        return mainControl.ShowMessageBox(ThemeStrings.ExportScenarioTitle);
    }
}
