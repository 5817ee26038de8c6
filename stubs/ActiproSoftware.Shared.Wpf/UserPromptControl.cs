// Stand-in for the Shared library's UserPromptControl: a header, the content and standard buttons, shown in a modal window.
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Products.Shared;

namespace ActiproSoftware.Windows.Controls;

[Flags]
public enum UserPromptStandardButtons
{
    None = 0,
    OK = 1,
    Yes = 2,
    No = 4,
    YesNo = Yes | No,
}

public enum UserPromptStandardResult
{
    None,
    OK,
    Yes,
    No,
}

public class UserPromptControl : HeaderedContentControl
{
    public UserPromptStandardButtons StandardButtons { get; set; }

    public UserPromptStandardResult ShowMessageBox(string title)
    {
        var result = UserPromptStandardResult.None;
        var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(10) };
        var window = new Window
        {
            Title = title,
            SizeToContent = SizeToContent.WidthAndHeight,
            ResizeMode = ResizeMode.NoResize,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
            Owner = Application.Current?.MainWindow is { IsVisible: true } owner ? owner : null,
        };
        void AddButton(UserPromptStandardButtons button, UserPromptStandardResult buttonResult, string text)
        {
            if (!StandardButtons.HasFlag(button)) return;
            var control = new Button { Content = text, MinWidth = 75, Margin = new Thickness(5, 0, 0, 0), IsDefault = buttons.Children.Count == 0 };
            control.Click += (_, _) =>
            {
                result = buttonResult;
                window.Close();
            };
            buttons.Children.Add(control);
        }
        AddButton(UserPromptStandardButtons.OK, UserPromptStandardResult.OK, SR.GetString(SRName.Button_OK));
        AddButton(UserPromptStandardButtons.Yes, UserPromptStandardResult.Yes, SR.GetString(SRName.Button_Yes));
        AddButton(UserPromptStandardButtons.No, UserPromptStandardResult.No, SR.GetString(SRName.Button_No));

        var layout = new DockPanel { MaxWidth = 600 };
        DockPanel.SetDock(buttons, Dock.Bottom);
        layout.Children.Add(buttons);
        var header = new ContentPresenter { Content = Header, Margin = new Thickness(10, 10, 10, 0) };
        DockPanel.SetDock(header, Dock.Top);
        layout.Children.Add(header);
        layout.Children.Add(new ContentPresenter { Content = Content });
        window.Content = layout;
        window.ShowDialog();
        window.Content = null;
        return result;
    }

    public MessageBoxResult ShowDialogWindow(string title) => ShowMessageBox(title) switch
    {
        UserPromptStandardResult.OK => MessageBoxResult.OK,
        UserPromptStandardResult.Yes => MessageBoxResult.Yes,
        UserPromptStandardResult.No => MessageBoxResult.No,
        _ => MessageBoxResult.None,
    };
}
