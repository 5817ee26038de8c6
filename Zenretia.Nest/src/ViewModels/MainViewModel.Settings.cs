using ActiproSoftware.Windows.DocumentManagement;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using Zenretia.Nest.Views;
using Zenretia.Nesting;
using System.Collections.ObjectModel;
using Zenretia.Windows.Docking;

namespace Zenretia.Nest.ViewModels
{
    public partial class MainViewModel : ReactiveObject, IDisposable
    {
        /// <summary>The settings window over the user's settings: theme and language, applied when confirmed.</summary>
        [ReactiveCommand]
        private void ShowSettings()
        {
            var theme = Selection<Zenretia.UI.UITheme>(nameof(Settings.Theme), Resources.Strings.Theme);
            var language = Selection<Zenretia.UI.LanguageType>(nameof(Settings.Language), Resources.Strings.Language);
            var page = new Zenretia.Configuration.SettingsPageViewModel(Settings.Default, Resources.Strings.Settings, theme, language);
            if (!new Zenretia.Configuration.UserSettingsViewModel([page]).ShowDialog(Resources.Strings.Settings))
            {
                return;
            }

            Settings.Default.Save();
            Zenretia.UI.UIThemeManager.CurrentTheme = (Zenretia.UI.UITheme)Settings.Default.Theme;
            Zenretia.UI.LanguageManager.CurrentLanguage = (Zenretia.UI.LanguageType)Settings.Default.Language;
        }

        /// <summary>A setting of the settings window chosen among the values of an enum, stored as its number.</summary>
        private static Zenretia.Configuration.SettingSelectionWithConverter Selection<T>(string key, string label) where T : struct, Enum => new()
        {
            Key = key,
            Label = label,
            ShowLabel = true,
            Items = Enum.GetValues<T>().Select(v => (object)new SettingChoice(Convert.ToInt32(v), v.ToString())).ToArray(),
            Convert = (settings, key) => settings[key],
            Update = (settings, key, value) => settings[key] = value,
        };

        /// <summary>A choice of the settings window: the setting's value and its name.</summary>
        private sealed record SettingChoice(int Value, string Name)
        {
            public override string ToString() => Name;
        }

        [ReactiveCommand]
        private void ShowAbout()
        {
            AboutDialog.Show(this.Services.GetRequiredService<AboutDialog>(), Application.Current.MainWindow);
        }

        private void RefreshOnDispatcher()
        {
            var app = Application.Current;
            if (app == null)
            {
                return;
            }

            app.Dispatcher.BeginInvoke(new Action(UpdateStatus));
        }

        private void UpdateStatus()
        {
            StatusBar.UserID = loginService.UserID;
            StatusBar.License = loginService.LicenseType.ToString();
        }

        void OnChildPropertyChanged(object? _, NotifyChildPropertyChangedEventArgs e)
        {
            if (e.Obj is not DockDocumentItemViewModel documentItem) return;
            if (!string.Equals(e.PropertyName, nameof(DockDocumentItemViewModel.IsActive))) return;
            if (!documentWorkspaces.TryGetValue(documentItem, out var workspace))
            {
                return;
            }
            CurrentWork = workspace;
        }
    }
}
