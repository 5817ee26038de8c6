/*
 * Builds ReactiveUI commands for ribbon controls; the first two overloads ignore the
 * CheckableCommandParameter the ribbon passes, and every overload forwards the optional canExecute
 * observable unchanged.
 */
using System;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ReactiveUI;

namespace ReactiveUI
{
    public static class RibbonCommand
    {
        public static IReactiveCommand Create(
            Action execute,
            IObservable<bool>? canExecute = null)
        {
            return ReactiveCommand.Create<CheckableCommandParameter>(_ => execute(), canExecute);
        }

        public static IReactiveCommand Create(
            Func<bool> execute,
            IObservable<bool>? canExecute = null)
        {
            // The lambda binds to the Action overload, so the bool that execute returns is
            // discarded.
            return ReactiveCommand.Create<CheckableCommandParameter>(_ => execute(), canExecute);
        }

        public static IReactiveCommand Create<T>(
            Action<T> execute,
            IObservable<bool>? canExecute = null)
        {
            // Here the command parameter reaches execute as type T.
            return ReactiveCommand.Create<T>(execute, canExecute);
        }
    }
}
