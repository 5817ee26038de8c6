/*
 * Code-behind for the settings window, which resizes itself to fit its content whenever the bound
 * view model's Page changes. Once the DataContext becomes a UserSettingsViewModel, it subscribes
 * to Page and queues a size recalculation on the dispatcher for each value.
 */
using System;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Reactive.Linq;
using ReactiveUI;

namespace Zenretia.Configuration
{
    /// <summary>
    /// Interaction logic for UserSettingsWindow.xaml
    /// </summary>
    public partial class UserSettingsWindow : Window
    {
        public UserSettingsWindow()
        {
            this.InitializeComponent();

            this.Loaded += this.UserSettingsWindow_Loaded;
            this.DataContextChanged += this.UserSettingsWindow_DataContextChanged;
        }

        private void UserSettingsWindow_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void UserSettingsWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext is UserSettingsViewModel vm)
            {
                // WhenAnyValue emits the current Page at once, so the first page also triggers a
                // resize.
                vm.WhenAnyValue(m => m.Page)
                    .Subscribe(v =>
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            // Force resizing.
                            this.SizeToContent = SizeToContent.Manual;
                            // Switching to Manual first makes the return to WidthAndHeight a real
                            // change, so WPF sizes the window to the new content.
                            this.SizeToContent = SizeToContent.WidthAndHeight;
                        });
                    });
            }
        }
    }
}
