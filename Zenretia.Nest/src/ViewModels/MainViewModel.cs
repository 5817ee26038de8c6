namespace Zenretia.Nest.ViewModels;

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ActiproSoftware.Windows.DocumentManagement;
using DynamicData;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Nest.Models;
using Zenretia.UI.ViewModels;
using Zenretia.Windows.Docking;

using Notification.Wpf;

public partial class MainViewModel : ReactiveObject, IDisposable
{
    #region Event And Property

    private readonly Zenretia.Nest.Painting.MkPainter painter;

    private int? pendingIndex;

    private readonly AccountViewModel accountViewModel;
    private readonly NotificationManager notificationManager;
    public readonly IServiceProvider Services;
    private readonly Zenretia.Common.User.ILoginService loginService;
    private readonly WindowViewModel windowViewModel;
    private readonly RibbonViewModel ribbonViewModel;
    private readonly StatusBarViewModel statusBarViewModel;
    private readonly DockSiteViewModel dockSiteViewModel;
    private CCollection<DockDocumentItemViewModel> dockDocuments;
    private Dictionary<DockDocumentItemViewModel, WorkspaceViewModel> documentWorkspaces;
    private readonly PartDockViewModel partDockViewModel;
    private readonly MarkerDockViewModel markerDockViewModel;
    private readonly ShowOptionsViewModel showOptionsViewModel;
    private readonly PropertyEditViewModel propertyEditViewModel;
    private readonly NestingActivityTracker nestingActivityTracker;
    private readonly IObservable<bool> busyChanges;
    private readonly IObservable<bool> projectChanges;
    private bool initialized;
    private bool disposed;
    private PropertyChangedEventHandler propertyChanged;
    private readonly CompositeDisposable disposables;
    private MkProject pendingProject;
    private bool isRefreshing;
    private bool isClosing;
    private bool isStarting;
    private bool isStopping;

    private ReactiveCommand<RxVoid, RxVoid> NewProjectCommand2;
    private ReactiveCommand<RxVoid, RxVoid> OpenProjectCommand;
    private ReactiveCommand<RxVoid, RxVoid> SaveProjectCommand;
    private ReactiveCommand<RxVoid, RxVoid> SaveAsCommand;
    private ReactiveCommand<RxVoid, RxVoid> CloseProjectCommand;
    private ReactiveCommand<RxVoid, RxVoid> UndoCommand2;
    private ReactiveCommand<RxVoid, RxVoid> RedoCommand2;
    private ReactiveCommand<DockItemViewModel, RxVoid> ActivateDockItemCommand;
    public ReactiveCommand<RxVoid, RxVoid> PrintCommand { get; private set; }
    private ReactiveCommand<RxVoid, RxVoid> ExportCommand;
    private ReactiveCommand<RxVoid, RxVoid> ImportCommand;
    private ReactiveCommand<RxVoid, RxVoid> ZoomInCommand;
    private ReactiveCommand<RxVoid, RxVoid> ZoomOutCommand;
    private ReactiveCommand<bool, bool> SetBusyCommand;
    private ReactiveCommand<RxVoid, RxVoid> StartNestingCommand;
    private ReactiveCommand<RxVoid, bool> CanStartNestingCommand;
    private ReactiveCommand<WorkspaceViewModel, bool> CloseWorkspaceCommand;
    private ReactiveCommand<RxVoid, RxVoid> StopNestingCommand;
    private ReactiveCommand<IDocumentReference, RxVoid> CloseDocumentCommand;
    private ReactiveCommand<RxVoid, RxVoid> ShowOptionsCommand;
    private ReactiveCommand<FileType, bool> CreateFileCommand;
    private ReactiveCommand<RxVoid, RxVoid> ShowPropertiesCommand;
    private ReactiveCommand<RxVoid, RxVoid> ShowAboutCommand2;
    private ReactiveCommand<RxVoid, bool> CanSaveCommand;
    private ReactiveCommand<RxVoid, RxVoid> ExitCommand2;
    private ReactiveCommand<RxVoid, RxVoid> ResetLayoutCommand;
    private ReactiveCommand<RxVoid, RxVoid> ToggleWorkspaceCommand;
    private ReactiveCommand<RxVoid, RxVoid> ShowMarkersCommand;
    private ReactiveCommand<RxVoid, RxVoid> ShowPartsCommand;
    private ReactiveCommand<RxVoid, RxVoid> RefreshCommand;
    private ReactiveCommand<RxVoid, RxVoid> ShowHelpCommand;
    private ReactiveCommand<RxVoid, RxVoid> ShowSettingsCommand2;
    private ReactiveCommand<RxVoid, RxVoid> CopyCommand2;
    private ReactiveCommand<RxVoid, RxVoid> PasteCommand2;
    private ReactiveCommand<RxVoid, RxVoid> CutCommand2;
    private ReactiveCommand<RxVoid, RxVoid> SelectAllCommand2;
    private ReactiveCommand<RxVoid, RxVoid> DeleteCommand;

