using System.ComponentModel;
using System.Reactive;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Threading;

using Splat;
using Zenretia.SystemEx.Extensions;

namespace System.Windows;

public static class ApplicationExtensions
{
    public static void RegisterExceptionHandler(this Application application, Action<Exception> handleException)
    {
        application.DispatcherUnhandledException += RegisterAsException;

        AppDomain.CurrentDomain.UnhandledException += RegisterAsDomainException;

        Splat.Locator.CurrentMutable.RegisterConstant(
            Observer.Create<Exception>(e => Dispatcher.CurrentDispatcher.Invoke(() => handleException(e))));

        void RegisterAsException(object o, DispatcherUnhandledExceptionEventArgs e)
        {
            Dispatcher.CurrentDispatcher.Invoke(() => handleException(e.Exception));

            e.Handled = true;
        }

        void RegisterAsDomainException(object o, UnhandledExceptionEventArgs e)
        {
            Dispatcher.CurrentDispatcher.Invoke(() => handleException((Exception)e.ExceptionObject));
        }
    }
    public static void RegisterExceptionHandler(this Application application)
    {
        application.DispatcherUnhandledException += RegisterAsException;

        AppDomain.CurrentDomain.UnhandledException += RegisterAsDomainException;

        Splat.Locator.CurrentMutable.RegisterConstant(
            Observer.Create<Exception>(e => Dispatcher.CurrentDispatcher.Invoke(() => ReportException(e))));

        void RegisterAsException(object o, DispatcherUnhandledExceptionEventArgs e)
        {
            Dispatcher.CurrentDispatcher.Invoke(() => ReportException(e.Exception));

            e.Handled = true;
        }

        void RegisterAsDomainException(object o, UnhandledExceptionEventArgs e)
        {
            Dispatcher.CurrentDispatcher.Invoke(() => ReportException((Exception)e.ExceptionObject));
        }

        async void ReportException(Exception exception)
        {
            await application.HandleExceptionAsync(exception);
        }
    }

    internal static async Task HandleExceptionAsync(this Application application, Exception exception)
    {
        StringBuilder sb = new();

        sb.AppendLine(exception.ToString());
        sb.AppendLine();
        sb.AppendLine(exception.StackTrace);

        if (application.MainWindow is not null)
            MessageBox.Show(application.MainWindow, sb.ToString(), "Error");
        else
            sb.ToString().ToConsole();

        await Task.CompletedTask;
    }

    public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

    public static void OnStaticPropertyChanged(string PropertyName)
    {
        StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(PropertyName));
    }

    static ApplicationExtensions()
    {
        StaticPropertyName = string.Empty;
        StaticSubMessage = string.Empty;
    }

    public static bool IsOverlay
    {
        get => isOverlay;
        set { isOverlay = value; OnStaticPropertyChanged(nameof(IsOverlay)); }
    }
    public static string OverlayMessage
    {
        get => StaticPropertyName;
        set { StaticPropertyName = value; OnStaticPropertyChanged(nameof(OverlayMessage)); }
    }
    public static string OverlaySubMessage
    {
        get => StaticSubMessage;
        set { StaticSubMessage = value; OnStaticPropertyChanged(nameof(OverlaySubMessage)); }
    }

    static bool isOverlay = false;
    static string StaticPropertyName;
    static string StaticSubMessage;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void ActiveOverlay(this Application App, string Message, bool IsFlushFrameUI = false, System.Windows.Threading.DispatcherPriority DispatcherPriorityOfFlushFrameUI = System.Windows.Threading.DispatcherPriority.ApplicationIdle)
    {
        OverlayMessage = Message;
        IsOverlay = true;

        if (IsFlushFrameUI)
            Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => { }, DispatcherPriorityOfFlushFrameUI);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void ActiveOverlay(this Application App, string Message, string SubMessage, bool IsFlushFrameUI = false, System.Windows.Threading.DispatcherPriority DispatcherPriorityOfFlushFrameUI = System.Windows.Threading.DispatcherPriority.ApplicationIdle)
    {
        OverlaySubMessage = SubMessage;

        App.ActiveOverlay(Message, IsFlushFrameUI, DispatcherPriorityOfFlushFrameUI);
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static void InActiveOverlay(this Application App, bool IsFlushFrameUI = false, System.Windows.Threading.DispatcherPriority DispatcherPriorityOfFlushFrameUI = System.Windows.Threading.DispatcherPriority.ApplicationIdle)
    {
        IsOverlay = false;

        OverlayMessage = string.Empty;
        OverlaySubMessage = string.Empty;

        if (IsFlushFrameUI)
            Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => { }, DispatcherPriorityOfFlushFrameUI);
    }

    public static void ShowException(this Application app, Exception ex)
    {
        app.Dispatcher.Invoke(() =>
        {
            var topWindow = app?.MainWindow;

            var message = $"{ex.Message}";

            if (topWindow != null)
            {
                MessageBox.Show(topWindow, message, "Error");
            }
            else
            {
                MessageBox.Show(message, "Error");
            }
        });
    }
}
