using System;
using System.Windows;
using System.Windows.Input;

namespace System.Windows.Controls
{
    /// <summary>
    /// フォーカスを監視するクラス。
    /// </summary>
    public static class FocusExtension
    {
        /// <summary>
        /// IsFocus
        /// true : フォーカスが入っている。もしくはフォーカスを受け取る。
        /// false : フォーカスが離れています。
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool?), typeof(FocusExtension), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnIsFocusedChanged))
            {
                BindsTwoWayByDefault = true
            });


        /// <summary>
        /// IsFocusedプロパティを取得します。
        /// </summary>
        /// <param name="sender">対象となるDependencyObject</param>
        /// <returns>取得したプロパティの値</returns>
        public static bool? GetIsFocused(DependencyObject sender)
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            return (bool?)sender.GetValue(IsFocusedProperty);
        }


        /// <summary>
        /// IsFocusedプロパティを設定します。
        /// </summary>
        /// <param name="sender">対象となるDependencyObject</param>
        /// <param name="value">設定する値</param>
        public static void SetIsFocused(DependencyObject sender, bool? value)
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            sender.SetValue(IsFocusedProperty, value);
        }

        private static void OnIsFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement fe)
            {
                if (e.OldValue == null)
                {
                    fe.GotFocus += OnGotFocus;
                    fe.LostFocus += OnLostFocus;
                }
                if ((e.NewValue != null) && (bool)e.NewValue)
                {
                    if (fe.Focusable)
                    {
                        fe.Focus();
                        FocusManager.SetFocusedElement(FocusManager.GetFocusScope(fe), fe);
                        Keyboard.Focus(fe);
                        if (d is TextBox textBox)
                        {
                            textBox.Dispatcher.Invoke(new Action(() => textBox.SelectAll()), null);
                        }
                    }
                }
            }
        }

        private static void OnGotFocus(object d, RoutedEventArgs e)
        {
            ((FrameworkElement)d).SetValue(IsFocusedProperty, true);
        }

        private static void OnLostFocus(object d, RoutedEventArgs e)
        {
            ((FrameworkElement)d).SetValue(IsFocusedProperty, false);
        }

    }
}
