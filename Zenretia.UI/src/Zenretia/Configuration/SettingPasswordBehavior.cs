using System.Windows;
using System.Windows.Controls;

namespace Zenretia.Configuration;

public static class SettingPasswordBehavior
{
    public static readonly DependencyProperty SettingProperty = DependencyProperty.RegisterAttached(nameof(SettingProperty), typeof(SettingPassword), typeof(SettingPasswordBehavior), new PropertyMetadata(null, OnItemChanged));

    public static SettingPassword? GetSetting(DependencyObject obj)
    {
        return (SettingPassword?)obj.GetValue(SettingProperty);
    }

    public static void SetSetting(DependencyObject obj, SettingPassword? value)
    {
        obj.SetValue(SettingProperty, value);
    }

    private static void OnItemChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        if (obj is not PasswordBox passwordBox)
        {
            return;
        }

        passwordBox.LostFocus += OnLostFocus;
        passwordBox.GotFocus += OnGotFocus;
        if (args.OldValue is SettingPassword)
        {
            passwordBox.LostFocus -= OnLostFocus;
            passwordBox.GotFocus -= OnGotFocus;
        }
    }

    private static void OnGotFocus(object sender, RoutedEventArgs args)
    {
        if (sender is PasswordBox passwordBox && GetSetting(passwordBox) is { } setting)
        {
            passwordBox.Password = setting.Value ?? string.Empty;
        }
    }

    private static void OnLostFocus(object sender, RoutedEventArgs args)
    {
        if (sender is PasswordBox passwordBox && GetSetting(passwordBox) is { } setting)
        {
            setting.Value = passwordBox.Password;
        }
    }
}
