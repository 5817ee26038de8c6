using Zenretia.Nest.ViewModels;

namespace Zenretia.Nest;

internal static class ApplicationDispatcher
{
    public static void Invoke(Action action) => System.Windows.Application.Current.Dispatcher.Invoke(action);
}

internal static class SingletonHolder097
{
    public static IObservable<bool> mff(MainViewModel main) => main.HasMarker;
}

internal static class SingletonHolder098
{
    public static IObservable<bool> mfh(MainViewModel main) => main.NotBusy;
}

internal static class SingletonHolder099
{
    public static IObservable<bool> mfj(MainViewModel main) => main.ProjectAvailable;
}
