using System;
using System.Diagnostics;
using System.Reactive.Concurrency;

namespace ReactiveUI;

public class RxAppExceptionHandler : IObserver<Exception>
{
    public void OnNext(Exception? value)
    {
        if (Debugger.IsAttached)
        {
            Debugger.Break();
        }

        RxApp.MainThreadScheduler.Schedule(() => throw value!);
    }

    public void OnError(Exception? error)
    {
        if (Debugger.IsAttached)
        {
            Debugger.Break();
        }

        RxApp.MainThreadScheduler.Schedule(() => throw error!);
    }

    public void OnCompleted()
    {
        if (Debugger.IsAttached)
        {
            Debugger.Break();
        }

        RxApp.MainThreadScheduler.Schedule(() => throw new InvalidOperationException("Programming error, OnComplete should never be called on this handler"));
    }
}
