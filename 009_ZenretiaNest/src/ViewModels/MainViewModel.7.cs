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