    [Reactive(SetModifier = AccessModifier.Private)] private bool hasDocument;
    private bool busy;
    [Reactive(SetModifier = AccessModifier.Private)] private int placeCount;
    [Reactive] private string? recentFile;
    private int? ExportFilterIndex { get; set; }

    #endregion
    #region Properties

    /// <summary> Represents the main painter of the nesting project, responsible for rendering visual elements on the canvas.</summary>
    public Zenretia.Nest.Painting.MkPainter Painter => painter;

    public bool IsWorkspaceVisible { get => busy; private set => this.RaiseAndSetIfChanged(ref busy, value); }

    private int? PendingIndex { get => pendingIndex; set => pendingIndex = value; }

    public AccountViewModel Account => accountViewModel;

    public NotificationManager Notification => notificationManager;

    [field: MaybeNull, AllowNull] public CanvasViewModel ActiveCanvas { get => field; [MemberNotNull("field")] set => this.RaiseAndSetIfChanged(ref field, value); }

    [field: MaybeNull, AllowNull] public MkProject Project { get => field; [MemberNotNull("field")] internal set => this.RaiseAndSetIfChanged(ref field, value); }

    public WindowViewModel Window => windowViewModel;

    public RibbonViewModel Ribbon => ribbonViewModel;

    public StatusBarViewModel StatusBar => statusBarViewModel;

    public DockSiteViewModel DockSite => dockSiteViewModel;

    [field: MaybeNull, AllowNull] public WorkspaceViewModel CurrentWork { get => field; [MemberNotNull("field")] set => this.RaiseAndSetIfChanged(ref field, value); }
    public PartDockViewModel PartDock => partDockViewModel;

    public MarkerDockViewModel MarkerDock => markerDockViewModel;

    public ShowOptionsViewModel ShowOptions => showOptionsViewModel;

    public PropertyEditViewModel PropertyEdit => propertyEditViewModel;
    internal NestingActivityTracker NestingActivity => nestingActivityTracker;
    public IObservable<bool> NotBusy => this.WhenAnyValue(x => x.CurrentWork.Nester.IsBusy).Select(b => !b).StartWith(true);

    public IObservable<bool> IsBusy => this.WhenAnyValue(x => x.CurrentWork.Nester.IsBusy).StartWith(false);
    public IObservable<bool> HasProject => this.WhenAnyValue(x => x.Project).Select(p => p is not null);
    public IObservable<bool> HasMarker => this.WhenAnyValue(x => x.CurrentWork.Marker).Select(m => m is not null);
    public IObservable<bool> ProjectAvailable => HasProject.CombineLatest(HasMarker, (a, b) => a && b);
    public IObservable<bool> PlaceAvailable => HasMarker;
    public IObservable<bool> MarkerAvailable => PlaceAvailable.CombineLatest(NotBusy, (a, b) => a && b);
    public IObservable<bool> PartAvailable => ProjectAvailable;
    public IObservable<bool> HasPlace => this.WhenAnyValue(x => x.PlaceCount).Select(count => count > 0);

    public IObservable<bool> CanStart => this.WhenAnyValue(x => x.CurrentWork, x => x.NestingActivity.IsBusy).Select(CanStartNesting).StartWith(false);
    public IObservable<bool> CanStop => this.WhenAnyValue(x => x.CurrentWork, x => x.CurrentWork.Nester.IsBusy, x => x.CurrentWork.Nester.IsNestingStopping, x => x.CurrentWork.Nester.IsSwarmInitializing).Select(CanStopNesting).StartWith(false);

    /// <summary>A workspace is open and no nesting runs in any of them.</summary>
    private static bool CanStartNesting((WorkspaceViewModel work, bool busy) state) => state.work is not null && !state.busy;

    /// <summary>The workspace's nesting runs, is not already stopping and has passed its start.</summary>
    private static bool CanStopNesting((WorkspaceViewModel work, bool busy, bool stopping, bool initializing) state) =>
        state.work is not null && state.busy && !state.stopping && !state.initializing;

    #endregion
}
