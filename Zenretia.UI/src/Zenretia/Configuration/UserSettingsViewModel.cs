/*
 * Drives a modal settings dialog over a list of page view models. ShowDialog resets every page,
 * opens a UserSettingsWindow bound to this object and returns true only when the window's result
 * is true. The three commands go to Apply, Cancel and Default, each calling the same-named step on
 * every page. DialogResult is set to null before the pages act, so the true or false that follows
 * is always a change and raises notification even if the previous value was equal.
 */
using Splat;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Documents;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Windows;
using Zenretia.UI.Properties;

namespace Zenretia.Configuration
{
    public partial class UserSettingsViewModel : ReactiveObject
    {
        public UserSettingsViewModel(IEnumerable<SettingsPageViewModel> pages)
        {
            // Copied into a list, so pages added to the source later are not seen.
            Pages = pages.ToList();

            // With no pages, Page starts as null.
            Page = Pages.FirstOrDefault();

            ApplyCommand = ReactiveCommand.Create(this.Apply);
            CancelCommand = ReactiveCommand.Create(this.Cancel);
            DefaultCommand = ReactiveCommand.Create(this.Default);
        }

        public bool ShowDialog(string Title = null, int width = 480, int height = 400, Window window = null, int minWidth = 420, int minHeight = 300)
        {
            Title ??= ZenretiaResources.Settings;

            this.InitializeValue();

            window ??= Application.Current.MainWindow;

            var result = new UserSettingsWindow
            {
                Title = Title,
                Owner = window,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                DataContext = this,
                Width = width,
                Height = height,
                MinWidth = minWidth,
                MinHeight = minHeight,
            }
            .ShowDialog();

            // A null result, as when the window closes without a dialog result, counts as false.
            return result == true;
        }

        public void InitializeValue()
        {
            this.DialogResult = null;
            
            this.Pages.ForEach(e => e.Initialize());
        }

        public void Default()
        {
            this.DialogResult = null;

            this.Pages.ForEach(e => e.Default());
        }

        [Reactive]
        public partial bool? DialogResult { get; set; }

        [Reactive, MemberNotNull("field")]
        public partial SettingsPageViewModel Page { get; set; }


        private void Apply()
        {
            this.DialogResult = null;
            this.Pages.ForEach(e => e.Apply());
            this.DialogResult = true;
        }

        private void Cancel()
        {
            this.DialogResult = null;
            // Re-initializing drops unapplied edits on every page before false is reported.
            this.InitializeValue();
            this.DialogResult = false;
        }

        public IReactiveCommand ApplyCommand { get; }
        public IReactiveCommand CancelCommand { get; }
        public IReactiveCommand DefaultCommand { get; }

        public List<SettingsPageViewModel> Pages { get; }

        public Action ApplySettings { get; set; }

    }

}
