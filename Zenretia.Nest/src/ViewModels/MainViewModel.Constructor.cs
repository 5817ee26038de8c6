using System.Collections.ObjectModel;
using Microsoft.Extensions.DependencyInjection;

using Notification.Wpf;

using ReactiveUI;

using System;
using System.Reactive.Disposables.Fluent;
using System.Reactive.Linq;

using Zenretia.Common.User;
using Zenretia.Nest.Models;
using Zenretia.Nest.Painting;

namespace Zenretia.Nest.ViewModels
{
    public partial class MainViewModel : ReactiveUI.ReactiveObject, IDisposable
    {
        public MainViewModel(IServiceProvider services)
        {
            dockDocuments = new();
            documentWorkspaces = new();
            nestingActivityTracker = new();
            disposables = new();
            isRefreshing = true;
            isClosing = true;

            Services = services;

            {
                System.Windows.Application.Current.Dispatcher.Invoke(UpdateString);
            }
            {
                loginService = Services.GetRequiredService<ILoginService>();
                notificationManager = new NotificationManager(null);
            }
            {
                windowViewModel = new WindowViewModel
                {
                    ApplicationName = Reflection.ApplicationName,
                };
                ribbonViewModel = new();
                accountViewModel = new();
            }
            {
                painter = new MkPainter();
            }
            {
                statusBarViewModel = new StatusBarViewModel
                {
                    UserID = loginService.UserID,
                    License = loginService.LicenseType.ToString(),
                    Version = GetType().Assembly.GetName().Version.ToString(3),
                };
            }
            {
                loginService.Changed += RefreshOnDispatcher;
            }
            {
                dockSiteViewModel = new();
                DockSite.DocumentItems.Clear();
            }
            {
                partDockViewModel = new(this);
                markerDockViewModel = new(this);
                showOptionsViewModel = new(this);
                propertyEditViewModel = new(this);
            }
            {
                DockSite.ToolItems.AddRange(
                    [PartDock.DockingItem, MarkerDock.DockingItem, ShowOptions.DockingItem]);
            }
            //////////////////////////////////////////////////////////////
            {
                busyChanges = NotBusy
                    .CombineLatest(
                        this.WhenAnyValue(e => e.CurrentWork.History.CanUndo),
                        ConjunctThird);

                projectChanges = NotBusy
                    .CombineLatest(
                        this.WhenAnyValue(e => e.CurrentWork.History.CanRedo),
                        ConjunctFourth);
            }
            {
                Window.Ribbon = Ribbon;
                Window.StatusBar = StatusBar;
                Window.Account = Account;
            }
            {
                dockDocuments.ChildPropertyChanged += OnChildPropertyChanged;
            }
            {
                this
                    .WhenAnyValue(
                        e => e.Project)
                    .Subscribe(OnProjectChanged)
                    .DisposeWith(disposables);
            }
            {
                propertyChanged = OnViewPropertyChanged;
                Settings.Default.PropertyChanged += propertyChanged;
            }
            {
                this
                    .WhenAnyValue(
                        e => e.CurrentWork)
                    .Subscribe(ActivateWorkspace)
                    .DisposeWith(disposables);
            }
            {
                InitializeCommands();
            }
            {
                this
                    .WhenAnyValue(
                        e => e.CurrentWork,
                        e => e.CurrentWork.Marker,
                        e => e.CurrentWork.Marker.SizeGroups)
                    .Subscribe(OnMarkerSelectionChanged)
                    .DisposeWith(disposables);
            }
            {
                this
                    .WhenAnyValue(
                        e => e.Project)
                    .Subscribe(OnProjectLoaded)
                    .DisposeWith(disposables);
            }
            {
                this
                    .WhenAnyValue(
                        e => e.CurrentWork,
                        e => e.CurrentWork.Marker,
                        e => e.CurrentWork.Marker.WidthUnit,
                        e => e.CurrentWork.Marker.MaxLengthUnit,
                        e => e.CurrentWork.Marker.MarginUnit)
                    .Subscribe(OnSizeGroupsChanged)
                    .DisposeWith(disposables);
            }
            {
                var other = MkSettings.Default;

                other
                    .WhenAnyValue(
                        e => e.MarkerWidthUnit,
                        e => e.MarkerLengthUnit,
                        e => e.MarkerMarginUnit)
                    .Subscribe(OnDimensionsChanged);
            }
            {
                this
                    .WhenAnyValue(e => e.RecentFile)
                    .Subscribe(OnTitleChanged);
            }
            {
                this
                    .WhenAnyValue(
                        e => e.CurrentWork.Card.TotalQuantity)
                    .Subscribe(SetSelectedIndex);
            }
            {
                this
                    .WhenAnyValue(
                        e => e.PartDock.DockingItem.IsActive,
                        e => e.MarkerDock.DockingItem.IsActive,
                        e => e.ShowOptions.DockingItem.IsActive)
                    .Where(CheckThreeFlags)
                    .Subscribe(SetStatusText)
                    .DisposeWith(disposables);
            }
        }

        private static bool ConjunctThird(bool first, bool second) => first && second;

        private static bool ConjunctFourth(bool first, bool second) => first && second;

        /// <summary>The status bar's buttons open the docks and the marker's dialogs and the About box.</summary>
        private void InitializeCommands()
        {
            StatusBar.ShowPartPaneCommand = ShowPrimaryPaneCommand;
            StatusBar.ShowMarkerPaneCommand = ShowSecondaryPaneCommand;
            StatusBar.EditMarkerDimensionCommand = MarkerDock.EditMarkerCommand;
            StatusBar.EditMarkerSizeCommand = MarkerDock.EditSizeBundleCommand;
            StatusBar.ShowAboutCommand = ShowAboutCommand;
            PrintCommand = ReactiveCommand.Create(PrintLabels, HasPlace);
        }

        private static bool CheckThreeFlags((bool, bool, bool) flags) => flags.Item1 || flags.Item2 || flags.Item3;

        private void SetStatusText((bool, bool, bool) flags) => RefreshStatusBar();
    }
}
