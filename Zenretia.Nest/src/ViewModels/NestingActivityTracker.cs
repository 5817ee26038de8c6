using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Zenretia.Nest.ViewModels;

internal sealed class NestingActivityTracker : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    private int _isBusy;

    public bool IsBusy => Volatile.Read(ref _isBusy) != 0;

    public void Enter()
    {
        if (Interlocked.CompareExchange(ref _isBusy, 1, 0) != 0)
        {
            throw new InvalidOperationException(AppMessages.NestingBusyStateMismatch);
        }

        OnPropertyChanged(nameof(IsBusy));
    }

    public void Exit()
    {
        if (Interlocked.CompareExchange(ref _isBusy, 0, 1) != 1)
        {
            throw new InvalidOperationException(AppMessages.NestingBusyExitMismatch);
        }

        OnPropertyChanged(nameof(IsBusy));
    }

    private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        if (PropertyChanged is not null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
